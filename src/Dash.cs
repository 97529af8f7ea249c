/*
 * Dash ability: Use starts a coroutine that pushes the player 4 units along the aim direction at
 * 32 units per second with normal movement switched off, then switches it back on. The cooldown is
 * 0.5 seconds from dash start, and Interrupt stops the dash early and restores movement. Dropping
 * and picking up work as for the other abilities, through a pellet carrying a new Dash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dash : Ability
{
    private float dashLength = 4f;
    private float dashSpeed = 32f;
    private float dashLastUsed;
    private float dashCooldown = 0.5f;

    // Start is called before the first frame update
    private void Start()
    {
        iconLight = Resources.Load("Icons/dashLight", typeof(Sprite)) as Sprite;
        iconDark = Resources.Load("Icons/dashDark", typeof(Sprite)) as Sprite;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Use(Player.IndexToButtons buttonIndex)
    {
        
        // A full dash lasts about 4 / 32 = 0.125 seconds, so the 0.5 second cooldown keeps a
        // second DashMovement from starting while one runs.
        if (Time.time >= dashLastUsed + dashCooldown)
        {
            StartCoroutine("DashMovement");
        }
        else
        {
            print("Can't dash! In cooldown!");
        }
    }

    private IEnumerator DashMovement()
    {
        dashLastUsed = Time.time;
        // With no aim the normalized direction is zero, the target is the current position and the
        // loop below never runs, so the dash only toggles movement off and on.
        Vector2 dashDirection = playerController.GetActionPointDirection().normalized;
        Vector2 dashTarget = (Vector2)player.transform.position + dashDirection * dashLength;
        float distanceToTarget = Vector2.Distance(player.transform.position, dashTarget);

        playerController.DisableMovement();

        // MoveTowards stops on the target, so a step of about 0.53 units at 60 fps can't pass it.
        while (distanceToTarget >= 0.25f)
        { 
            player.transform.position = Vector2.MoveTowards(player.transform.position, dashTarget, dashSpeed * Time.deltaTime);
            distanceToTarget = Vector2.Distance(player.transform.position, dashTarget);
            
            // This ends the dash once the player is farther from the target than the whole dash
            // length.
            if(distanceToTarget > dashLength)
            {
                break;
            }
            yield return null;
        }
        playerController.EnableMovement();
    }

    public override void Interrupt()
    {
        // Stopping the coroutine skips its EnableMovement call, so movement is restored here; the
        // string name must match the one used in Use.
        StopCoroutine("DashMovement");
        playerController.EnableMovement();
    }

    public override GameObject RemoveSelf()
    {
        GameObject AbilityPellet = base.RemoveSelf();
        AbilityPellet.GetComponent<SpriteRenderer>().sprite = Resources.Load("Icons/Pellets/pelletDash", typeof(Sprite)) as Sprite;
        Vector2 direction = Random.insideUnitCircle;
        AbilityPellet.AddComponent<Dash>();
        AbilityPellet.GetComponent<Dash>().InitialMovement(direction);
        return AbilityPellet;
    }
    public override void PickedUp()
    {
        base.PickedUp();
        playerController.AddAbility<Dash>();
    }

}
