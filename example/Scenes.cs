/*
 * Builds each level's objects in code once Program.Begin hands Build to EngineHost as its
 * levelBuilder, leaving the scene empty for any name other than MainMenu or Main. The helpers
 * create a named object at a local position and add sphere colliders, empty audio clips and
 * buttons, or write private fields by reflection. BuildMain wires the Main scene's components to
 * one another through their fields before any Start runs, since EngineHost only sends Start on the
 * next Step. The booze ball and the drink become prefabs, out of the running scene, so only their
 * copies get Start and Update.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The MainMenu and Main scenes as the editor would hold them: the objects, components and field
/// values the scripts use. Blank placeholders stand in for art and sound. The player sits at
/// z = 2 looking down -z at the bar; the bartender's own forward, +z, faces the player.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program.Screen prints shake as the distance of the camera's local position from this point,
    /// so it reads 0.000 while the unparented camera rests here.
    /// </summary>
    public static readonly Vector3 CameraRest = new Vector3(0, 1.6f, 2);
    /// <summary>
    /// Set even for a name that matches no level, so Program.Screen can still print it in brackets.
    /// </summary>
    public static string current;

    public static void Build(string level)
    {
        current = level;
        if (level == "MainMenu")
            BuildMainMenu();
        else if (level == "Main")
            BuildMain();
        else
            Debug.Log("No level named " + level);
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are local to the parent, or world
    /// coordinates when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static SphereCollider Sphere(GameObject go, float radius, bool isTrigger)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = isTrigger;
        return sphere;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as the inspector does.
    /// </summary>
    static void SetSerialized(object target, string field, object value)
    {
        // These flags find only a non-public instance field declared on the target's own runtime
        // type, not one private to a base class; a wrong name gives null, and SetValue then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static AudioClip Clip(string name, float seconds)
    {
        // An empty mono clip at 44100 Hz whose sample count is seconds times the rate, truncated;
        // the 1.5 s train approach clip gets 66150 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static Button MakeButton(string name, System.Action onClick, Transform parent = null)
    {
        // The object's name is what Program's "click NAME" looks up with GameObject.Find.
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static void BuildMainMenu()
    {
        UISystem ui = Make("UI").AddComponent<UISystem>();
        ui.MenuCamera = Make("Menu Camera", null, 0, 1, -10).AddComponent<Camera>();
        ui.DefaultButton = MakeButton("Start", ui.StartGame).gameObject;
        MakeButton("Credits", ui.ShowCredits);
        MakeButton("Quit", ui.QuitGame);
        ui.CreditsScreen = Make("CreditsScreen");
        // Back is made a child of the credits screen before the screen is switched off, so it goes
        // inactive with it.
        ui.CreditsButton = MakeButton("Back", ui.ReturnToMenu, ui.CreditsScreen.transform).gameObject;
        ui.CreditsScreen.SetActive(false);
        // Selecting Start here is why the menu first reports selected=Start.
        Make("EventSystem").AddComponent<EventSystem>().SetSelectedGameObject(ui.DefaultButton);
    }

    static void BuildMain()
    {
        // Registered before the bottle below asks NameToLayer for it.
        LayerMask.layers["Drink"] = 8;

        GameObject cameraObject = Make("Main Camera", null, CameraRest.x, CameraRest.y, CameraRest.z);
        // The MainCamera tag lets Camera.main, read by Program.Screen, find this camera.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.rotation = Quaternion.Euler(0, 180, 0);
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraShake>();
        TheDeepThroat mouth = Make("Mouth", null, 0.1f, 1.45f, 1.85f).AddComponent<TheDeepThroat>();
        Sphere(mouth.gameObject, 0.3f, true);

        GameObject manager = Make("GameManager");
        TheSwayy sway = manager.AddComponent<TheSwayy>();
        mouth.sway = sway;
        sway.deepJuans = mouth;
        sway.drenks = manager.AddComponent<TheDrank>();

        GameObject clockObject = Make("Clock", null, 0, 2.5f, -3);
        clockObject.AddComponent<AudioSource>();
        ClockController clock = clockObject.AddComponent<ClockController>();
        // The clock starts at 8:30:00, fifteen seconds before the first train time in the schedule
        // below.
        clock.m_hour = 8;
        clock.m_minutes = 30;
        clock.hourhHand = Make("HourHand", clockObject.transform).transform;
        clock.minuteHand = Make("MinuteHand", clockObject.transform).transform;
        clock.secondHand = Make("SecondHand", clockObject.transform).transform;
        clock.tickTock = new[] { Clip("tick 1", 0.3f), Clip("tock 1", 0.3f), Clip("tick 2", 0.3f), Clip("tock 2", 0.3f) };
        // Its canvas and text start transparent on an inactive canvas, which Program.Screen prints
        // as end=0.00/0.00.
        EndGameUI endGame = clockObject.AddComponent<EndGameUI>();
        GameObject endCanvas = Make("EndGameCanvas");
        endGame.EndGameCanvas = endCanvas.AddComponent<CanvasGroup>();
        endGame.EndGameCanvas.alpha = 0;
        endGame.EndGameText = Make("EndGameText", endCanvas.transform).AddComponent<CanvasGroup>();
        endGame.EndGameText.alpha = 0;
        endCanvas.SetActive(false);
        clockObject.AddComponent<ClockTest>().clocky = clock;
        sway.clocky = clock;
        sway.datEndGame = endGame;

        GameObject ball = Make("BoozeBall");
        ball.tag = "Liquid";
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<BoozeBalls>();
        Sphere(ball, 0.02f, false);
        EngineHost.MakePrefab(ball);

        GameObject drink = Make("Drink");
        Sphere(drink, 0.1f, true);
        drink.AddComponent<MelvelorPickMeUp>().PickUpAble = true;
        GlassController glass = drink.AddComponent<GlassController>();
        glass.m_pourHeight = Make("PourHeight", drink.transform, 0, 0.25f, 0).transform;
        glass.m_fakeLiquid = Make("Liquid", drink.transform, 0, -0.05f, 0).transform;
        glass.m_fakeLiquid.localScale = new Vector3(0.08f, 0, 0.08f);
        glass.m_SpillPoint = Make("SpillPoint", drink.transform, 0, 0.12f, 0).transform;
        // The ball lies outside the drink's hierarchy, so a cloned drink keeps this reference on
        // the ball prefab instead of remapping it.
        glass.m_boozeBall = ball;
        glass.m_amountOfBoozeBalls = 20;
        glass.m_liquidGrowthScale = 0.01f;
        // The beer inside counts the balls; the glass's own pick-up passes it over by this name.
        GameObject beer = Make("Drink_Beer", drink.transform);
        // Counter and glass share the drink prefab, so each cloned drink's counter is remapped to
        // that copy's own glass.
        beer.AddComponent<LiquidCounter>().m_Glass = glass;
        Sphere(beer, 0.08f, true);
        EngineHost.MakePrefab(drink);

        // The hand reaches the spawner with the elbow stick pushed forward.
        DrinkSpawn spawner = Make("DrinkSpawner", null, 0.25f, 1.25f, 1.4f).AddComponent<DrinkSpawn>();
        // DrinkToSpawn must be declared on DrinkSpawn itself for SetSerialized to find it.
        SetSerialized(spawner, "DrinkToSpawn", drink);
        sway.drinkSpawn = spawner;

        GameObject bartenderObject = Make("Bartender", null, 0, 0, -6);
        GameObject face = Make("Face", bartenderObject.transform, 0, 1.7f, 0);
        MeshRenderer faceRenderer = face.AddComponent<MeshRenderer>();
        faceRenderer.materials = new[] { new Material { name = "Face" } };
        FaceSwapper faces = face.AddComponent<FaceSwapper>();
        faces.MeshRenderer = faceRenderer;
        // SpriteData gets twice as many entries as the enum has values, each with HowLong 3 and a
        // texture named after its state and number.
        foreach (Bartender.BartenderState state in System.Enum.GetValues(typeof(Bartender.BartenderState)))
            for (int i = 1; i <= 2; i++)
                faces.SpriteData.Add(new FaceSwapper.SpriteInfo { TheSprite = new Texture { name = state + " face " + i }, ShowWhen = state, HowLong = 3 });
        Bartender bartender = bartenderObject.AddComponent<Bartender>();
        bartender.m_FaceSwapper = faces;
        // The spots lie at x 0, -2 and 2 between the bartender's start at z = -6 and the serve
        // spot at z = 0.8.
        bartender.MoveLocations = new System.Collections.Generic.List<Transform>
        {
            Make("MoveSpot1", null, 0, 0, -1).transform,
            Make("MoveSpot2", null, -2, 0, -1.5f).transform,
            Make("MoveSpot3", null, 2, 0, -1.5f).transform,
        };
        bartender.ServeLocation = Make("ServeSpot", null, 0.2f, 0, 0.8f).transform;
        bartender.DrinkSpawner = spawner;

        // Unrotated, the chain puts the wrist 0.4 and the hand 0.55 above the shoulder, so the
        // hand starts at world (0.25, 1.65, 1.8).
        GameObject shoulder = Make("Shoulder", null, 0.25f, 1.1f, 1.8f);
        GameObject elbow = Make("Elbow", shoulder.transform);
        GameObject wrist = Make("Wrist", elbow.transform, 0, 0.4f, 0);
        GameObject hand = Make("Hand", wrist.transform, 0, 0.15f, 0);
        Sphere(hand, 0.05f, false);
        ControlsManager controls = shoulder.AddComponent<ControlsManager>();
        // Order matters: index 2 is the hand joint switched off below, and entries 3 to 7 are the
        // fingers.
        controls.controllables = new[]
        {
            Joint(elbow, ControlMe.LimbJoint.Elbow),
            Joint(wrist, ControlMe.LimbJoint.Wrist),
            Joint(hand, ControlMe.LimbJoint.Hand),
            Finger(hand, "Index", -0.03f, true, false, bartender),
            Finger(hand, "Middle", -0.01f, false, false, bartender),
            Finger(hand, "Ring", 0.01f, true, false, bartender),
            Finger(hand, "Pinky", 0.03f, true, false, bartender),
            Finger(hand, "Thumb", -0.05f, true, true, bartender),
        };
        // The stick starts on the elbow.
        controls.controllables[2].disabled = true;
        ArmController arm = shoulder.AddComponent<ArmController>();
        arm.ShoulderTransform = shoulder.transform;
        arm.ElbowTransform = elbow.transform;
        arm.HandTransform = hand.transform;
        arm.TheBartender = bartender;
        bartender.ArmController = arm;

        // On the shelf the forearm points at with the elbow stick pushed to the side.
        GameObject bottle = Make("Bottle", null, 1.25f, 1.1f, 1.8f);
        bottle.layer = LayerMask.NameToLayer("Drink");
        Sphere(bottle, 0.15f, false);

        GameObject trainObject = Make("Train", null, 10, 0, -8);
        trainObject.AddComponent<AudioSource>();
        TrainController train = trainObject.AddComponent<TrainController>();
        train.trainSoundApproach = Clip("train approach", 1.5f);
        train.trainSoundPassing = Clip("train passing", 1);
        train.trainsoundPassed = Clip("train passed", 1);
        train.approachPowerMinMax = new Vector2(0.02f, 0.05f);
        train.passingPowerMinMax = new Vector2(0.1f, 0.2f);
        train.passedPowerMinMax = new Vector2(0.02f, 0.05f);
        ScheduleController schedule = Make("Schedule").AddComponent<ScheduleController>();
        schedule.m_trainController = train;
        schedule.m_clocky = clock;
        schedule.m_clockKeeper = new[]
        {
            new ScheduleController.ClockKeeper { m_hour = 8, m_minute = 30, m_second = 15 },
            new ScheduleController.ClockKeeper { m_hour = 9, m_minute = 15 },
        };

        // The target's elbow and wrist repeat the player's 0.4 wrist offset, one unit left of the
        // origin at the shoulder's height and depth.
        ArmTarget target = Make("ArmTarget", null, -1, 1.1f, 1.8f).AddComponent<ArmTarget>();
        target.ElbowJoint = Make("TargetElbow", target.transform).transform;
        target.WristJoint = Make("TargetWrist", target.transform, 0, 0.4f, 0).transform;
        target.PlayerElbow = elbow.transform;
        target.PlayerWrist = wrist.transform;

        Make("Window", null, 0, 2, -4).AddComponent<ScrollMe>().toScroll = new Material { name = "Passing city" };
        Make("Spout", null, -0.5f, 1.2f, 0.6f).AddComponent<SpoutRotator>();
        GameObject laser = Make("Laser", null, 0, 3, -2);
        laser.AddComponent<LineRenderer>();
        laser.AddComponent<LineRendererRotator>();
    }

    /// <summary>
    /// The component must exist before SetSerialized can write its private joint field.
    /// </summary>
    static ControlMe Joint(GameObject go, ControlMe.LimbJoint joint)
    {
        ControlMe control = go.AddComponent<ControlMe>();
        SetSerialized(control, "joint", joint);
        return control;
    }

    static ControlMe Finger(GameObject hand, string name, float x, bool isolate, bool isThumb, Bartender bartender)
    {
        // Each finger sits 0.05 above the hand, spread along x from the thumb at -0.05 to the
        // pinky at 0.03; only Middle is not isolated.
        ControlMe finger = Joint(Make(name, hand.transform, x, 0.05f, 0), ControlMe.LimbJoint.Fingers);
        finger.isolate = isolate;
        finger.isThumb = isThumb;
        finger.TheBartender = bartender;
        return finger;
    }
}
