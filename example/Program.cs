// The start: does Unity's part for this game. It builds each scene in code, with the objects and
// field values that the scripts look up, runs the frames and feeds the keyboard, mouse, contacts
// and button clicks typed on standard input, one command a line. No game logic of its own.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private const float FrameTime = 0.02f;

    public static void Main()
    {
        // One frame is run before any typed command, so that every menu script has had Awake and
        // Start before input reaches it.
        Start("Menu");
        Run("wait 0.02");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Run gives false once Application.Quit has been called during that command, and the
            // program then stops without reading further lines.
            if (!Run(line))
            {
                Console.WriteLine("The game asked to quit.");
                return;
            }
        }
        Console.WriteLine("End of input.");
    }

    /// <summary>
    /// Starts afresh from the named scene; its objects wake in the first frame.
    /// </summary>
    public static void Start(string scene)
    {
        // The builders are registered again on every start. The dictionary keeps one builder per
        // name, so calling Start repeatedly, as every test does, replaces entries instead of
        // adding them. The menu builder hands MenuController its two panels by field name.
        Engine.RegisterScene("Menu", () => Add<MenuController>(Make("Menu"), "mainMenu", Make("MainMenu"), "optionsMenu", Make("OptionsMenu")));
        Engine.RegisterScene("Introscene", BuildIntro);
        Engine.RegisterScene("MAIN", BuildMain);
        Engine.RegisterScene("Kitchen", BuildKitchen);
        Engine.RegisterScene("DeathScreen", () => Add<DeathScreen>(Make("DeathScreen")));
        Engine.RegisterScene("WinScreen", () => Add<WinScreen>(Make("WinScreen")));
        // Restart drops every object, held input and pending request, then runs the named scene's
        // builder.
        Engine.Restart(scene);
    }

    /// <summary>
    /// Carries out one typed command; false once the game has asked to quit.
    /// </summary>
    public static bool Run(string line)
    {
        // Runs of spaces count as one separator, so a blank or empty line gives no words and falls
        // into the null case, doing nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    // A wait becomes a whole number of frames, for example "wait 0.5" is 0.5 /
                    // 0.02 = 25 frames. Frames run one at a time and stop early once the game asks
                    // to quit.
                    for (int i = (int)Math.Round(Number(words[1]) / FrameTime); i > 0 && !Engine.QuitRequested; i--)
                    {
                        Engine.Frame(FrameTime);
                    }
                    // A status line follows every wait, even one that rounds to zero frames.
                    Status();
                    break;
                case "axis":
                    // The axis stays held across frames until another axis command changes it.
                    Engine.SetAxis(words[1], Number(words[2]));
                    break;
                case "key":
                    // The press lasts for the next frame only.
                    Engine.Press(words[1]);
                    break;
                case "fire":
                    // The mouse is placed at the given screen point, then Fire1 is pressed for the
                    // next frame.
                    Engine.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0));
                    Engine.Press("Fire1");
                    break;
                case "enter":
                case "stay":
                case "exit":
                    // The message name is built from the command word: "enter" gives
                    // OnTriggerEnter2D, "stay" OnTriggerStay2D and "exit" OnTriggerExit2D. A
                    // "stay" is sent once, not every frame.
                    Contact(words[1], words[2], "OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1) + "2D");
                    break;
                case "hit":
                    // Collisions only ever enter; no command sends a collision stay or exit.
                    Contact(words[1], words[2], "OnCollisionEnter2D");
                    break;
                case "click":
                    // The third word is sent as a message name to the named object, the way a
                    // button's click handler is called. If the object is missing, it has already
                    // been reported and nothing is sent.
                    Named(words[1])?.SendMessage(words[2], null);
                    break;
                case "show":
                    GameObject shown = Named(words[1]);
                    if (shown != null)
                    {
                        Transform t = shown.transform;
                        // Prints the object's own active flag, which can read active while a
                        // parent is inactive.
                        Console.WriteLine($"{shown.name}: {(shown.activeSelf ? "active" : "inactive")} at {t.position} scale {t.localScale} rotation {t.eulerAngles}");
                    }
                    break;
                default:
                    Console.WriteLine($"Unknown command: {words[0]}");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // Only a missing word or an unreadable number is caught here; an exception of any
            // other kind propagates to the caller.
            Console.WriteLine($"Cannot read: {line}");
        }
        // Checked after every command, not just waits, so a click that quits returns false at
        // once.
        return !Engine.QuitRequested;
    }

    private static float Number(string word)
    {
        // Invariant culture makes the decimal point a dot whatever the system locale; "0,5" fails
        // and is reported as unreadable.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A trigger message goes to both with the other's collider; a collision to both with a
    /// Collision2D of the other.
    /// </summary>
    private static void Contact(string first, string second, string message)
    {
        // Both names are looked up before either message goes out. A missing one stops the whole
        // contact, and each missing name is reported.
        GameObject a = Named(first);
        GameObject b = Named(second);
        if (a == null || b == null)
        {
            return;
        }
        bool collision = message == "OnCollisionEnter2D";
        // The first named object receives its message before the second. A trigger passes the
        // other object's Collider2D, and a collision passes a Collision2D wrapping the other
        // object.
        a.SendMessage(message, collision ? new Collision2D(b) : b.GetComponent<Collider2D>());
        b.SendMessage(message, collision ? new Collision2D(a) : a.GetComponent<Collider2D>());
    }

    private static GameObject Named(string name)
    {
        // Inactive objects are searched too. With duplicate names, such as the three bottles, the
        // first one in scene order is used.
        GameObject found = Engine.Objects.FirstOrDefault(o => o.name == name);
        if (found == null)
        {
            Console.WriteLine($"{name} is not in the scene");
        }
        return found;
    }

    private static void Status()
    {
        // Each part falls back to "-" or "no" when its object is missing, so the line still prints
        // in scenes without a player, such as the menu. Energy is shown with one decimal, for
        // example "87.5".
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        EnergyBar energyBar = UnityEngine.Object.FindObjectOfType<EnergyBar>();
        GameObject beerImage = GameObject.Find("BeerImage");
        Console.WriteLine(string.Join(" | ",
            "scene " + SceneManager.GetActiveScene().name,
            "player " + (player == null ? "-" : player.transform.position.ToString()),
            "energy " + (energyBar == null ? "-" : energyBar.currentFillAmount.ToString("F1", CultureInfo.InvariantCulture)),
            "bottle " + YesNo(beerImage != null && beerImage.GetComponent<Image>().enabled),
            "salon key " + YesNo(HoldItems.hasSalonKey),
            "master key " + YesNo(HoldItems.hasMasterKey),
            "switch " + YesNo(HoldItems.switchOn),
            "chasing " + YesNo(Enemy.isChasingPlayer),
            "dead " + YesNo(player != null && player.GetComponent<PlayerScript>().isDead)));
    }

    private static string YesNo(bool value)
    {
        return value ? "yes" : "no";
    }

    public static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        // The object is parented before its position is set, and position is the world position,
        // so x and y place even a child in world coordinates.
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// An object that takes part in contacts, with its collider.
    /// </summary>
    private static GameObject Body(string name, float x, float y, string tag = "Untagged", GameObject parent = null)
    {
        // Each body gets a BoxCollider2D, so a trigger contact with it passes a collider.
        GameObject body = Make(name, x, y, tag, parent);
        body.AddComponent<BoxCollider2D>();
        return body;
    }

    /// <summary>
    /// Adds a script with its serialized fields, given as name and value pairs.
    /// </summary>
    private static T Add<T>(GameObject target, params object[] fields) where T : Component
    {
        // Fields come as alternating name and value pairs, for example "Speed", 2f. Each name must
        // be an instance field declared on T, or SetField has no field to fill.
        T component = target.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Engine.SetField(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    private static void BuildIntro()
    {
        GameObject intro = Make("Intro");
        // The AudioSource sits on the same Intro object as the script; the tests read its volume
        // from there.
        Add<IntroScript>(intro, "intro1", Make("Intro1"), "intro2", Make("Intro2"), "audioSource", intro.AddComponent<AudioSource>());
    }

    /// <summary>
    /// What every room has: the camera, the canvas spawner, the item holder and the player.
    /// </summary>
    private static void BuildRoom()
    {
        // The camera sits at z -10, behind the scene's objects at z 0.
        GameObject camera = Make("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();

        GameObject canvas = Make("Canvas", tag: "Canvas");
        canvas.AddComponent<KeepCanvas>();
        AudioSource music = canvas.AddComponent<AudioSource>();
        GameObject energyBar = Make("EnergyBar", parent: canvas);
        energyBar.AddComponent<Image>();
        // The bar starts full, at 100 of 100, and plays through the canvas's AudioSource, the one
        // the finish test reads as the music.
        Add<EnergyBar>(energyBar, "maxFillAmount", 100f, "currentFillAmount", 100f, "audioSource", music);
        // The bottle image starts hidden. Status reports it as whether a bottle is held.
        Make("BeerImage", parent: canvas).AddComponent<Image>().enabled = false;
        // The canvas and its children leave the scene as a prefab, so the room starts with no
        // canvas of its own. InitializeCanvas receives the template through its canvas field.
        Engine.MakePrefab(canvas);
        Add<InitializeCanvas>(Make("CanvasSpawner"), "canvas", canvas);

        Add<HoldItems>(Make("ItemHolder"));

        GameObject beer = Body("Beer", 0, 0);
        beer.AddComponent<ThrowPickup>();
        // The beer template also leaves the scene and becomes PlayerScript's beerPrefab. Its
        // clones are named Beer(Clone).
        Engine.MakePrefab(beer);
        GameObject player = Body("Player", 0, 0, "Player");
        player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        player.AddComponent<Animator>();
        player.AddComponent<Ouchyy>();
        // Two separate AudioSources on the player fill audioSource and audioMove.
        Add<PlayerScript>(player, "beerPrefab", beer, "audioSource", player.AddComponent<AudioSource>(), "audioMove", player.AddComponent<AudioSource>());
    }

    private static void BuildMain()
    {
        BuildRoom();

        GameObject flickering = Make("FlickeringLight", -4, -4);
        // The bulb starts inactive and is FlickeringLight's only child, so GetChild(0) finds it.
        Body("Bulb", -4, -4, "Light", flickering).SetActive(false);
        Add<FlickingLight>(flickering, "testLight", flickering.transform.GetChild(0).gameObject, "amountOfFlicker", 4f);
        // The light travels between two waypoints one unit apart, at (-4, 5) and (-3, 5).
        Add<MoveLight>(Body("MovingLight", -4, 4, "Light"), "Pos", new[] { Make("Waypoint1", -4, 5).transform, Make("Waypoint2", -3, 5).transform });

        GameObject bed = Body("Bed", 4, 0, "Bed");
        Add<BedScript>(bed, "boxCollider", bed.GetComponent<BoxCollider2D>());
        // Popout, a child above the bed, is where the tests expect the player to land on leaving
        // the bed.
        Make("Popout", 4, 1.5f, parent: bed);

        // Enemy holds the script. EnemyBody is the part that moves and touches things, and
        // LightDirection under it carries both the light (radius 3) and the TriangleDetection
        // vision cone.
        GameObject enemy = Make("Enemy", 10, 0);
        GameObject enemyBody = Body("EnemyBody", 10, 0, parent: enemy);
        enemyBody.AddComponent<EnemyInLight>();
        GameObject lightDirection = Make("LightDirection", 10, 0, parent: enemyBody);
        Make("EnemyLight", 10, 0, parent: lightDirection).AddComponent<Light2D>().pointLightOuterRadius = 3;
        Make("TriangleDetection", 10, 0, parent: lightDirection).AddComponent<PolygonCollider2D>();
        // The patrol points lie three units above and below the start, and the speed is 2.
        Add<Enemy>(enemy, "Speed", 2f, "pointA", Make("PointA", 10, 3), "pointB", Make("PointB", 10, -3), "EnemyBody", enemyBody);

        Body("Drink", 2, -2).AddComponent<PickupItem>();
        for (int i = 1; i <= 3; i++)
        {
            // Three bottles at x 1, 2 and 3 share the name Bottle, so commands address whichever
            // one comes first among those left.
            Body("Bottle", i, 2, "Throwable");
        }
        Body("SalonKey", -2, 2, "SalonKey");
        Body("MasterKey", -3, 2, "MasterKey");
        Body("LightSwitch", -2, -2, "switch");
        Body("DoorBlockedSalon", 0, 6);
        Body("DoorBlockedMaster", 0, -6);
        GameObject masterLights = Make("MasterLights", 0, -8, "Light");
        masterLights.SetActive(false);
        Add<turnLightsOnIfGood>(Make("LightWatcher"), "masterLights", masterLights);
        Body("Fire", 6, 4);
        Body("DestroyableDoor", 6, -4);
        // Only the wall is put on layer 6; every other object keeps the default layer.
        Body("Wall", 8, 6).layer = 6;
        GameObject kitchenDoor = Body("KitchenDoor", -8, 0);
        Add<DoorScript>(kitchenDoor, "sceneName", "Kitchen");
        // Spawn, the door's only child, marks where the tests expect a player coming back through
        // this door to stand.
        Make("Spawn", -6.5f, 0, parent: kitchenDoor);
        Body("Finish", 0, 10, "Finish");
    }

    private static void BuildKitchen()
    {
        BuildRoom();
        // The kitchen has the shared room objects plus one door back to MAIN, with its own Spawn
        // child.
        GameObject door = Body("DoorPrefab", 8, 0);
        Add<DoorScript>(door, "sceneName", "MAIN");
        Make("Spawn", 6.5f, 0, parent: door);
    }
}
