/*
 * Move ability: as a loose pellet it drifts toward the player at 2 units per second once its fling
 * ends, and on the player its Use moves the player by the left stick at 4 units per second.
 */
using UnityEngine;

public class Move : Ability
{
    // Start is called before the first frame update
    private void Start()
    {
        iconDark = Resources.Load("Icons/movementDark", typeof(Sprite)) as Sprite;
        bedrockIcon = GameObject.Find("bedrockMove");
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // On the player's own object this component stays put; only pellets seek the player, and
        // they are picked up within 1 unit.
        if (!isFlinging && gameObject != player)
        {
            // If about to be picked up, move towards player
            GoToPlayer();
        }
    }

    private void GoToPlayer()
    {
        Vector2 targetVector = player.transform.position - gameObject.transform.position;
        transform.Translate(targetVector.normalized * 2 * Time.deltaTime);
    }

    public override void Use(Player.IndexToButtons buttonIndex)
    {
        MoveCharacter(Input.GetAxis("Left X Axis"), Input.GetAxis("Left Y Axis"));
    }

    private void MoveCharacter(float input_x, float input_y)
    {
        // Normalizing gives full speed for any tilt: an input of (0.3, 0) moves 4 units per second
        // right, and zero input gives no movement.
        Vector2 moveVector = new Vector2(input_x, input_y).normalized * 4;
        transform.Translate(moveVector * Time.deltaTime);
    }

    public override GameObject RemoveSelf()
    {
        GameObject AbilityPellet = base.RemoveSelf();
        AbilityPellet.GetComponent<SpriteRenderer>().sprite = Resources.Load("Icons/Pellets/pelletMove", typeof(Sprite)) as Sprite;
        Vector2 direction = Random.insideUnitCircle;
        AbilityPellet.AddComponent<Move>();
        AbilityPellet.GetComponent<Move>().InitialMovement(direction);
        return AbilityPellet;

    }

    public override void PickedUp()
    {
        base.PickedUp();
        playerController.AddAbility<Move>();
    }
}
