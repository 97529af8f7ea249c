/*
 * Bash ability: Use hurts every object tagged Enemy within 2 units of the player's action point,
 * at most once per 0.5 seconds. When dropped it becomes a flung pellet carrying a fresh Bash, and
 * touching that pellet destroys it and gives the player Bash again.
 */
using UnityEngine;

public class Bash : Ability
{
    private float timeLastBashed;
    private float bashRadius = 2f;
    private float bashCooldown = 0.5f;

    private void Awake()
    {
        iconLight = Resources.Load("Icons/bashLight", typeof(Sprite)) as Sprite;
        iconDark = Resources.Load("Icons/bashDark", typeof(Sprite)) as Sprite;
    }

    public override void Use(Player.IndexToButtons buttonIndex)
    {
        // timeLastBashed starts at 0, so the first bash works once Time.time passes 0.5; after a
        // bash at 3.0 the next is allowed from just after 3.5.
        if (Time.time > timeLastBashed + bashCooldown)
        {
            timeLastBashed = Time.time;
            // Get all enemies within certain distance and apply damage 
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

            foreach (GameObject enemy in enemies)
            {
                if (Vector2.Distance(enemy.transform.position, playerController.GetActionPoint()) <= bashRadius)
                {
                    // Each hit still goes through the enemy's own 0.25 second damage window.
                    enemy.GetComponent<Enemy>().GetHurt();
                }
            }

        }
        else
        {
            print("Can't bash! In cooldown!");
        }
       
    }



    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override GameObject RemoveSelf()
    {
        GameObject AbilityPellet = base.RemoveSelf();
        AbilityPellet.GetComponent<SpriteRenderer>().sprite = Resources.Load("Icons/Pellets/pelletBash", typeof(Sprite)) as Sprite;
        Vector2 direction = Random.insideUnitCircle;
        AbilityPellet.AddComponent<Bash>();
        AbilityPellet.GetComponent<Bash>().InitialMovement(direction);
        return AbilityPellet;
    }

    public override void PickedUp()
    {
        base.PickedUp();
        playerController.AddAbility<Bash>();
    }
}
