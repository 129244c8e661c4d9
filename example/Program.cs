// The start: does the host's part that the engine's editor and player would do. It builds the
// "home" and "forest" scenes in code, loads "home" and plays the commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Begin runs one frame before any input, so every Start has run by the first command; the loop
    /// ends at the end of input or as soon as Application.quit is set, even with lines left unread.
    /// </summary>
    public static void Main()
    {
        Begin();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            var answer = Do(line);
            if (answer != "") Console.WriteLine(answer);
        }
    }

    /// <summary>
    /// The builders are registered before Boot because Boot calls the named scene's builder at
    /// once, and later scene changes look builders up in the same table by name.
    /// </summary>
    public static void Begin(string scene = "home")
    {
        Engine.scenes["home"] = Home;
        Engine.scenes["forest"] = Forest;
        Engine.Boot(scene);
        Engine.Frame();
    }

    // One typed command; what it prints comes back.
    public static string Do(string line)
    {
        // Runs of spaces count as one; an empty line leaves no words, so last is null, the number
        // test fails and the switch falls through to the unknown command answer.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string last = words.LastOrDefault();
        // The invariant culture makes "wait 0.9" read the same under any system locale.
        bool number = float.TryParse(last, NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        // Only the home scene builds a gameController, so in the forest menu is null and every
        // click is an unknown command.
        var menu = Object.FindObjectOfType<gameController>();
        switch (words.FirstOrDefault())
        {
            // A click needs exactly two words; any name but start, controls or back answers "no
            // button", while a disabled button is clicked to no effect and answers nothing.
            case "click" when menu != null && words.Length == 2:
                var button = last switch { "start" => menu.startButton, "controls" => menu.controlButton, "back" => menu.backButton, _ => null };
                button?.Click();
                return button == null ? $"no button {last}" : "";
            // The axis name is every word between the first and the last, so "axis Mouse X 1"
            // holds "Mouse X" at 1 until another axis command changes it.
            case "axis" when words.Length > 2 && number:
                Input.axes[string.Join(' ', words[1..^1])] = value;
                return "";
            // Mouse buttons and keys count as pressed for the next frame only, because each Frame
            // clears Input.down at its end.
            case "mouse" when last is "0" or "1":
                Input.down.Add(int.Parse(last));
                return "";
            // Enum.TryParse also accepts a number, so "key 27" presses Escape too.
            case "key" when Enum.TryParse(last, out KeyCode key):
                Input.down.Add(key);
                return "";
            // Seconds become frames of 0.02 s, rounded: "wait 0.9" runs 45 frames, and a zero or
            // negative wait runs none.
            case "wait" when number:
                Engine.Run(value);
                return "";
            case "show":
                return Show();
        }
        return $"unknown command: {line}";
    }

    static string Show()
    {
        // Both scenes build a player, a camLook, a parent and a brother, so these lookups find
        // one; the HUD and menu lines depend on the scene.
        var lines = new List<string> { $"scene {SceneManager.GetActiveScene().name}, cursor {Cursor.lockState}" };
        var player = Object.FindObjectOfType<playerControls>();
        var look = Object.FindObjectOfType<camLook>().transform.localRotation;
        // The camera is not parented to the body here, so the view direction combines the body's
        // rotation with the camera's own.
        lines.Add($"player at {player.transform.position}, facing {player.transform.forward}, looking {player.transform.localRotation * look * Vector3.forward}, walk {On(player.GetComponent<Animator>().GetBool("walk"))}, message \"{player.message.text}\"");
        if (player.playerHUD != null)
        {
            var icons = new[] { ("compass", player.compass), ("flashlight", player.flashlight), ("fire", player.fire), ("ice", player.ice) };
            lines.Add($"health {player.health}, stamina {player.stamina}, icons on: {string.Join(" ", icons.Where(i => i.Item2.enabled).Select(i => i.Item1))}, light {On(player.flashL.activeSelf)}, distance {(player.dis.enabled ? player.dis.text : "hidden")}");
        }
        var parent = Object.FindObjectOfType<parentCon>();
        lines.Add($"parent at {parent.transform.position}, dialogue {On(parent.convoBack.enabled)} \"{parent.text.text}\"");
        var menu = Object.FindObjectOfType<gameController>();
        if (menu != null)
            lines.Add($"menu picture {menu.background.sprite.name} {On(menu.background.enabled)}, start {On(menu.startButton.enabled)}, controls {On(menu.controlButton.enabled)}, back {On(menu.backButton.enabled)}, canvas {On(menu.hud.enabled)}");
        var brother = Object.FindObjectOfType<siblingCon>();
        lines.Add($"brother at {brother.transform.position}, stop {brother.spot}, found {brother.found}, lantern {On(brother.lanturn.activeSelf)}");
        // Prefabs kept out of the scene and destroyed objects are not found, so only live objects
        // with these tags are listed.
        lines.AddRange(new[] { "compass", "flashLight", "fireBook", "iceBook", "enemy", "attack" }
            .SelectMany(GameObject.FindGameObjectsWithTag).Select(o => $"{o.name} at {o.transform.position}"));
        return string.Join("\n", lines);
    }

    static string On(bool on) => on ? "on" : "off";

    /// <summary>
    /// Every object stands at height 3 with x and z as given; inScene false makes a prefab that
    /// stays out of the scene list.
    /// </summary>
    static GameObject Make(string name, float x, float z, string tag = "Untagged", bool inScene = true) =>
        new(name, tag, inScene) { transform = { position = new Vector3(x, 3, z) } };

    static void Home()
    {
        var canvas = Make("title menu", 0, -10, "controller");
        var menu = canvas.AddComponent<gameController>();
        menu.hud = canvas.AddComponent<Canvas>();
        menu.background = canvas.AddComponent<Image>();
        menu.background.sprite = menu.pic1 = new Sprite("pic1");
        menu.pic2 = new Sprite("pic2");
        (menu.startButton = canvas.AddComponent<Button>()).onClick = menu.StartGame;
        (menu.controlButton = canvas.AddComponent<Button>()).onClick = menu.showControls;
        (menu.backButton = canvas.AddComponent<Button>()).onClick = menu.back;
        Player();
        Parent(6, 20, Make("parent's spot", 0, 20).transform);
        // The fourteen numbers after the start (-5, 5) make seven stops, from (-5, 15), his
        // destination, to (40, 90).
        Brother(-5, 5, -5, 15, -5, 25, -5, 35, -5, 45, 0, 55, 20, 70, 40, 90);
    }

    static void Forest()
    {
        var player = Player();
        var hud = Make("HUD", 0, 0);
        player.playerHUD = hud.AddComponent<Canvas>();
        player.healthBar = hud.AddComponent<Slider>();
        player.staminaBar = hud.AddComponent<Slider>();
        player.compass = hud.AddComponent<Image>();
        player.flashlight = hud.AddComponent<Image>();
        player.fire = hud.AddComponent<Image>();
        player.ice = hud.AddComponent<Image>();
        player.dis = hud.AddComponent<TextMeshProUGUI>();
        player.flashL = Make("light", 0, 0);
        player.fireBall = Spell("fireball", true);
        player.iceBall = Spell("ice ball", false);
        string[] pickups = { "compass", "flashLight", "fireBook", "iceBook" };
        // The pickups stand in a line at z 10, 20, 30 and 40, each tagged with its own name and
        // given a trigger, so walking straight ahead meets them in that order.
        for (int i = 0; i < pickups.Length; i++) Make(pickups[i], 0, 10 * (i + 1), pickups[i]).AddComponent<Collider>();
        // With no stops given, this brother gets an empty stops array and a null destination.
        player.goal1 = Brother(0, 80).transform;
        // Home sits at (0, -40), behind the player's start, with the parent 3 units past it and
        // sent to it.
        var home = Make("home", 0, -40, "goal");
        home.AddComponent<Collider>();
        player.goal2 = home.transform;
        Parent(0, -43, home.transform);
        // The bat and the spells are prefabs: only copies made by Instantiate enter the scene, and
        // each copy carries the field values set here.
        var bat = Make("bat", 0, 0, "enemy", false);
        bat.AddComponent<Collider>();
        var chase = bat.AddComponent<batFollow>();
        chase.speed = 10;
        chase.damage = 10;
        Make("bat spawner", 450, 300).AddComponent<batSpawner>().bat = bat;
    }

    static playerControls Player()
    {
        var body = Make("player", 0, 0, "Player");
        // The CharacterController is a Collider, which gives the player the trigger sphere that
        // meets the other colliders.
        body.AddComponent<CharacterController>();
        body.AddComponent<Animator>();
        var player = body.AddComponent<playerControls>();
        player.message = body.AddComponent<TextMeshProUGUI>();
        Make("camera", 0, 0).AddComponent<camLook>().playerBody = body.transform;
        return player;
    }

    static void Parent(float x, float z, Transform destination)
    {
        var body = Make("parent", x, z);
        body.AddComponent<NavMeshAgent>();
        body.AddComponent<Animator>();
        body.AddComponent<Collider>();
        var parent = body.AddComponent<parentCon>();
        parent.destination = destination;
        parent.convoBack = body.AddComponent<Image>();
        parent.text = body.AddComponent<TextMeshProUGUI>();
    }

    // The stops come as x, z pairs; the first is his destination.
    static siblingCon Brother(float x, float z, params float[] stops)
    {
        var body = Make("brother", x, z);
        body.AddComponent<NavMeshAgent>().speed = 6;
        body.AddComponent<Animator>();
        body.AddComponent<Collider>();
        var brother = body.AddComponent<siblingCon>();
        brother.lanturn = Make("lantern", x, z);
        // Numbers are read two at a time and an odd last one is dropped: (-5, 15, -5, 25) gives
        // "stop 0" at (-5, 3, 15) and "stop 1" at (-5, 3, 25).
        brother.stops = Enumerable.Range(0, stops.Length / 2).Select(i => Make($"stop {i}", stops[2 * i], stops[2 * i + 1]).transform).ToArray();
        brother.destination = brother.stops.FirstOrDefault();
        return brother;
    }

    static GameObject Spell(string name, bool fire)
    {
        var spell = Make(name, 0, 0, "attack", false);
        spell.AddComponent<Collider>();
        var attack = spell.AddComponent<flyingAttack>();
        attack.speed = 20;
        attack.life = 5;
        attack.fire = fire;
        attack.ice = !fire;
        return spell;
    }
}
