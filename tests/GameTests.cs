/*
 * Drives the game scene by scene through Engine.Frame with scripted Input values, then checks what
 * a player would see: GUI texts, the objects in Engine.objects, static records, and lines written
 * to the console. The constructor resets the scripts' static state, sends Console output into a
 * StringWriter and starts the scenes, so each test begins from the intro. Key, Click and Scroll
 * set Input fields and then step frames. Game moves past the intro and menu and caches the
 * GameManager, and Build and BuildFor place parts by clicking the icon column and then the rocket.
 * Sounds and order outcomes are checked by counting matching lines in the captured log.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test starts the program as example/ does and plays it with input, frame by frame.
public class GameTests
{
    /// <summary>
    /// Receives everything written to Console once the constructor redirects it; Count searches it,
    /// so lines such as "sound: beep" or "order failed" are checked here.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Set only by Game, so tests that never call Game leave it null.
    /// </summary>
    GameManager gm;

    public GameTests()
    {
        // A fresh program: the scripts' static fields as at start.
        foreach (var field in typeof(Stats).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!field.IsInitOnly && !field.IsLiteral) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        // The escape test reads Engine.quit, so it is cleared before every test.
        Engine.quit = false;
        // Redirected before Scenes.Start so that output from the very first frames is captured
        // too.
        Console.SetOut(log);
        Scenes.Start();
    }

    /// <summary>
    /// Steps frames until the summed Time.deltaTime reaches seconds, so any positive duration runs
    /// at least one frame and zero runs none.
    /// </summary>
    void Run(float seconds) { for (float t = 0; t < seconds; t += Time.deltaTime) Engine.Frame(); }
    /// <summary>
    /// The key is added and one frame is run; the helper never removes it from Input.keys.
    /// </summary>
    void Key(KeyCode key) { Input.keys.Add(key); Engine.Frame(); }
    /// <summary>
    /// Two frames run with the same axis value; the wheel test expects a value held across frames
    /// to step the part only once.
    /// </summary>
    void Scroll(float axis) { Input.scroll = axis; Engine.Frame(); Engine.Frame(); }
    /// <summary>
    /// Position is in screen pixels, and the press is seen on the single frame that follows.
    /// </summary>
    void Click(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.mouseDown = true; Engine.Frame(); }
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    static string Text(string name) { return Find<GUIText>(name).text; }
    /// <summary>
    /// The result follows Engine.objects order, and the failing-order test treats index 0 as the
    /// oldest order.
    /// </summary>
    static OrderTag[] Orders() { return Engine.objects.Select(o => o.GetComponent<OrderTag>()).Where(o => o != null).ToArray(); }
    /// <summary>
    /// The argument is a regular expression, not plain text.
    /// </summary>
    int Count(string line) { return Regex.Matches(log.ToString(), line).Count; }

    void Game()
    {
        // By 4.1 s the intro has loaded the menu, and any key starts the game, as the first two
        // tests show; the extra frame comes before the GameManager is looked up.
        Run(4.1f);
        Key(KeyCode.A);
        Engine.Frame();
        gm = Find<GameManager>("GameManager");
    }

    // Picks the part by its icon, then clicks the right side of the rocket.
    void Build(int part, float x = 430, float y = 300)
    {
        // Icons run down the left edge 60 px apart from y 540: part 0 is at 540 and part 5 at 240.
        Click(40, 540 - 60 * part);
        Click(x, y);
    }

    // Four thrusters and two fuel tanks, to lift the cargo past 11 m.
    void BuildFor(OrderTag order, int part1, int part2)
    {
        foreach (int part in new[] { 0, 0, 0, 0, 1, 1 }) Build(part);
        // Cargo icons come after the first three, so an order's index is shifted by 3. For
        // example, part1index 2 clicks icon 5 at y 240, the Food Cargo icon.
        for (int i = 0; i < part1; i++) Build(3 + order.part1index);
        for (int i = 0; i < part2; i++) Build(3 + order.part2index);
        Engine.Frame();
    }

    [Fact]
    public void IntroPlaysTheMovieThenLoadsTheMenu()
    {
        Engine.Frame();
        Assert.True(((MovieTexture)Find<Renderer>("Movie").material.mainTexture).isPlaying);
        Run(3.9f);
        // Still level 0 at about 3.9 s; by 4.1 s the menu's Records object exists.
        Assert.Equal(0, Application.loadedLevel);
        Run(0.2f);
        Assert.NotNull(Find<Stats>("Records"));
    }

    [Fact]
    public void MenuShowsEachRecordInTurnAndAnyKeyStartsTheGame()
    {
        Run(4.1f);
        // Set before the next frame so the first record the menu shows is the new wallet; records
        // then rotate about every 3.3 s.
        Stats.SetTopWallet(90000);
        Engine.Frame();
        Assert.Equal("Fattest Wallet: $90000", Text("Records"));
        Run(3.3f);
        Assert.Equal("Highest Altitude: 0m", Text("Records"));
        Run(3.3f);
        Assert.Equal("Most Orders Fufilled: 0", Text("Records"));
        Key(KeyCode.A);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void AnIconChoosesThePartThatIsShownAndGhostedOverTheRocket()
    {
        Game();
        Click(40, 540 - 60 * 5);
        Engine.Frame();
        Assert.Equal("Food Cargo\n$1500", Text("ActivePart"));
        var placer = Find<PartPlacer>("PartPlacer");
        Input.mousePosition = new Vector3(430, 300, 0);
        Run(0.2f);
        // The ghost follows the pointer: (430, 300) on screen maps to x 0.75 on the rocket.
        Assert.Equal(0.75f, placer.transform.position.x, 2);
        Assert.Equal(0f, placer.transform.position.y, 2);
        Assert.Equal("Food Cargo", placer.transform.GetChild(0).GetComponent<MeshFilter>().mesh.name);
        Input.mousePosition = new Vector3(600, 300, 0);
        Run(0.5f);
        // Off the rocket at x 600, the ghost is moved out of sight below y −4.9.
        Assert.True(placer.transform.position.y < -4.9f);
    }

    [Fact]
    public void AClickOnTheRocketBuildsTheActivePartOnItsSurfaceAndPaysForIt()
    {
        Game();
        RocketManager rocket = gm.activeRocket;
        Build(1);
        Build(3, 400, 335);
        Click(600, 100);
        Engine.Frame();
        var tank = rocket.GetComponentInChildren<FuelTank>();
        Assert.Equal(rocket.transform, tank.transform.parent);
        Assert.Equal(1.5f, tank.transform.position.x, 3);
        Assert.Equal(0f, tank.transform.position.z);
        Assert.Same(rocket.rigidbody, tank.GetComponent<FixedJoint>().connectedBody);
        Assert.Equal(Color.red, rocket.GetComponentInChildren<Cargo>().renderer.material.color);
        Assert.Equal(2, rocket.GetComponentsInChildren<RocketPart>().Length);
        Assert.Equal("$71500", Text("Wallet"));
        // One place sound per part built; the click at (600, 100) adds neither a part nor a sound.
        Assert.Equal(2, Count("sound: place"));
        Assert.Equal(10, Find<GUITexture>("MaxFuelBar").pixelInset.width);
    }

    [Fact]
    public void LaunchCountsDownFiresTheThrustersAndBringsANewRocket()
    {
        Game();
        RocketManager rocket = gm.activeRocket;
        Build(0);
        // (720, 60) is the launch button, which Space also triggers.
        Click(720, 60);
        Run(0.2f);
        Assert.Equal("3", Text("Message"));
        Run(0.5f);
        Assert.Equal("2", Text("Message"));
        Run(0.5f);
        Assert.Equal("1", Text("Message"));
        Run(0.5f);
        var thruster = rocket.GetComponentInChildren<Thruster>();
        Assert.False(rocket.rigidbody.isKinematic);
        Assert.True(thruster.GetComponentInChildren<ParticleSystem>().isPlaying);
        // Launch gives each thruster an upward relative force of 40.
        Assert.Equal(40, thruster.constantForce.relativeForce.y);
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Run(5);
        Assert.NotSame(rocket, gm.activeRocket);
        Assert.Equal(Vector3.zero, gm.activeRocket.transform.position);
        // The first rocket took the only order: the new one passes 11 m while none is pending.
        foreach (int part in new[] { 0, 0, 0, 0 }) Build(part);
        Key(KeyCode.Space);
        Run(3);
        Assert.True(gm.activeRocket.transform.position.y > 11);
        Assert.Equal(1, Count("end order check"));
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void TheRocketClimbsBurnsItsFuelIsPaidAtItsTopAndIsDestroyedAfterItRunsOut()
    {
        Game();
        RocketManager rocket = gm.activeRocket;
        Build(0);
        Build(1);
        Key(KeyCode.Space);
        Run(5);
        Assert.InRange(Find<GUITexture>("FuelBar").pixelInset.width, 6, 7);
        Assert.Equal("Record Alt: " + (int)rocket.transform.position.y + "m", Text("Altitude"));
        Assert.True(rocket.transform.position.y > 11);
        var view = rocket.GetComponentInChildren<Camera>();
        Assert.True(view.enabled);
        Assert.True(view.backgroundColor.b < 1);
        Run(7);
        var thruster = rocket.GetComponentInChildren<Thruster>();
        Assert.Equal(Vector3.zero, thruster.constantForce.relativeForce);
        Assert.Equal(1, Count("sound: rocketStop"));
        Run(4);
        // Pay is 20 per metre of the truncated record altitude, so an alt of 50 allows a gain of
        // 980 to 1000 over 70000, the wallet after the two purchases.
        Assert.InRange(gm.wallet - 70000, 20 * (AltitudeDisplay.alt - 1), 20 * AltitudeDisplay.alt);
        Assert.Equal(1, Count("sound: chaChing"));
        Assert.Equal("New Altitude Record: " + AltitudeDisplay.alt + "m", Text("Message"));
        // The spent rocket lingers and is removed from Engine.objects within 40 s.
        Run(40);
        Assert.DoesNotContain(rocket.gameObject, Engine.objects);
    }

    [Fact]
    public void AnExactCargoFulfilsTheOldestOrderWhichLeaves()
    {
        Game();
        Run(3);
        OrderTag order = Orders().Single();
        // A new order appears near x 6 within three seconds of the game starting.
        Assert.Equal(6f, order.transform.position.x, 1);
        Assert.NotEqual(order.part1index, order.part2index);
        BuildFor(order, order.part1quantity, order.part2quantity);
        int wallet = gm.wallet;
        Key(KeyCode.Space);
        Run(5);
        Assert.Equal(1, Count("all parts accounted for"));
        Assert.InRange(gm.wallet - wallet, 15000, 24000);
        Assert.Equal("New wallet record: $" + gm.wallet, Text("Message"));
        // False because fulfilling the order has already raised the missions record to 1, and
        // equal values do not count.
        Assert.False(Stats.SetMostMissions(1));
        Run(2);
        Assert.Empty(Orders());
    }

    [Fact]
    public void AMessageShowsForFourSecondsFadingOutThenItsColourIsRestored()
    {
        Game();
        MessageText.Set("first");
        MessageText.Set("second");
        Engine.Frame();
        var text = Find<GUIText>("Message");
        Assert.Equal("second", text.text);
        Assert.Equal(1, text.font.material.color.a);
        Run(3.5f);
        Assert.True(text.enabled);
        Assert.InRange(text.font.material.color.a, 0.1f, 0.9f);
        Run(0.5f);
        Assert.False(text.enabled);
        // After the fade, the text is hidden and its colour is back to the orange it started with.
        Assert.Equal(new Color(1, 0.5f, 0), text.font.material.color);
    }

    [Fact]
    public void EscapeGoesBackToTheMenuWithTheRecordsEarnedAndEscapeThereQuits()
    {
        Game();
        Key(KeyCode.Space);
        Run(2);
        Key(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("Fattest Wallet: $75000", Text("Records"));
        Key(KeyCode.Escape);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CowsEatFromRandomTimesAndMooAndTheSockTurnsWithTheDriftingWind()
    {
        Game();
        var cows = new[] { Find<Animation>("Cow1")["EAT2"].time, Find<Animation>("Cow2")["EAT2"].time };
        // Each cow's eating animation starts at its own time within the first 5 s.
        Assert.All(cows, time => Assert.InRange(time, 0, 5));
        Assert.NotEqual(cows[0], cows[1]);
        Vector3 wind = WindSock.wind;
        Run(40);
        Assert.True(Count("sound: moo") >= 2);
        Assert.NotEqual(wind, WindSock.wind);
        // The sock points along the current wind.
        Assert.Equal(WindSock.wind, Find<Transform>("WindSock").forward);
    }

    [Fact]
    public void TheWheelWrapsAtBothEndsStepsOncePerGestureAndHasADeadZone()
    {
        Game();
        Scroll(-0.5f);
        // Scrolling down from part 0 wraps to the last part.
        Assert.Equal(gm.parts.Length - 1, gm.activePart);
        Scroll(0.5f);
        Assert.Equal(0, gm.activePart);
        // A movement of 0.05 falls inside the dead zone and changes nothing.
        Scroll(0.05f);
        Assert.Equal(0, gm.activePart);
        Input.scroll = 0.5f;
        Engine.Frame();
        Scroll(0.5f);
        Assert.Equal(1, gm.activePart);
    }

    [Fact]
    public void RecordsCountOnlyWhenHigherAndTheAltitudeIsKeptTruncated()
    {
        Assert.True(Stats.SetTopWallet(100));
        Assert.False(Stats.SetTopWallet(100));
        Assert.True(Stats.SetMostMissions(2));
        Assert.False(Stats.SetMostMissions(1));
        Assert.True(Stats.SetHighestRocket(120.9f));
        // 120.9 is stored as 120, so 120.5 still counts as higher; 120 then equals the record and
        // fails.
        Assert.True(Stats.SetHighestRocket(120.5f));
        Assert.False(Stats.SetHighestRocket(120f));
        // Without Game, the scenes start at the intro: about 4 s there plus one 3.3 s turn brings
        // up the altitude record.
        Run(7.6f);
        Assert.Equal("Highest Altitude: 120m", Text("Records"));
    }

    [Fact]
    public void AnOrderFailsOnOneCargoTooFewOrTooManyAndTheOthersMoveUp()
    {
        Game();
        // Twelve seconds leave at least two orders waiting.
        Run(12);
        OrderTag[] orders = Orders();
        // One cargo short of the first part fails the oldest order; the second attempt below fails
        // by one too many.
        BuildFor(orders[0], orders[0].part1quantity - 1, orders[0].part2quantity);
        Key(KeyCode.Space);
        Run(7);
        Assert.Equal(1, Count("order failed"));
        // The next order moves up to the active slot.
        Assert.Equal(GameObject.Find("ActiveOrderPos").transform.position, orders[1].dest);
        BuildFor(orders[1], orders[1].part1quantity, orders[1].part2quantity + 1);
        Key(KeyCode.Space);
        Run(6);
        Assert.Equal(2, Count("order failed"));
        Assert.Equal(0, Count("all parts accounted for"));
    }

    [Fact]
    public void AtMostSevenOrdersWait()
    {
        Game();
        // 89 s keeps orders arriving well past the point where seven are waiting.
        Run(1 + 11 * 8);
        Assert.Equal(7, Orders().Length);
    }

    [Fact]
    public void ASecondLaunchPressIsIgnored()
    {
        Game();
        Click(720, 60);
        Key(KeyCode.Space);
        Click(720, 60);
        Run(7);
        // Three beeps means a single countdown ran, and the two objects are the launched rocket
        // and its replacement.
        Assert.Equal(3, Count("sound: beep"));
        Assert.Equal(2, Engine.objects.Count(o => o.GetComponent<RocketManager>() != null));
    }
}
