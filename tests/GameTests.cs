/*
 * Plays the game through the same text commands a person would type: it calls Program.Start and
 * Program.Run, then reads objects, fields and the active scene to check each behaviour. Every test
 * begins with Fresh, which clears the static fields of the game's scripts (Program.Start resets
 * only the engine) and rebuilds a scene. Time advances only through "wait", in frames of 0.02 s,
 * so asserts placed between waits fix when something happens to within a frame or two.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game and the engine stand-in hold static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, driven through example's scenes by the commands a player types.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // Standard output is discarded so that the status line printed after every wait does not
        // flood the test log.
        Console.SetOut(TextWriter.Null);
    }

    private static void Fresh(string scene)
    {
        // These statics survive Restart, so keys, the switch, a chase or an exit room from an
        // earlier test would leak in without this reset.
        HoldItems.hasSalonKey = HoldItems.hasMasterKey = HoldItems.switchOn = false;
        Enemy.isChasingPlayer = false;
        PlayerScript.playerAreaExiting = null;
        Program.Start(scene);
    }

    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            // The result of Run is ignored here; tests that expect a quit call Program.Run
            // directly.
            Program.Run(line);
        }
    }

    private static bool PlayUntil(Func<bool> done, float seconds)
    {
        // Runs one frame per step and checks after each, so "seconds" 5 allows about 250 frames.
        // It returns at the first frame the condition holds, leaving the state there.
        for (float t = 0; t < seconds; t += 0.02f)
        {
            Play("wait 0.02");
            if (done())
            {
                return true;
            }
        }
        return false;
    }

    private static GameObject Find(string name)
    {
        // Engine.Objects holds inactive objects too, so this finds panels and lights that are
        // switched off, and it gives null once an object has been removed.
        return Engine.Objects.FirstOrDefault(o => o.name == name);
    }

    private static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void MenuSwapsPanelsPlaysAndQuits()
    {
        Fresh("Menu");
        // The first frame wakes MenuController before any click reaches it.
        Play("wait 0.02", "click Menu OptionButton");
        Assert.True(Find("OptionsMenu").activeSelf);
        Assert.False(Find("MainMenu").activeSelf);
        Play("click Menu BackButton");
        Assert.True(Find("MainMenu").activeSelf);
        Assert.False(Find("OptionsMenu").activeSelf);
        Play("click Menu PlayButton", "wait 0.02");
        Assert.Equal("Introscene", Scene);
        // A fresh menu is needed because the play button has already moved on to the intro scene.
        Fresh("Menu");
        // False comes straight after the click, with no wait, because the quit request is checked
        // after every command.
        Assert.False(Program.Run("click Menu ExitButton"));
    }

    [Fact]
    public void IntroShowsTwoPanelsThenLoadsMain()
    {
        Fresh("Introscene");
        // Timeline: at 3.9 s only the first panel shows. By 4.1 s the second has replaced it and
        // the intro sound is at 0.2. The scene is still the intro at 8.9 s and MAIN by 9.1 s.
        Play("wait 3.9");
        Assert.True(Find("Intro1").activeSelf);
        Assert.False(Find("Intro2").activeSelf);
        Play("wait 0.2");
        Assert.False(Find("Intro1").activeSelf);
        Assert.True(Find("Intro2").activeSelf);
        Assert.Equal(0.2f, Find("Intro").GetComponent<AudioSource>().volume);
        Play("wait 4.8");
        Assert.Equal("Introscene", Scene);
        Play("wait 0.2");
        Assert.Equal("MAIN", Scene);
    }

    [Fact]
    public void CanvasIsKeptAndNotDoubled()
    {
        Fresh("MAIN");
        Play("wait 0.02");
        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        // After a trip to the kitchen and back, the canvas must be the very same object and the
        // only one tagged Canvas, even though each room's builder adds a canvas spawner.
        Play("hit Player KitchenDoor", "wait 0.04", "hit Player DoorPrefab", "wait 0.04");
        Assert.Equal("MAIN", Scene);
        Assert.Same(canvas, Assert.Single(GameObject.FindGameObjectsWithTag("Canvas")));
    }

    [Fact]
    public void InputMovesAndTurnsThePlayer()
    {
        Fresh("MAIN");
        // Five frames held left must carry the player past x -0.5 and mirror it through
        // localScale.x of -1.
        Play("wait 0.02", "axis Horizontal -1", "wait 0.1");
        Transform player = Find("Player").transform;
        Assert.True(player.position.x < -0.5f);
        Assert.Equal(-1, player.localScale.x);
        // A smoothed axis reaches -0.3 after five frames at 3 units a second, and five frames
        // after release bring it back to 0. So x has settled before the vertical move is measured.
        Play("axis Horizontal 0", "wait 0.1");
        float x = player.position.x;
        Play("axis Vertical 1", "wait 0.1");
        Assert.Equal(x, player.position.x);
        Assert.True(player.position.y > 0);
    }

    [Fact]
    public void EnergyDrainsTenTimesFasterOutOfLightAndDrinkRefills()
    {
        Fresh("MAIN");
        // One stay message followed by a second of play gives the drain in light. After the exit,
        // the same second must drain ten times as much, compared to two decimal places.
        Play("wait 0.02", "stay Player MovingLight");
        EnergyBar energyBar = Object.FindObjectOfType<EnergyBar>();
        float before = energyBar.currentFillAmount;
        Play("wait 1");
        float inLight = before - energyBar.currentFillAmount;
        Play("exit Player MovingLight");
        before = energyBar.currentFillAmount;
        Play("wait 1");
        Assert.Equal(10 * inLight, before - energyBar.currentFillAmount, 2);

        before = energyBar.currentFillAmount;
        // The drink adds 20 at the moment of contact; one frame later the bar reads exactly 100
        // and the drink is gone.
        Play("enter Player Drink");
        Assert.Equal(before + 20, energyBar.currentFillAmount);
        Play("wait 0.02");
        Assert.Equal(100, energyBar.currentFillAmount);
        Assert.Null(Find("Drink"));
    }

    [Fact]
    public void BottleIsPickedUpThrownAndBreaks()
    {
        Fresh("MAIN");
        Play("wait 0.02", "enter Player Bottle");
        Image beerImage = GameObject.Find("BeerImage").GetComponent<Image>();
        Assert.True(beerImage.enabled);
        // A second contact while holding a bottle takes nothing more, so two of the three bottles
        // remain.
        Play("wait 0.02", "enter Player Bottle", "wait 0.02");
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "Bottle"));

        // A throw at screen point (-5, 3) must, one frame later, have the clone left of x -1,
        // flying left and up, with the bottle image hidden again.
        Play("fire -5 3", "wait 0.02");
        GameObject beer = GameObject.Find("Beer(Clone)");
        Assert.True(beer.transform.position.x < -1);
        Vector2 velocity = beer.GetComponent<Rigidbody2D>().velocity;
        Assert.True(velocity.x < 0 && velocity.y > 0);
        Assert.False(beerImage.enabled);
        // Firing with empty hands spawns no second clone.
        Play("fire -5 3", "wait 0.02");
        Assert.Single(Engine.Objects, o => o.name == "Beer(Clone)");

        PolygonCollider2D visionCone = Find("TriangleDetection").GetComponent<PolygonCollider2D>();
        // The player is inside the vision cone when the bottle hits the enemy body, yet no chase
        // starts and the cone switches off. The bottle is gone after one frame, and the cone is
        // back within four seconds.
        Play("enter Player TriangleDetection", "enter Beer(Clone) EnemyBody");
        Assert.False(Enemy.isChasingPlayer);
        Assert.False(visionCone.enabled);
        Play("wait 0.02");
        Assert.Null(Find("Beer(Clone)"));
        Assert.False(visionCone.enabled);
        Play("wait 4");
        Assert.True(visionCone.enabled);

        // A bottle that reaches Fire removes both; one that reaches the layer 6 wall only breaks.
        Play("enter Player Bottle", "fire 5 0", "wait 0.02", "enter Beer(Clone) Fire", "wait 0.02");
        Assert.Null(Find("Fire"));
        Assert.Null(Find("Beer(Clone)"));
        Play("enter Player Bottle", "fire 5 0", "wait 0.02", "enter Beer(Clone) Wall", "wait 0.02");
        Assert.Null(Find("Beer(Clone)"));
    }

    [Fact]
    public void KeysOpenTheirDoorsAndSwitchTurnsMasterLightsOn()
    {
        Fresh("MAIN");
        // Without keys neither blocked door opens. The salon key opens only its own door, and the
        // master key then opens the other.
        Play("wait 0.02", "hit Player DoorBlockedSalon", "hit Player DoorBlockedMaster", "wait 0.02");
        Assert.NotNull(Find("DoorBlockedSalon"));
        Play("enter Player SalonKey", "hit Player DoorBlockedSalon", "hit Player DoorBlockedMaster", "wait 0.02");
        Assert.Null(Find("DoorBlockedSalon"));
        Assert.NotNull(Find("DoorBlockedMaster"));
        Play("enter Player MasterKey", "hit Player DoorBlockedMaster", "wait 0.02");
        Assert.Null(Find("DoorBlockedMaster"));

        Assert.False(Find("MasterLights").activeSelf);
        // Touching the switch turns the master lights on by the next frame.
        Play("enter Player LightSwitch", "wait 0.02");
        Assert.True(Find("MasterLights").activeSelf);
    }

    [Fact]
    public void DoorsChangeRoomsAtTheMatchingSpawnPoint()
    {
        Fresh("MAIN");
        // Each door must put the player exactly on the Spawn child of the way back in the room
        // entered.
        Play("wait 0.02", "hit Player KitchenDoor", "wait 0.04");
        Assert.Equal("Kitchen", Scene);
        Assert.Equal(Find("DoorPrefab").transform.GetChild(0).position, Find("Player").transform.position);
        Play("hit Player DoorPrefab", "wait 0.04");
        Assert.Equal("MAIN", Scene);
        Assert.Equal(Find("KitchenDoor").transform.GetChild(0).position, Find("Player").transform.position);
    }

    [Theory]
    [InlineData("Salon", "SalonDoor", 7)]
    [InlineData("BottomRoom", "BottomDoor", 7)]
    [InlineData("TopRoom", "TopDoor", 7)]
    [InlineData("Attic", "AtticDoor", 0)]
    public void PlayerSpawnsAtTheDoorOfTheRoomItLeft(string room, string door, float expected)
    {
        Fresh("MAIN");
        // The exit room is set, and a door with a Spawn child at (7, 7) is added by hand, before
        // the first frame wakes the scene. For the attic, the player stays at the origin where
        // BuildRoom placed it.
        PlayerScript.playerAreaExiting = room;
        Program.Make("Spawn", 7, 7, parent: Program.Make(door));
        Play("wait 0.02");
        Assert.Equal(new Vector3(expected, expected, 0), Find("Player").transform.position);
    }

    [Fact]
    public void BedHoldsThePlayerUntilFivePressesAndPullsHarderWhenTired()
    {
        Fresh("MAIN");
        Play("wait 0.02", "hit Player Bed");
        Transform player = Find("Player").transform;
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Assert.Equal(Find("Bed").transform.position, player.position);
        // A press lasts one frame, so each press gets its own frame. Four presses leave the player
        // frozen on the bed.
        for (int i = 0; i < 4; i++)
        {
            Play("key E", "wait 0.02");
        }
        Play("wait 0.02");
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        // The fifth press frees the player back to FreezeRotation and puts it at Popout.
        Play("key E", "wait 0.02", "wait 0.02");
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body.constraints);
        Assert.Equal(Find("Popout").transform.position, player.position);

        // The pull from one stay at full energy is the baseline. At 20 energy, the next stay must
        // raise the speed by more than 1.2 times that.
        Play("stay Player Bed");
        float rested = body.velocity.magnitude;
        Object.FindObjectOfType<EnergyBar>().currentFillAmount = 20;
        Play("wait 0.02");
        float before = body.velocity.magnitude;
        Play("stay Player Bed");
        Assert.True(body.velocity.magnitude - before > rested * 1.2f);
    }

    [Fact]
    public void EnemyPatrolsChasesKillsAndGrowsInLight()
    {
        Fresh("MAIN");
        Transform body = Find("EnemyBody").transform;
        // At speed 2, PointA three units away takes about 1.5 s and PointB six units further about
        // 3 s, both within the 5 s allowed.
        Assert.True(PlayUntil(() => body.position == Find("PointA").transform.position, 5));
        Assert.True(PlayUntil(() => body.position == Find("PointB").transform.position, 5));

        Vector3 start = body.position;
        // Half a second of chase must carry the body more than 1.5 units left, toward the player
        // near the origin.
        Play("enter Player TriangleDetection", "wait 0.5");
        Assert.True(body.position.x < start.x - 1.5f);
        // Once the player leaves, the body holds still for about a second: unchanged at 0.9 s,
        // moving again by 1.1 s.
        Play("exit Player TriangleDetection", "wait 0.02");
        Vector3 stopped = body.position;
        Play("wait 0.9");
        Assert.Equal(stopped, body.position);
        Play("wait 0.2");
        Assert.NotEqual(stopped, body.position);

        // Touching the enemy body empties the bar at once, without a frame passing.
        Play("enter Player EnemyBody");
        Assert.Equal(0, Object.FindObjectOfType<EnergyBar>().currentFillAmount);

        Light2D light = Find("EnemyLight").GetComponent<Light2D>();
        Transform cone = Find("LightDirection").transform;
        // Two stays in a light, a frame apart, double the light radius from 3 to 6 and the cone's
        // scale to 2. Leaving the light restores both at once.
        Play("stay EnemyBody MovingLight", "wait 0.02", "stay EnemyBody MovingLight");
        Assert.Equal(6, light.pointLightOuterRadius);
        Assert.Equal(new Vector3(2, 2, 2), cone.localScale);
        Play("exit EnemyBody MovingLight");
        Assert.Equal(3, light.pointLightOuterRadius);
        Assert.Equal(new Vector3(1, 1, 1), cone.localScale);
    }

    [Fact]
    public void DeathAtZeroEnergyThenRestartRefills()
    {
        Fresh("MAIN");
        // Death shows one frame after the enemy touch, with the body frozen. The death screen
        // follows about two seconds later: still MAIN after 1.9 s, DeathScreen by 2.1 s.
        Play("wait 0.02", "enter Player EnemyBody", "wait 0.02");
        PlayerScript player = Object.FindObjectOfType<PlayerScript>();
        Assert.True(player.isDead);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, player.GetComponent<Rigidbody2D>().constraints);
        Play("wait 1.9");
        Assert.Equal("MAIN", Scene);
        Play("wait 0.2");
        Assert.Equal("DeathScreen", Scene);
        // The restart button leads back to MAIN with the bar above 99.
        Play("click DeathScreen RestartButton", "wait 0.02");
        Assert.Equal("MAIN", Scene);
        Assert.True(Object.FindObjectOfType<EnergyBar>().currentFillAmount > 99);
    }

    [Fact]
    public void FinishMutesMusicAndWins()
    {
        Fresh("MAIN");
        // The finish silences the canvas music at the moment of contact. The win screen follows
        // one frame later, and its exit button asks to quit.
        Play("wait 0.02", "hit Player Finish");
        Assert.Equal(0, Object.FindObjectOfType<EnergyBar>().audioSource.volume);
        Play("wait 0.02");
        Assert.Equal("WinScreen", Scene);
        Assert.False(Program.Run("click WinScreen ExitButton"));
    }

    [Fact]
    public void LightsFlickerAndMoveAlongTheirWaypoints()
    {
        Fresh("MAIN");
        GameObject bulb = Find("Bulb");
        // The bulb is still off at 1.9 s, on by 2.1 s and off again by 5.7 s.
        Play("wait 1.9");
        Assert.False(bulb.activeSelf);
        Play("wait 0.2");
        Assert.True(bulb.activeSelf);
        Play("wait 3.6");
        Assert.False(bulb.activeSelf);

        // A fresh scene, so the moving light starts from (-4, 4) again.
        Fresh("MAIN");
        Transform light = Find("MovingLight").transform;
        Vector3 first = Find("Waypoint1").transform.position;
        // The light must reach the first waypoint, then the second, then the first again, each
        // within 1.1 s.
        Assert.True(PlayUntil(() => light.position == first, 1.1f));
        Assert.True(PlayUntil(() => light.position == Find("Waypoint2").transform.position, 1.1f));
        Assert.True(PlayUntil(() => light.position == first, 1.1f));
    }
}
