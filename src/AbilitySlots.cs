/*
 * Mirrors the player's ability state into HUD images every frame. Slots 0, 1 and 2 of
 * abilityMappings drive the square, triangle and circle icons with each ability's light sprite,
 * and an empty slot hides its icon; any slot past 2 is ignored. The heart slot shows the dark
 * sprite of the first queued ability, falls back to the first bedrock ability, and hides when both
 * queues are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilitySlots : MonoBehaviour
{
    public GameObject icon_Square;
    public GameObject icon_Triangle;
    public GameObject icon_Circle;
    public GameObject heartSlot;
    public GameObject lifeIcon;

    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < player.GetComponent<Player>().abilityMappings.Length; i++)
        {
            // The index checks pair array position with icon: for mappings of [Dash, null, Bash]
            // the square shows Dash, the triangle is hidden and the circle shows Bash.
            if (i == 0)
            {
                if (player.GetComponent<Player>().abilityMappings[i] != null)
                {
                    icon_Square.GetComponent<Image>().enabled = true;
                    icon_Square.GetComponent<Image>().sprite = player.GetComponent<Player>().abilityMappings[i].iconLight;
                }
                else
                {
                    icon_Square.GetComponent<Image>().enabled = false;
                }
            }

            if (i == 1)
            {
                if (player.GetComponent<Player>().abilityMappings[i] != null)
                {
                    icon_Triangle.GetComponent<Image>().enabled = true;
                    icon_Triangle.GetComponent<Image>().sprite = player.GetComponent<Player>().abilityMappings[i].iconLight;
                }
                else
                {
                    icon_Triangle.GetComponent<Image>().enabled = false;
                }
            }

            if (i == 2)
            {
                if (player.GetComponent<Player>().abilityMappings[i] != null)
                {
                    icon_Circle.GetComponent<Image>().enabled = true;
                    icon_Circle.GetComponent<Image>().sprite = player.GetComponent<Player>().abilityMappings[i].iconLight;
                }
                else
                {
                    icon_Circle.GetComponent<Image>().enabled = false;
                }
            }
        }
        if (player.GetComponent<Player>().abilityQueue.Count > 0)
        {
            heartSlot.GetComponent<Image>().enabled = true;
            heartSlot.GetComponent<Image>().sprite = player.GetComponent<Player>().abilityQueue[0].iconDark;
            // This reads bedrockQueue[0] whenever abilityQueue has entries, so the bedrock queue
            // must hold at least one entry then; that entry's bedrock icon is shown alongside the
            // queued ability.
            player.GetComponent<Player>().bedrockQueue[0].bedrockIcon.GetComponent<Image>().enabled = true;

        }
        else if (player.GetComponent<Player>().bedrockQueue.Count > 0)
        {
            heartSlot.GetComponent<Image>().enabled = true;
            heartSlot.GetComponent<Image>().sprite = player.GetComponent<Player>().bedrockQueue[0].iconDark;
            // With only bedrock abilities left, their own sprite fills the heart slot and the
            // separate bedrock icon is hidden.
            player.GetComponent<Player>().bedrockQueue[0].bedrockIcon.GetComponent<Image>().enabled = false;
        }
        else
        {
            // The life icon is only turned off here; nothing in this class turns it back on.
            lifeIcon.GetComponent<Image>().enabled = false;
            heartSlot.GetComponent<Image>().enabled = false;
        }

    }
}
