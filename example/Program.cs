// The start: does the engine's part. It builds the intro, menu and game scenes in code, with blank
// placeholders for all art and sound, and plays them on commands typed one a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each builder below runs inside Engine.Load after the scene's object list is cleared, so every
/// GameObject it creates belongs to that scene until the next load.
/// </summary>
public static class Scenes
{
    // Registers the scenes in the build order and loads the intro.
    public static void Start()
    {
        // Clearing first lets Start run again without doubling the lists; the AddLevel order then
        // makes intro level 0, menu 1 and game 2, the indexes that Application.LoadLevel and the
        // host's level names use.
        Engine.levelNames.Clear();
        Engine.levels.Clear();
        Engine.AddLevel("intro", Intro);
        Engine.AddLevel("menu", Menu);
        Engine.AddLevel("game", Game);
        Engine.Load(0);
    }

    /// <summary>
    /// The GameObject constructor adds the object to the scene; each type is created with its
    /// parameterless constructor and attached in the order given.
    /// </summary>
    static GameObject Obj(string name, float x, float y, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// The child is placed at its own world position before parenting, and parenting does not move
    /// it, so x and y are absolute, not offsets from the parent.
    /// </summary>
    static T Child<T>(Component parent, string name, float x, float y) where T : Component
    {
        var go = Obj(name, x, y, typeof(T));
        go.transform.parent = parent.transform;
        return go.GetComponent<T>();
    }

    static AudioClip Clip(string name, float length = 1) { return new AudioClip { name = name, length = length }; }

    static void Intro()
    {
        var movie = Obj("Movie", 0, 0, typeof(Renderer));
        movie.GetComponent<Renderer>().material.mainTexture = new MovieTexture { name = "intro" };
        movie.AddComponent<JSplayVideo>();
    }

    static void Menu()
    {
        Obj("Records", 0, 0, typeof(GUIText), typeof(Stats));
    }

    // A part prefab: clickable and tagged "Rocket", so that parts are built on parts.
    static T Part<T>(string name, int cost) where T : RocketPart
    {
        // The collider, with its default radius of 0.5, is what lets a click ray hit the part.
        var go = Obj(name, 0, 0, typeof(Renderer), typeof(SphereCollider));
        go.tag = "Rocket";
        var part = go.AddComponent<T>();
        part.cost = cost;
        return part;
    }

    static RocketManager Rocket()
    {
        var go = Obj("BasicRocket", 0, 0, typeof(Renderer), typeof(SphereCollider), typeof(Rigidbody), typeof(ConstantForce), typeof(AudioSource));
        go.tag = "Rocket";
        go.GetComponent<SphereCollider>().radius = 1;
        // Kinematic, so Physics.Step leaves it in place until some script clears the flag.
        go.GetComponent<Rigidbody>().isKinematic = true;
        go.GetComponent<AudioSource>().clip = Clip("beep", 0.2f);
        var cam = Child<Camera>(go.transform, "RocketCam", 0, 0);
        // The viewport spans x 0.425 to 0.575 and y 0.7 to 1, a narrow strip centred at the top of
        // the screen.
        cam.rect = new Rect(0.425f, 0.7f, 0.15f, 0.3f);
        cam.backgroundColor = new Color(0.5f, 0.7f, 1);
        return go.AddComponent<RocketManager>();
    }

    static void Game()
    {
        var gm = Obj("GameManager", 0, 0, typeof(AudioSource)).AddComponent<GameManager>();
        gm.audio.clip = Clip("place");
        gm.moneyChaChing = Clip("chaChing");

        var thruster = Part<Thruster>("Thruster", 3000);
        thruster.thrust = 40;
        thruster.gameObject.AddComponent<AudioSource>().clip = Clip("rocketStart");
        thruster.rocketLoop = Clip("rocketLoop");
        thruster.rocketStop = Clip("rocketStop");
        Child<ParticleSystem>(thruster, "Flame", 0, 0);
        // The Select is lazy: one cargo part per CargoTypes value is built only when the ToArray
        // below enumerates the query, and that is its only enumeration.
        var cargo = Enum.GetValues<Cargo.CargoTypes>().Select(type =>
        {
            var c = Part<Cargo>(type + " Cargo", 1500);
            c.type = type;
            return c;
        });
        // This order fixes each part's index: thruster 0, fuel tank 1, nose cone 2, then cargo in
        // enum order; the icons' partNum and the placer's partMeshes are matched to it by index.
        gm.parts = new RocketPart[] { thruster, Part<FuelTank>("Fuel Tank", 2000), Part<NoseCone>("Nose Cone", 1000) }.Concat(cargo).ToArray();
        // Every part leaves the scene as a prefab, so none of them starts or updates.
        foreach (RocketPart part in gm.parts) Engine.Prefab(part);
        // The first rocket becomes the prefab, and a second identical one is built and stays in
        // the scene.
        gm.rocketPrefab = Engine.Prefab(Rocket());
        Rocket();

        gm.placer = Obj("PartPlacer", 0, -5, typeof(MeshFilter)).AddComponent<PartPlacer>();
        Child<MeshFilter>(gm.placer, "Ghost", 0, -5);
        gm.placer.partMeshes = gm.parts.Select(p => new Mesh { name = p.name }).ToArray();

        var oh = Obj("OrderHandler", 0, 0).AddComponent<OrderHandler>();
        oh.newOrderPos = Obj("NewOrderPos", -16, 6.5f).transform;
        oh.activeOrderPos = Obj("ActiveOrderPos", 6, 6.5f).transform;
        // One texture per cargo type, in the same declared order as the cargo parts, so an index
        // drawn by OrderTag names both the icon and the type.
        oh.cargoIcons = Enum.GetNames<Cargo.CargoTypes>().Select(n => new Texture { name = n + " Icon" }).ToArray();
        var banner = Obj("Order", 0, 0);
        Child<Renderer>(banner.transform, "Icon1", 0, 0);
        Child<Renderer>(banner.transform, "Icon2", 0, 0);
        Child<TextMesh>(banner.transform, "Quantity1", 0, 0);
        Child<TextMesh>(banner.transform, "Quantity2", 0, 0);
        // The banner itself has no Renderer or TextMesh, so OrderTag's GetComponentsInChildren
        // finds Icon1 then Icon2, and Quantity1 then Quantity2, in the order they were attached.
        oh.orderPrefab = Engine.Prefab(banner.AddComponent<OrderTag>());

        var mainCamera = Obj("Main Camera", 0, 0, typeof(Camera), typeof(CameraShake));
        // The tag is what Camera.main looks for; at z -10 the click rays start in front of the
        // scene and run along +z.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 0, -10);
        Obj("LaunchButton", 8, -6, typeof(SphereCollider), typeof(LaunchButton));
        // Icons stack down from y 6 in steps of 1.5 at x -9; the third part, i = 2, sits at y 3.
        for (int i = 0; i < gm.parts.Length; i++)
            Obj(gm.parts[i].name + " Icon", -9, 6 - 1.5f * i, typeof(SphereCollider)).AddComponent<PartIcon>().partNum = i;

        Obj("Message", 0, 0, typeof(GUIText), typeof(MessageText)).GetComponent<GUIText>().font.material.color = new Color(1, 0.5f, 0);
        Obj("Wallet", 0, 0, typeof(GUIText), typeof(WalletDisplay));
        Obj("Altitude", 0, 0, typeof(GUIText), typeof(AltitudeDisplay));
        Obj("ActivePart", 0, 0, typeof(GUIText), typeof(ActivePartDisplay));
        Obj("FuelBar", 0, 0, typeof(GUITexture), typeof(FuelBar));
        Obj("MaxFuelBar", 0, 0, typeof(GUITexture)).AddComponent<FuelBar>().maxFuel = true;
        Obj("WindSock", 6, -5, typeof(WindSock));
        foreach (string name in new[] { "Cow1", "Cow2" })
        {
            var cow = Obj(name, -5, -6, typeof(Animation), typeof(AudioSource));
            // Registering the clip makes animation["EAT2"] return a state instead of null.
            cow.GetComponent<Animation>().AddClip(new AnimationClip { name = "EAT2" }, "EAT2");
            cow.AddComponent<Cow>().moos = new[] { Clip("moo1"), Clip("moo2") };
        }
    }
}

public static class Program
{
    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Main()
    {
        Scenes.Start();
        string line;
        // Stops at the end of input or once Application.Quit has set Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words; a blank line gives no words at all, so
            // FirstOrDefault returns null and the usage line is printed.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Every accepted command advances one frame unless wait changes the count.
            int frames = 1;
            switch (words.FirstOrDefault())
            {
                case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); break;
                // Engine.Frame clears the button at the end of the frame, so a click lasts exactly
                // one frame; the same holds for scroll and keys.
                case "click": Input.mouseDown = true; break;
                case "scroll": Input.scroll = Number(words[1]); break;
                // Parsed ignoring case, so "key space" gives KeyCode.Space.
                case "key": Input.keys.Add(Enum.Parse<KeyCode>(words[1], true)); break;
                // Seconds become frames at the fixed step: wait 1 with a deltaTime of 0.02 runs 50
                // frames.
                case "wait": frames = (int)Math.Round(Number(words[1]) / Time.deltaTime); break;
                // The continue skips both the frames and the screen dump.
                default: Console.WriteLine("commands: mouse X Y, click, scroll D, key NAME, wait S"); continue;
            }
            // Stops early once a frame sets Engine.quit.
            for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
            Show();
        }
    }

    // The screen: each enabled GUIText, GUITexture's width, textured Renderer and TextMesh, by object name.
    static void Show()
    {
        // The header gives the loaded level's name and the game time to two decimals, for example
        // "-- game, 1.02 s".
        Console.WriteLine("-- " + Engine.levelNames[Application.loadedLevel] + ", " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        // Prefabs are no longer in Engine.objects, so only live scene objects are listed, in
        // creation order.
        foreach (GameObject go in Engine.objects)
        {
            GUIText text = go.GetComponent<GUIText>();
            if (text != null && text.enabled) Console.WriteLine(go.name + ": " + text.text.Replace("\n", " "));
            GUITexture texture = go.GetComponent<GUITexture>();
            // Listed whether the GUITexture is enabled or not.
            if (texture != null) Console.WriteLine(go.name + ": width " + texture.pixelInset.width);
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null && renderer.material.mainTexture != null) Console.WriteLine(go.name + ": " + renderer.material.mainTexture.name);
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null) Console.WriteLine(go.name + ": " + mesh.text);
        }
    }
}
