using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private readonly GameObject player;
    private readonly Player controller;

    public GameTests()
    {
        Engine.Reset();
        player = new GameObject("Player") { tag = "Player" };
        controller = player.AddComponent<Player>();
    }

    /// <summary>
    /// Replaces the held set on each call, so a button not named is released, and one named again
    /// stays held without counting as a new press.
    /// </summary>
    private static void Play(int frames, params string[] buttons)
    {
        Input.SetButtons(buttons);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Axis values last across Play calls until set again or cleared by Engine.Reset in the
    /// constructor.
    /// </summary>
    private static void Stick(float x, float y)
    {
        Input.SetAxis("Left X Axis", x);
        Input.SetAxis("Left Y Axis", y);
    }

    private static GameObject NewObject(string name, float x, float y)
    {
        GameObject gameObject = new GameObject(name) { tag = name };
        gameObject.transform.position = new Vector3(x, y);
        return gameObject;
    }

    private static GameObject NewEnemy(float x, float y)
    {
        GameObject enemy = NewObject("Enemy", x, y);
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<Grabbable>();
        enemy.AddComponent<SpriteRenderer>();
        return enemy;
    }

    private static Image NewImage(string name)
    {
        return NewObject(name, 0, 0).AddComponent<Image>();
    }

    // The player faces right with GrabNThrow on Square, the crate within reach and the first 0.5 s over.
    private GameObject GrabNThrowAndACrateByIt()
    {
        controller.AddAbility<GrabNThrow>();
        GameObject crate = NewObject("Crate", 1.5f, 0);
        crate.AddComponent<Grabbable>();
        Stick(1, 0);
        // 31 frames are about 0.517 s, just past the half second.
        Play(31);
        return crate;
    }

    [Fact]
    public void MoveWalksAlongTheStickUnlessMovementIsDisabled()
    {
        controller.AddAbility<Move>();
        Stick(1, 0);
        // 60 frames are one second, so the range expects about 4 units a second along the stick.
        Play(60);
        Assert.InRange(player.transform.position.x, 3.9f, 4.1f);

        // With movement disabled, Player.Update no longer uses Move, so 30 more frames leave x
        // where it was.
        controller.DisableMovement();
        Play(30);
        Assert.InRange(player.transform.position.x, 3.9f, 4.1f);
    }

    [Fact]
    public void DashSendsThePlayerAlongTheStickOncePerCooldown()
    {
        controller.AddAbility<Dash>();
        Stick(0, 1);
        Play(31);
        Play(1, "Square");
        Play(20);
        float afterDash = player.transform.position.y;
        Assert.InRange(afterDash, 3.75f, 4.25f);

        // A second press 21 frames after the first must not move the player, so the test expects
        // the cooldown to outlast that.
        Play(1, "Square");
        Play(20);
        Assert.Equal(afterDash, player.transform.position.y);
    }

    [Fact]
    public void BashHurtsEnemiesNearTheActionPointUntilTheThirdHitRemovesThem()
    {
        controller.AddAbility<Bash>();
        Stick(1, 0);
        Play(31);
        // Facing right from (0, 0), the action point is (1, 0): the near enemy is 1.5 from it and
        // the far one 5.
        GameObject near = NewEnemy(2.5f, 0);
        GameObject far = NewEnemy(-4, 0);
        for (int hit = 1; hit <= 3; hit++)
        {
            // Kiting enemies back away, so the near one is put back before each bash.
            near.transform.position = new Vector3(2.5f, 0);
            Play(1, "Square");
            // The third bash removes the enemy at that frame's end, so only the first two hits
            // check its colour.
            Assert.True(hit == 3 || near.GetComponent<SpriteRenderer>().color.Equals(Color.red));
            Play(31);
        }

        Assert.True(near == null);
        Assert.True(far != null);
        Assert.Equal(Color.white, far.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void GrabCarriesAnEnemyAndThrowsItIntoAnother()
    {
        controller.AddAbility<GrabNThrow>();
        Stick(1, 0);
        Play(31);
        // The held enemy is 1 from the action point (1, 0), and the other stands near where the
        // throw should land.
        GameObject held = NewEnemy(2, 0);
        GameObject hit = NewEnemy(5.5f, 0);
        Play(1, "Square");
        // One press and ten more held frames keep the enemy at the action point with its Enemy
        // script off.
        Play(10, "Square");
        Assert.Equal(controller.GetActionPoint(), (Vector2)held.transform.position);
        Assert.False(held.GetComponent<Enemy>().enabled);

        // Releasing Square throws it; after 21 frames it lies near x = 5, has turned the other
        // enemy red and has its Enemy script on again.
        Play(21);
        Assert.InRange(held.transform.position.x, 4.9f, 5.1f);
        Assert.Equal(Color.red, hit.GetComponent<SpriteRenderer>().color);
        Assert.True(held.GetComponent<Enemy>().enabled);
    }

    [Fact]
    public void EnemyBacksAwayThenAttacksAPlayerFacingAway()
    {
        controller.AddAbility<Bash>();
        GameObject enemy = NewEnemy(-4, 0);
        Stick(1, 0);
        Play(30);
        Assert.True(enemy.transform.position.x < -5);

        // Past its 2 s cooldown, an enemy within 3 dashes 3 units away.
        Play(90);
        enemy.transform.position = new Vector3(-2, 0);
        Play(20);
        // From -2, a 3-unit dash ends at -5; the range allows half a unit more.
        Assert.InRange(enemy.transform.position.x, -5.5f, -5);

        // Its first attack comes 7 to 16 s in.
        for (int frame = 0; frame < 1200 && controller.abilityQueue.Count > 0; frame++)
        {
            Play(1);
        }
        // Its hit makes the player spit Bash, emptying the queue and slot 0.
        Assert.Empty(controller.abilityQueue);
        Assert.Null(controller.abilityMappings[0]);
    }

    [Fact]
    public void AnAttackingEnemyTurnsBackWhenFacedAndAttacksAgainLater()
    {
        controller.AddAbility<Bash>();
        GameObject enemy = NewEnemy(-5.5f, 0);
        Stick(1, 0);
        // Waits up to 20 s for an attack that has come closer than 3.9, inside the 4 units from
        // which facing turns it back.
        for (int frame = 0; frame < 1200 && !(enemy.GetComponent<Enemy>().IsAttackMode() && enemy.transform.position.x > -3.9f); frame++)
        {
            Play(1);
        }
        // Faced from under 4 units, it stops its attack and backs away.
        Stick(-1, 0);
        Play(30);
        Assert.True(enemy.transform.position.x < -4.9f);
        // The attack did not land, so Bash is still queued.
        Assert.Single(controller.abilityQueue);

        Stick(1, 0);
        for (int frame = 0; frame < 600 && controller.abilityQueue.Count > 0; frame++)
        {
            Play(1);
        }
        Assert.Empty(controller.abilityQueue);
    }

    [Fact]
    public void SpitDropsAPelletThatComesBackWhenWalkedOver()
    {
        controller.AddAbility<Move>();
        controller.AddAbility<Bash>();
        controller.AddAbility<Dash>();
        player.transform.position = new Vector3(10, 0);
        // Slots now hold Bash, Dash and nothing, with Move as bedrock; Spit takes Bash, the head
        // of the ability queue.
        Play(1);
        controller.Spit();
        Assert.Null(controller.abilityMappings[0]);
        Assert.IsType<Dash>(controller.abilityQueue.Single());
        Assert.Single(controller.bedrockQueue);

        player.transform.position = new Vector3(30, 0);
        // With the player 20 away, after 1.5 s the pellet should lie within 7 of the spit point
        // (10, 0).
        Play(90);
        Bash pellet = Object.FindObjectsOfType<Bash>().Single();
        Assert.True(Vector2.Distance(pellet.transform.position, new Vector2(10, 0)) <= 7);

        player.transform.position = pellet.transform.position;
        // Standing on it puts Bash back in the first empty slot, 0, and back in the queue.
        Play(2);
        Assert.IsType<Bash>(controller.abilityMappings[0]);
        Assert.Equal(2, controller.abilityQueue.Count);

        // Move goes last, and its pellet finds its own way back.
        controller.Spit();
        controller.Spit();
        Assert.Single(controller.bedrockQueue);
        controller.Spit();
        Assert.Empty(controller.bedrockQueue);
        Play(600);
        Assert.IsType<Move>(controller.bedrockQueue.Single());
    }

    [Fact]
    public void HudShowsTheSlotsTheHeartSlotAndTheLifeIcon()
    {
        controller.AddAbility<Move>();
        controller.AddAbility<Bash>();
        controller.AddAbility<Dash>();
        AbilitySlots hud = NewObject("HUD", 0, 0).AddComponent<AbilitySlots>();
        Image square = NewImage("icon_Square"), triangle = NewImage("icon_Triangle"), circle = NewImage("icon_Circle");
        Image heart = NewImage("heartSlot"), life = NewImage("lifeIcon");
        NewImage("bedrockMove");
        (hud.icon_Square, hud.icon_Triangle, hud.icon_Circle) = (square.gameObject, triangle.gameObject, circle.gameObject);
        (hud.heartSlot, hud.lifeIcon, hud.player) = (heart.gameObject, life.gameObject, player);
        // Bash and Dash on slots 0 and 1 show light sprites, empty slot 2 hides its icon, and the
        // heart shows Bash, the next to lose, dark.
        Play(1);
        Assert.Equal("bashLight", square.sprite.name);
        Assert.Equal("dashLight", triangle.sprite.name);
        Assert.False(circle.enabled);
        Assert.Equal("bashDark", heart.sprite.name);
        Assert.True(life.enabled);

        // Three spits take Bash, Dash and then Move, leaving nothing, so the life icon goes off.
        controller.Spit();
        controller.Spit();
        controller.Spit();
        Play(1);
        Assert.False(life.enabled);
    }

    [Fact]
    public void SpitThrowsAHeldObjectAndDoesNothingWithNoAbilityLeft()
    {
        GameObject crate = GrabNThrowAndACrateByIt();
        // The first of these frames presses Square with the crate in reach; Spit then takes
        // GrabNThrow, the only ability, while Square is held.
        Play(5, "Square");
        controller.Spit();
        // Square stays held but nothing is mapped; the interrupted grab has thrown the crate near
        // x = 5, where it can be grabbed again.
        Play(30, "Square");
        Assert.True(crate.GetComponent<Grabbable>().canBeGrabbed);
        Assert.InRange(crate.transform.position.x, 4.9f, 5.1f);

        // Both queues are empty now, so this Spit returns at once, and exactly one Ability
        // component remains in the scene.
        controller.Spit();
        Play(1);
        Assert.Single(Object.FindObjectsOfType<Ability>());
    }

    [Fact]
    public void GrabWaitsHalfASecondAfterAThrow()
    {
        GameObject crate = GrabNThrowAndACrateByIt();
        // Grab, then release for 21 frames to throw.
        Play(1, "Square");
        Play(21);
        crate.transform.position = new Vector3(1.5f, 0);
        // A press about 0.35 s after the throw, within the half second, leaves the crate grabbable
        // rather than held.
        Play(1, "Square");
        Assert.True(crate.GetComponent<Grabbable>().canBeGrabbed);
    }
}
