/*
 * Base for abilities that sit either on the player or on a loose pellet. The inherited update
 * refreshes the player reference and sets a 1 unit pickup range. A pellet that is not flying and
 * is in range calls PickedUp, which destroys it. RemoveSelf leaves a pellet prefab in place and
 * removes this component. InitialMovement then flings the pellet along the given direction, scaled
 * by a random whole number from 1 to 7.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ability : Interactable
{
    protected Vector2 flingTarget;
    protected bool isFlinging;

    public Sprite iconDark;
    public Sprite iconLight;

    public GameObject bedrockIcon;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        // On the player's own object CanInteract is false because the target is this object, so
        // held abilities never pick themselves up.
        if (CanInteract(player) && !isFlinging)
        {
            PickedUp();
        }
    }

    public virtual void Use(Player.IndexToButtons buttonIndex)
    {
        
    }

    public virtual void Interrupt()
    {

    }

    public virtual GameObject RemoveSelf()
    {
        GameObject AbilityPellet = (Instantiate(Resources.Load("Prefabs/AbilityPellet", typeof(GameObject)), gameObject.transform.position, Quaternion.identity)) as GameObject;
        Destroy(this); 
        return AbilityPellet;
    }

    public virtual void InitialMovement(Vector2 moveDirection)
    {
        moveDirection *= Random.Range(1, 8);
        flingTarget = (Vector2)transform.position + moveDirection;
        StartCoroutine("Fling");
    }

    protected virtual IEnumerator Fling()
    {
        Vector2 movementVector = flingTarget - (Vector2)transform.position;
        isFlinging = true;

        while (movementVector.magnitude > 0.1f)
        {
            transform.position = Vector2.MoveTowards(transform.position, flingTarget, 6 * Time.deltaTime);
            movementVector = flingTarget - (Vector2)transform.position;
            yield return null;
        }
        isFlinging = false;
    }

    public override void PickedUp()
    {
        Destroy(gameObject);
    }
}
