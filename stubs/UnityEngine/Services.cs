// Stand-in for the Unity engine: time, controller input, resources and sprites. The host side sets
// the input with SetAxis and SetButtons.
using System;
using System.IO;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at one 60th of a second, so 60 frames are always one second; Unity's deltaTime
        /// follows the real time of each frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> heldLastFrame = new HashSet<string>();

        public static float GetAxis(string axisName)
        {
            // Returns the set value as is and 0 for an unknown name, where Unity's GetAxis smooths
            // the input and throws for an axis that is not set up.
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return held.Contains(buttonName) && !heldLastFrame.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !held.Contains(buttonName) && heldLastFrame.Contains(buttonName);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // The buttons held from the next frame on.
        public static void SetButtons(params string[] buttonNames)
        {
            held = new HashSet<string>(buttonNames);
        }

        internal static void EndFrame()
        {
            heldLastFrame = new HashSet<string>(held);
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            heldLastFrame.Clear();
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Reads the Resources folder beside the running program; no file gives null.
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (systemTypeInstance == typeof(Sprite) && File.Exists(file + ".png"))
            {
                return new Sprite { name = Path.GetFileName(path) };
            }
            if (systemTypeInstance == typeof(GameObject) && File.Exists(file + ".prefab"))
            {
                return LoadPrefab(file + ".prefab");
            }
            return null;
        }

        // A prefab file is a YAML document a component, each headed by its type's name; the
        // GameObject's m_Name names the prefab. Every GameObject has its Transform already.
        private static GameObject LoadPrefab(string file)
        {
            GameObject prefab = new GameObject(null, false);
            string section = null;
            foreach (string line in File.ReadLines(file))
            {
                if (line.StartsWith("--- "))
                {
                    section = "";
                }
                else if (section == "")
                {
                    section = line.TrimEnd(':');
                    Type type = typeof(Object).Assembly.GetType("UnityEngine." + section);
                    if (type != null && type != typeof(GameObject) && type != typeof(Transform))
                    {
                        prefab.AddComponent(type);
                    }
                }
                else if (section == "GameObject" && line.Trim().StartsWith("m_Name:"))
                {
                    prefab.name = line.Substring(line.IndexOf(':') + 1).Trim();
                }
            }
            return prefab;
        }
    }
}
