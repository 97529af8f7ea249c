using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Slot 0, 1 and 2. Each member's name is the Input Manager name of the slot's button.
    /// </summary>
    public enum IndexToButtons
    {
        Square,
        Triangle,
        Circle
    };

    public Ability[] abilityMappings = new Ability[3];
    // The heart slot shows abilityQueue[0], the next ability to lose. Bedrock abilities go only
    // once that queue is empty.
    public List<Ability> abilityQueue = new List<Ability>();
    public List<Ability> bedrockQueue = new List<Ability>();

    private Vector2 facing;
    private bool movementEnabled = true;

    // Update is called once per frame
    void Update()
    {
        // The player faces the last direction the stick pointed, and zero until it first moves.
        Vector2 stick = new Vector2(Input.GetAxis("Left X Axis"), Input.GetAxis("Left Y Axis"));
        if (stick != Vector2.zero)
        {
            facing = stick.normalized;
        }

        // A slot's ability is used in the frame its button goes down. GrabNThrow follows the hold
        // itself.
        for (int i = 0; i < abilityMappings.Length; i++)
        {
            IndexToButtons button = (IndexToButtons)i;
            if (abilityMappings[i] != null && Input.GetButtonDown(button.ToString()))
            {
                abilityMappings[i].Use(button);
            }
        }

        if (movementEnabled)
        {
            // Bedrock abilities have no button. Move reads the left stick itself.
            foreach (Ability bedrock in bedrockQueue)
            {
                bedrock.Use(default);
            }
        }
    }

    // One unit out from the player, along its facing.
    public Vector2 GetActionPoint()
    {
        return (Vector2)transform.position + facing;
    }

    public Vector2 GetActionPointDirection()
    {
        return facing;
    }

    public void DisableMovement()
    {
        movementEnabled = false;
    }

    public void EnableMovement()
    {
        movementEnabled = true;
    }

    public void AddAbility<T>() where T : Ability
    {
        Ability ability = gameObject.AddComponent<T>();
        if (ability is Move)
        {
            bedrockQueue.Add(ability);
            return;
        }

        // Takes the first empty slot.
        int slot = System.Array.IndexOf(abilityMappings, null);
        if (slot >= 0)
        {
            abilityMappings[slot] = ability;
        }
        abilityQueue.Add(ability);
    }

    /// <summary>
    /// The enemy's hit: the player loses the ability that the heart slot shows, as a pellet.
    /// </summary>
    public void Spit()
    {
        List<Ability> queue = abilityQueue.Count > 0 ? abilityQueue : bedrockQueue;
        if (queue.Count == 0)
        {
            return;
        }

        Ability lost = queue[0];
        queue.RemoveAt(0);
        int slot = System.Array.IndexOf(abilityMappings, lost);
        if (slot >= 0)
        {
            abilityMappings[slot] = null;
        }

        // A dash under way gives movement back and a held object is thrown before it goes.
        lost.Interrupt();
        lost.RemoveSelf();
    }
}
