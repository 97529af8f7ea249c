// The start: does the host's part for the game's scripts. It builds the scene, then plays frames
// from typed controller input and prints a status line after each input line.
using System;
using System.Linq;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

const string Hint = "Type: frames [Square] [Triangle] [Circle] [stickX stickY], e.g. '30 1 0' or '1 Square'.";

GameObject player = new GameObject("Player") { tag = "Player" };
Player controller = player.AddComponent<Player>();
// Move goes to the bedrock queue with no slot, while Bash, Dash and GrabNThrow fill slots 0, 1 and
// 2 (Square, Triangle, Circle) and the ability queue in that order, so Bash is the first ability a
// hit takes.
controller.AddAbility<Move>();
controller.AddAbility<Bash>();
controller.AddAbility<Dash>();
controller.AddAbility<GrabNThrow>();

AbilitySlots hud = new GameObject("HUD").AddComponent<AbilitySlots>();
hud.icon_Square = WithImage("icon_Square");
hud.icon_Triangle = WithImage("icon_Triangle");
hud.icon_Circle = WithImage("icon_Circle");
hud.heartSlot = WithImage("heartSlot");
hud.lifeIcon = WithImage("lifeIcon");
// Only created under this name; no HUD field is set to it.
WithImage("bedrockMove");
hud.player = player;

// A destroyed enemy's entry compares equal to null through the engine's Object operator, which the
// status line shows as "gone".
GameObject[] enemies = { NewEnemy(6, 2), NewEnemy(-5, 4), NewEnemy(1, -6) };
GameObject crate = new GameObject("Crate");
crate.transform.position = new Vector3(-2, -2);
crate.AddComponent<Grabbable>();

Console.WriteLine(Hint);
string line;
while ((line = Console.ReadLine()) != null)
{
    // After the frame count, a word that matches a slot button's name exactly (case counts) is a
    // button and every other word is stick input, e.g. '30 Square 0.5 -1' gives 30 frames, Square
    // held and stick (0.5, -1).
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string[] buttons = words.Skip(1).Where(w => Enum.GetNames(typeof(Player.IndexToButtons)).Contains(w)).ToArray();
    string[] stick = words.Skip(1).Where(w => !buttons.Contains(w)).ToArray();
    float x = 0, y = 0;
    // Rejected unless frames is a whole number of at least 1 and there are no stick words or
    // exactly two numbers; with none, x and y stay 0, and '5 1' shows the hint.
    if (words.Length == 0 || !int.TryParse(words[0], out int frames) || frames < 1
        || !(stick.Length == 0 || stick.Length == 2 && float.TryParse(stick[0], CultureInfo.InvariantCulture, out x) && float.TryParse(stick[1], CultureInfo.InvariantCulture, out y)))
    {
        Console.WriteLine(Hint);
        continue;
    }

    // These stay set through every frame of this line and after it, so a button named again on the
    // next line is still held, not newly pressed; a second press needs a line without it in
    // between.
    Input.SetAxis("Left X Axis", x);
    Input.SetAxis("Left Y Axis", y);
    Input.SetButtons(buttons);
    for (int i = 0; i < frames; i++)
    {
        Engine.Frame();
    }

    Image heart = hud.heartSlot.GetComponent<Image>();
    string slots = string.Join(" ", controller.abilityMappings.Select(a => a == null ? "-" : a.GetType().Name));
    // An enemy that is neither attacking nor kiting is shown as dashing, and " red" is added only
    // for an exact red colour.
    string enemyStates = string.Join(", ", enemies.Select(e => e == null ? "gone" : $"{(Vector2)e.transform.position} "
        + (e.GetComponent<Enemy>().IsAttackMode() ? "attack" : e.GetComponent<Enemy>().IsKiteMode() ? "kite" : "dashing")
        + (e.GetComponent<SpriteRenderer>().color.Equals(Color.red) ? " red" : "")));
    // Pellets are Ability components on any object other than the player.
    string pellets = string.Join(", ", Object.FindObjectsOfType<Ability>().Where(a => a.gameObject != player)
        .Select(a => $"{a.GetType().Name} {(Vector2)a.transform.position}"));
    Console.WriteLine($"t={Time.time:0.00} player {(Vector2)player.transform.position} slots {slots} heart {(heart.enabled ? heart.sprite.name : "-")}"
        + $" life {(hud.lifeIcon.GetComponent<Image>().enabled ? "on" : "off")} | enemies {enemyStates} | pellets {pellets} | crate {(Vector2)crate.transform.position}");
}

GameObject WithImage(string name)
{
    GameObject icon = new GameObject(name);
    icon.AddComponent<Image>();
    return icon;
}

GameObject NewEnemy(float x, float y)
{
    GameObject enemy = new GameObject("Enemy") { tag = "Enemy" };
    enemy.transform.position = new Vector3(x, y);
    enemy.AddComponent<Enemy>();
    enemy.AddComponent<Grabbable>();
    enemy.AddComponent<SpriteRenderer>();
    return enemy;
}
