using UnityEngine;

public class GrabNThrow : Ability
{
    private float timeLastLetGo;
    private float GrabCooldown = 0.5f;
    private Grabbable grabbedBoy;
    /// <summary>
    /// This holds the enum member's name and is passed to Input as a button name, so IndexToButtons
    /// names must match the Input Manager buttons.
    /// </summary>
    private string buttonUsed;

    // Start is called before the first frame update
    private void Start()
    {
        iconLight = Resources.Load("Icons/grabLight", typeof(Sprite)) as Sprite;
        iconDark = Resources.Load("Icons/grabDark", typeof(Sprite)) as Sprite;
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // Check if button activated is the same to grab and throw 
        if(grabbedBoy != null && buttonUsed != null)
        {
            // Holding the button keeps the object at the action point.
            if (Input.GetButton(buttonUsed))
            {
                // Follow the player
                grabbedBoy.transform.position = playerController.GetActionPoint();

            }

            // GetButtonUp is true only in the frame of release, which throws the object once.
            if(Input.GetButtonUp(buttonUsed))
            {
                ThrowGrabbed();
            }
        }

    }

    public override void Use(Player.IndexToButtons buttonIndex)
    {
        if(Time.time > timeLastLetGo + GrabCooldown)
        {
            // Go through the objects that can be grabbed and see if they are close enough and able to be grabbed
            Grabbable[] grabbableObjects = FindObjectsOfType<Grabbable>();
            foreach(Grabbable boy in grabbableObjects)
            {
                // The first match in FindObjectsOfType order is grabbed, not the nearest. Held or
                // flying objects have canBeGrabbed false and are skipped.
                if (Vector2.Distance(playerController.GetActionPoint(), boy.transform.position) <= 2f && boy.canBeGrabbed)
                {
                    // Grab that boy
                    boy.IsGrabbed();
                    grabbedBoy = boy;
                    buttonUsed = buttonIndex.ToString();
                    break;
                }
            }
        }
    }

    private void ThrowGrabbed()
    {
        grabbedBoy.IsThrown(playerController.GetActionPointDirection());
        timeLastLetGo = Time.time;

        // Clearing both fields stops Update from throwing again next frame.
        grabbedBoy = null;
        buttonUsed = null;
    }

    public override void Interrupt()
    {
        // A held object is thrown rather than dropped, so its throw finishes and its behaviours
        // come back on.
        if(grabbedBoy != null)
        {
            ThrowGrabbed();
        }
    }

    public override GameObject RemoveSelf()
    {
        GameObject AbilityPellet = base.RemoveSelf();
        AbilityPellet.GetComponent<SpriteRenderer>().sprite = Resources.Load("Icons/Pellets/pelletGrab", typeof(Sprite)) as Sprite;
        Vector2 direction = Random.insideUnitCircle;
        // The pellet gets a fresh GrabNThrow holding nothing.
        AbilityPellet.AddComponent<GrabNThrow>();
        AbilityPellet.GetComponent<GrabNThrow>().InitialMovement(direction);
        return AbilityPellet;
        
    }

    public override void PickedUp()
    {
        base.PickedUp();
        playerController.AddAbility<GrabNThrow>();
    }
}
