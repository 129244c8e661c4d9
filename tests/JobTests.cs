// One test for each job of shared/JOBS.md, played through the start's scenes with typed commands,
// then the rules the jobs rest on. The engine's state is shared, so they run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests
{
    /// <summary>
    /// Every command must answer nothing, so one that falls through to an unknown command or a
    /// missing button fails the test.
    /// </summary>
    static void Do(params string[] commands) => Array.ForEach(commands, c => Assert.Equal("", Game.Do(c)));
    static T Find<T>() where T : Component => Object.FindObjectOfType<T>();
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static bool Flag(Component c, string flag) => c.GetComponent<Animator>().GetBool(flag);

    static void Until(Func<bool> done, float seconds)
    {
        // Frames are 0.02 s, so a limit in seconds allows at most seconds × 50 frames; the loop
        // stops early once done holds, and the check after it fails if it never did.
        for (int frame = 0; frame < seconds * 50 && !done(); frame++) Engine.Frame();
        Assert.True(done());
    }

    // Each line shows for 2 s in the open dialogue box, which then closes.
    static void Talks(parentCon parent, params string[] lines)
    {
        // Each line must be showing in the open box before the 2 s wait that moves on to the next;
        // after the last, the box must be closed and empty.
        foreach (var line in lines)
        {
            Assert.Equal((true, line), (parent.convoBack.enabled, parent.text.text));
            Do("wait 2");
        }
        Assert.Equal((false, ""), (parent.convoBack.enabled, parent.text.text));
    }

    static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual}");

    [Fact]
    public void Job01_TitleMenuButtonsAndDisabledClick()
    {
        Game.Begin();
        var menu = Find<gameController>();
        // Start is clicked while the controls picture has it disabled, so it does nothing and
        // start stays false; the second back also hits a disabled button.
        Do("click controls", "click start");
        Assert.Equal(("pic2", false, false, true, false), (menu.background.sprite.name, menu.startButton.enabled, menu.controlButton.enabled, menu.backButton.enabled, menu.start));
        Do("click back", "click back");
        Assert.Equal(("pic1", true, true, false), (menu.background.sprite.name, menu.startButton.enabled, menu.controlButton.enabled, menu.backButton.enabled));
        Do("click start");
        Assert.True(menu.start);
        Assert.False(menu.background.enabled || menu.startButton.enabled || menu.controlButton.enabled || menu.backButton.enabled || menu.hud.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void Job02_WalkingFollowsTheWayThePlayerFaces()
    {
        Game.Begin();
        var player = Find<playerControls>();
        // One second of Vertical at 1 is 50 frames and carries the player from the origin to z 10.
        Do("click start", "axis Vertical 1", "wait 1");
        AssertNear(new Vector3(0, 3, 10), player.transform.position);
        Assert.True(Flag(player, "walk"));
        // 45 frames of Mouse X at 1 turn the body 90°, so walking back for one second ends 10
        // units along -x.
        Do("axis Vertical 0", "axis Mouse X 1", "wait 0.9", "axis Mouse X 0", "axis Vertical -1", "wait 1");
        AssertNear(new Vector3(-10, 3, 10), player.transform.position);
        Assert.True(Flag(player, "walk"));
        // Moving sideways with Horizontal leaves the walk flag off.
        Do("axis Vertical 0", "axis Horizontal 1", "wait 1");
        AssertNear(new Vector3(-10, 3, 0), player.transform.position);
        Assert.False(Flag(player, "walk"));
    }

    [Fact]
    public void Job03_LookingPitchesTheCameraWithinNinetyDegreesAndTurnsTheBody()
    {
        Game.Begin();
        var player = Find<playerControls>().transform;
        var camera = Find<camLook>().transform;
        // The pitch is held within 90°, so the long waits end straight up and then straight down.
        Do("axis Mouse Y 1", "wait 2");
        AssertNear(Vector3.up, camera.localRotation * Vector3.forward);
        Do("axis Mouse Y -1", "wait 5");
        AssertNear(Vector3.up * -1, camera.localRotation * Vector3.forward);
        Do("axis Mouse X -1", "wait 0.9");
        AssertNear(Vector3.right * -1, player.forward);
    }

    [Fact]
    public void Job04_ParentWalksThenGreetsThePlayerWhoWalksIntoIt()
    {
        Game.Begin();
        var parent = Find<parentCon>();
        Do("click start", "wait 0.2");
        Assert.True(Flag(parent, "walk"));
        // Walking forward 2 s takes the player to about z 20, where the parent stopped, and that
        // touch starts the three-line talk.
        Do("wait 1", "axis Vertical 1", "wait 2", "axis Vertical 0");
        Assert.False(Flag(parent, "walk"));
        Talks(parent, "Please look after your brother.", "You know he likes to wander.", "I'm counting on you.");
    }

    [Fact]
    public void Job05_BrotherLeadsToStopFourThenRunsIntoTheForest()
    {
        Game.Begin();
        var brother = Find<siblingCon>();
        Do("click start", "wait 1");
        Assert.True(Flag(brother, "walk"));
        Do("wait 8");
        Assert.Equal(4, brother.spot);
        Assert.False(Flag(brother, "walk"));
        // 5.4 s of walking makes the brother run at speed 50; the scene change follows within 1.5
        // s, at the end of a frame.
        Do("axis Vertical 1", "wait 5.4", "axis Vertical 0");
        Assert.True(brother.run);
        Assert.Equal(50, brother.GetComponent<NavMeshAgent>().speed);
        Assert.Equal("home", SceneManager.GetActiveScene().name);
        Do("wait 1.5");
        Assert.Equal("forest", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job06_PickupsTurnOnTheirPartsAndAreGone()
    {
        Game.Begin("forest");
        var player = Find<playerControls>();
        Assert.False(player.compass.enabled || player.dis.enabled || player.flashlight.enabled || player.flashL.activeSelf || player.firePower || player.fire.enabled || player.icePower || player.ice.enabled);
        // 4.2 s at 10 units a second reaches z 42, past the four pickups at z 10 to 40, and
        // afterwards none of their tags finds a live object.
        Do("axis Vertical 1", "wait 4.2");
        Assert.True(player.compass.enabled && player.dis.enabled && player.flashlight.enabled && player.flashL.activeSelf && player.firePower && player.fire.enabled && player.icePower && player.ice.enabled);
        Assert.Empty(new[] { "compass", "flashLight", "fireBook", "iceBook" }.SelectMany(Tagged));
    }

    [Fact]
    public void Job07_ReadoutShowsWholeUnitsToTheBrotherThenToHome()
    {
        Game.Begin("forest");
        var player = Find<playerControls>();
        Assert.Equal("80", player.dis.text);
        // 0.52 s is 26 frames, 5.2 units, leaving 74.8 to the brother at z 80; the readout cuts
        // that to the whole number 74.
        Do("axis Vertical 1", "wait 0.52");
        Assert.Equal("74", player.dis.text);
        Do("wait 7.4");
        Assert.True(player.firstGoal);
        // Once the brother is found, the readout shows the truncated distance to home.
        Assert.Equal(((int)Vector3.Distance(player.transform.position, player.goal2.position)).ToString(), player.dis.text);
    }

    [Fact]
    public void Job08_FireSpellNeedsMoreThanFiftyStaminaAndCostsForty()
    {
        Game.Begin("forest");
        var player = Find<playerControls>();
        // Three seconds reach the compass, flashlight and fire book but not the ice book at z 40,
        // so the right button casts nothing.
        Do("axis Vertical 1", "wait 3", "axis Vertical 0", "mouse 1", "wait 0.02");
        Assert.Empty(Tagged("attack"));
        Do("mouse 0", "wait 0.02");
        Assert.Equal(61, player.stamina);
        // The fireball appears 2 units above the player.
        AssertNear(player.transform.position + Vector3.up * 2, Tagged("attack").Single().transform.position);
        Do("wait 1");
        Assert.Equal(62, player.stamina);
        // Of these two casts only the first passes the more-than-fifty check, which makes two
        // fireballs in all.
        Do("mouse 0", "wait 0.02", "mouse 0", "wait 0.02");
        Assert.Equal(23, player.stamina);
        Assert.Equal(2, Tagged("attack").Count(o => o.GetComponent<flyingAttack>().fire));
    }

    [Fact]
    public void Job09_IceSpellNeedsMoreThanTwentyStaminaAndCostsTwenty()
    {
        Game.Begin("forest");
        var player = Find<playerControls>();
        Do("axis Vertical 1", "wait 4", "axis Vertical 0");
        // Six ice casts leave five ice balls, the last refused by the more-than-twenty check.
        for (int cast = 0; cast < 6; cast++) Do("mouse 1", "wait 0.02");
        Assert.Equal(5, player.stamina);
        Assert.Equal(5, Tagged("attack").Count(o => o.GetComponent<flyingAttack>().ice));
    }

    [Fact]
    public void Job10_SpellsHomeOnTheFirstBatAndLastTheirLife()
    {
        Game.Begin("forest");
        Do("axis Vertical 1", "wait 3", "axis Vertical 0", "mouse 0", "wait 0.02");
        var bat = Tagged("enemy")[0].transform;
        var spell = Tagged("attack").Single().transform;
        float before = Vector3.Distance(spell.position, bat.position);
        Do("wait 1");
        // In one second the spell must close more than 25 units on the first bat.
        Assert.True(before - Vector3.Distance(spell.position, bat.position) > 25);
        // 4.9 s after the cast the spell still flies, and by 5.1 s its 5 s life is over.
        Do("wait 3.9");
        Assert.Single(Tagged("attack"));
        Do("wait 0.2");
        Assert.Empty(Tagged("attack"));
    }

    [Fact]
    public void Job11_SpawnerKeepsThreeBatsInTheForest()
    {
        Game.Begin("forest");
        // No bat exists at 1.9 s; the first appears by 2.1 s, 4 units up, with x from 199 to 700
        // and z from 199 to 400.
        Do("wait 1.9");
        Assert.Empty(Tagged("enemy"));
        Do("wait 0.2");
        var spot = Tagged("enemy").Single().transform.position;
        Assert.True(spot.x >= 199 && spot.x <= 700 && spot.y == 4 && spot.z >= 199 && spot.z <= 400, $"{spot}");
        Do("wait 10");
        Assert.Equal(3, Tagged("enemy").Length);
        // Destroying one of three bats brings a replacement about 2 s later.
        Object.Destroy(Tagged("enemy")[1]);
        Do("wait 1.9");
        Assert.Equal(2, Tagged("enemy").Length);
        Do("wait 0.2");
        Assert.Equal(3, Tagged("enemy").Length);
    }

    [Fact]
    public void Job12_BatsChaseAtTheirHeightAndBite()
    {
        Game.Begin("forest");
        var player = Find<playerControls>();
        Do("wait 2.1");
        var bat = Tagged("enemy").Single().transform;
        float before = Vector3.Distance(bat.position, player.transform.position);
        Do("wait 1");
        // The bat closes 10 units in one second, to within 1 unit, and flies at height 4.
        Assert.Equal(before - 10, Vector3.Distance(bat.position, player.transform.position), 1);
        Assert.Equal(4, bat.position.y);
        // Until stops at the first bite and gives up after 90 s; the test then expects 91 health
        // and one bat fewer.
        Until(() => player.health < 100, 90);
        Assert.Equal(91, player.health);
        Assert.Equal(2, Tagged("enemy").Length);
        // With no bats left, one second without bites raises health from 91 to 92.
        Array.ForEach(Tagged("enemy"), Object.Destroy);
        Do("wait 1");
        Assert.Equal(92, player.health);
    }

    // Waits until the first bat, the one spells home on, is near the player and no other bat is.
    static GameObject Near(Transform player)
    {
        Func<GameObject, float> away = bat => Vector3.Distance(bat.transform.position, player.position);
        // Select's index marks the first bat, which must be within 40 units while every other is
        // beyond 60; an empty list gives false, so at least one bat must exist.
        Until(() => Tagged("enemy").Select(away).Select((d, i) => i == 0 ? d < 40 : d > 60).DefaultIfEmpty(false).All(b => b), 300);
        return Tagged("enemy")[0];
    }

    [Fact]
    public void Job13_FireballDestroysABatAndAnIceBallStopsIt()
    {
        Game.Begin("forest");
        var player = Find<playerControls>().transform;
        // 4.2 s of walking collects every pickup, so both spells can be cast.
        Do("axis Vertical 1", "wait 4.2", "axis Vertical 0");
        var bat = Near(player);
        Do("mouse 0");
        // The fireball must remove the bat, and itself, within 3 s.
        Until(() => !Tagged("enemy").Contains(bat), 3);
        Assert.Empty(Tagged("attack"));
        bat = Near(player);
        Do("mouse 1", "wait 0.02");
        Until(() => Tagged("attack").Length == 0, 3);
        var stopped = bat.transform.position;
        // The bat hit by ice stays put for 3.9 s and moves again by 4.1 s.
        Do("wait 3.9");
        Assert.Contains(bat, Tagged("enemy"));
        AssertNear(stopped, bat.transform.position);
        Do("wait 0.2");
        Assert.True(Vector3.Distance(stopped, bat.transform.position) > 0.5f);
    }

    [Fact]
    public void Job14_FindingTheBrotherLightsHisLanternAndHeFollows()
    {
        Game.Begin("forest");
        var player = Find<playerControls>();
        var brother = Find<siblingCon>();
        Assert.False(brother.lanturn.activeSelf);
        // 7.9 s reaches z 79, within the 2-unit reach of two unit-radius spheres, with the brother
        // at z 80.
        Do("axis Vertical 1", "wait 7.9", "axis Vertical 0");
        Assert.True(brother.found && player.firstGoal && brother.lanturn.activeSelf);
        // His collider is off after the find, so he sets off no more triggers.
        Assert.False(brother.GetComponent<Collider>().enabled);
        Assert.Equal("You found your brother!", player.message.text);
        Do("axis Vertical -1", "wait 2");
        Assert.True(Flag(brother, "holdWalk"));
        Assert.True(brother.transform.position.z < 75);
    }

    [Fact]
    public void Job15_ReachingHomeAfterTheBrother()
    {
        Game.Begin("forest");
        var player = Find<playerControls>();
        // 7.9 s forward and 12.2 s back end at about z -43, having passed through home's trigger
        // at z -40.
        Do("axis Vertical 1", "wait 7.9", "axis Vertical -1", "wait 12.2", "axis Vertical 0");
        Assert.True(player.secondGoal);
        Assert.Equal("You found your home", player.message.text);
        Talks(Find<parentCon>(), "I'm so glad you two are safe", "I was starting to get worried", "Let's head inside.");
        // The home scene returns between 3.4 and 3.6 s after the talk ends, and its rebuilt menu
        // shows again.
        Do("wait 3.4");
        Assert.Equal("forest", SceneManager.GetActiveScene().name);
        Do("wait 0.2");
        Assert.Equal("home", SceneManager.GetActiveScene().name);
        var menu = Find<gameController>();
        Assert.True(menu.background.enabled && menu.startButton.enabled && !menu.start);
    }

    [Fact]
    public void Job16_MessengerClearsItsTextAfterTwoSeconds()
    {
        Game.Begin("forest");
        var player = Find<playerControls>();
        player.Messenger("Hello");
        // 1.98 s is 99 frames and keeps the text; the 100th frame, 2 s after the call, clears it.
        Do("wait 1.98");
        Assert.Equal("Hello", player.message.text);
        Do("wait 0.02");
        Assert.Equal("", player.message.text);
    }

    [Fact]
    public void Job17_EscapeQuitsTheStart()
    {
        var output = new StringWriter();
        // Main reads these lines in turn: "dance" prints the only output, Escape sets
        // Application.quit during the wait, which stops there, and Main's loop ends before reading
        // "show".
        Console.SetIn(new StringReader("dance\nkey Escape\nwait 1\nshow\n"));
        Console.SetOut(output);
        Game.Main();
        Assert.True(Application.quit);
        Assert.Equal("unknown command: dance\n", output.ToString().Replace("\r", ""));
    }
}
