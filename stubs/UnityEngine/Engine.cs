// Stand-in for the Unity engine: the frame loop, which the host side drives with Frame and Reset.
using System;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string name;
            public int startFrame;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static int frameCount;

        // Plays one frame: Start where due, Update on enabled behaviours, one step of each running
        // coroutine, then what Destroy marked goes.
        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Run(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled))
            {
                Run(behaviour, "Update");
            }

            // A coroutine started in this frame has already run to its first yield.
            foreach (Coroutine coroutine in coroutines.Where(c => c.startFrame < frameCount).ToList())
            {
                try
                {
                    coroutine.done = coroutine.done || !coroutine.routine.MoveNext();
                }
                catch (Exception e)
                {
                    coroutine.done = true;
                    Console.WriteLine(e);
                }
            }

            foreach (Object obj in destroyed)
            {
                obj.removed = true;
                if (obj is GameObject gameObject)
                {
                    objects.Remove(gameObject);
                    gameObject.components.ForEach(c => c.removed = true);
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
            }
            destroyed.Clear();
            coroutines.RemoveAll(c => c.done || c.owner.removed);
            Input.EndFrame();
        }

        // Empties the scene and resets the time.
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            coroutines.Clear();
            frameCount = 0;
            Time.time = 0;
            Input.Reset();
        }

        // An exception in one behaviour is printed and the frame goes on.
        private static void Run(MonoBehaviour behaviour, string methodName)
        {
            try
            {
                Call(behaviour, methodName);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        // Calls the script's own method of that name, private or not, found on its type or a base type.
        internal static object Call(MonoBehaviour behaviour, string methodName)
        {
            for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        return method.Invoke(behaviour, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            return null;
        }

        // The coroutine runs up to its first yield at once.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, name = name, startFrame = frameCount };
            coroutines.Add(coroutine);
            coroutine.done = !routine.MoveNext();
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (Coroutine coroutine in coroutines.Where(match))
            {
                coroutine.done = true;
            }
        }
    }
}
