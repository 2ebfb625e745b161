/*
 * Drives the game through scripted input lines and checks the result by reading live objects,
 * private fields and the captured console text. xUnit builds a new instance for every test, so the
 * constructor resets everything first: it captures the console, seeds the random numbers, restores
 * the time scale and calls Program.Begin. Most tests then load the Main scene with
 * EngineHost.LoadLevel. Play hands each line to Program.Play in turn. Said counts exact console
 * lines, and Lines can slice the captured text from an offset saved earlier. The console and
 * Time.timeScale are shared by the whole process, so the assembly attribute turns off parallel
 * runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of JOBS.md, through the start's scenes and input lines, with the rules that the
/// job rests on beside it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Holds every console write since construction; an offset taken from its Length marks where a
    /// later Lines slice starts.
    /// </summary>
    readonly StringWriter m_console = new StringWriter();

    public JobTests()
    {
        // Console.Out is replaced per instance, so each test reads only its own output.
        System.Console.SetOut(m_console);
        // Seeding fixes any random picks the game makes, so the wandering and target tests repeat
        // the same way on every run.
        Random.InitState(1);
        // The clock test leaves the scale anywhere in 0 to 1 after pressing A, so it is put back
        // to 1 before every test.
        Time.timeScale = 1;
        Program.Begin();
    }

    static void Play(params string[] lines)
    {
        foreach (string line in lines)
            Program.Play(line);
    }

    string[] Lines(int from = 0)
    {
        // from is a character offset, not a line index. Where the newline is \r\n, each piece
        // keeps a trailing \r, which Said trims and int.Parse tolerates as trailing white space.
        return m_console.ToString().Substring(from).Split('\n');
    }

    int Said(string line)
    {
        // A line counts only if it equals the text after trimming, so "30" matches a line of just
        // 30, not one that merely contains it.
        return Lines().Count(l => l.Trim() == line);
    }

    static T Find<T>() where T : Object
    {
        // Gives null when nothing of that type is live, which the BackToMenu test relies on.
        return GameObject.FindObjectOfType<T>();
    }

    static Transform Part(string name)
    {
        // GameObject.Find sees only active objects, so an inactive part gives null here and the
        // .transform access then throws.
        return GameObject.Find(name).transform;
    }

    static Bartender.BartenderState State
    {
        // Throws if no Bartender is live.
        get { return Find<Bartender>().CurrentState; }
    }

    static string Shown(ClockController clock)
    {
        // Minutes and seconds are padded to two digits but hours are not, so the start of the day
        // reads 8:30:00, not 08:30:00.
        return string.Format("{0}:{1:00}:{2:00}", clock.GetTimeHours(), clock.GetTimeMinutes(), clock.GetTimeSeconds());
    }

    static void Near(Quaternion expected, Quaternion actual, float degrees = 1)
    {
        // Quaternion.Angle is in degrees; the message reports the actual gap when the check fails.
        Assert.True(Quaternion.Angle(expected, actual) < degrees, "off by " + Quaternion.Angle(expected, actual));
    }

    static float CameraOffset()
    {
        // Zero means the camera sits at its rest position; anything above zero means it is
        // displaced, as the swallow and train tests expect during a shake.
        return Vector3.Distance(Camera.main.transform.localPosition, Scenes.CameraRest);
    }

    // The bartender walks in facing the player; over five units of wrist travel make a wave.
    static void Wave()
    {
        Play("0.02 WristHorizontal=1", "0.02 WristHorizontal=-1", "0.02 WristHorizontal=1", "0.02 WristHorizontal=-1");
    }

    static void BallsAtMouth(int count)
    {
        // With only NonPublic set, GetField returns null if the field is renamed or made public,
        // and the line below then throws a null reference.
        FieldInfo drink = typeof(DrinkSpawn).GetField("DrinkToSpawn", BindingFlags.Instance | BindingFlags.NonPublic);
        GameObject ball = ((GameObject)drink.GetValue(Find<DrinkSpawn>())).GetComponent<GlassController>().m_boozeBall;
        // Each copy is placed at the Mouth's world position with no rotation, and all of them are
        // placed before the next Play.
        for (int i = 0; i < count; i++)
            Object.Instantiate(ball, Part("Mouth").position, Quaternion.identity);
        // The clock shows a change on the frame after it.
        Play("0.04");
    }

    [Fact]
    public void MainMenu_CreditsBackStartAndQuit()
    {
        Play("0.1 click Credits");
        UISystem ui = Find<UISystem>();
        Assert.True(ui.CreditsScreen.activeSelf);
        // Opening Credits moves the selection to Back, so the Submit below clicks Back through the
        // event system.
        Assert.Equal("Back", EventSystem.current.currentSelectedGameObject.name);
        Play("0.1 Submit");
        Assert.False(ui.CreditsScreen.activeSelf);
        Assert.Equal("Start", EventSystem.current.currentSelectedGameObject.name);
        // Start is selected once Back is clicked; the Submit after the bare line is expected to
        // start the game, which a live ClockController shows.
        Play("0.1", "0.1 Submit");
        Assert.NotNull(Find<ClockController>());

        // Begin starts over at the menu so that Quit can be clicked.
        Program.Begin();
        Play("0.1 click Quit");
        Assert.True(EngineHost.hasQuit);
    }

    [Fact]
    public void BackToMenu_LoadsTheMainMenu()
    {
        EngineHost.LoadLevel("Main");
        Play("0.1 BackToMenu");
        // After BackToMenu no ClockController remains and the menu's UISystem is live again.
        Assert.Null(Find<ClockController>());
        Assert.NotNull(Find<UISystem>());
    }

    [Fact]
    public void Arm_JointsFollowTheirSticksAndTheElbowStickPassesToTheHand()
    {
        EngineHost.LoadLevel("Main");
        Play("1 ElbowVertical=1 WristHorizontal=1 FingersVertical=1");
        // Each stick held at 1 gives a 90 degree turn: the elbow pitches, the wrist rolls about z,
        // Index bends, and Thumb does not move.
        Near(Quaternion.Euler(-90, 0, 0), Part("Elbow").rotation);
        Near(Quaternion.Euler(0, 0, -90), Part("Wrist").rotation);
        Near(Quaternion.Euler(-90, 0, 0), Part("Index").localRotation);
        Near(Quaternion.identity, Part("Thumb").localRotation);

        // After ElbowToHand the elbow sticks turn the hand instead: the elbow keeps its rotation,
        // and 0.5 on each stick gives the hand (-90, 45, 0).
        Play("0.1 ElbowToHand");
        Quaternion elbow = Part("Elbow").rotation;
        Play("1 ElbowHorizontal=0.5 ElbowVertical=0.5");
        Near(elbow, Part("Elbow").rotation);
        Near(Quaternion.Euler(-90, 45, 0), Part("Hand").localRotation);

        // HandToElbow passes the sticks back, so the hand keeps its pose while ElbowHorizontal -1
        // rolls the elbow to +90 about z.
        Play("0.1 HandToElbow", "1 ElbowHorizontal=-1");
        Near(Quaternion.Euler(-90, 45, 0), Part("Hand").localRotation);
        Near(Quaternion.Euler(0, 0, 90), Part("Elbow").rotation);
    }

    [Fact]
    public void Wave_BringsAFacingBartenderToTheCounterUntilIdleResetTime()
    {
        EngineHost.LoadLevel("Main");
        Wave();
        // Exactly one "Wave Score: 1" line means the four-line wave scored once.
        Assert.Equal(1, Said("Wave Score: 1"));
        Assert.Equal(Bartender.BartenderState.HasAttention, State);
        Play("1");
        // One second later he stands within 0.3 of ServeSpot; after five more he is Idle again.
        Assert.True(Vector3.Distance(Find<Bartender>().transform.position, Part("ServeSpot").position) < 0.3f);
        Play("5");
        Assert.Equal(Bartender.BartenderState.Idle, State);

        // Turned away, he does not see the next wave.
        Find<Bartender>().transform.rotation = Quaternion.Euler(0, 180, 0);
        Wave();
        // The wave still scores, now 2, but the state stays Idle.
        Assert.Equal(1, Said("Wave Score: 2"));
        Assert.Equal(Bartender.BartenderState.Idle, State);
    }

    [Fact]
    public void Order_AtTheCounterSpawnsADrinkThatPours()
    {
        EngineHost.LoadLevel("Main");
        Wave();
        Play("1", "0.1 FingersVertical=0.5");
        DrinkSpawn spawner = Find<DrinkSpawn>();
        // One drink is spawned, TheDrank reports 9, and the new glass sits within 0.01 of the
        // spawner.
        Assert.Equal(1, spawner.drinksCount);
        Assert.Equal(9, Find<TheDrank>().numberOfDrinks);
        Assert.Equal(Bartender.BartenderState.MakingDrink, State);
        Assert.True(Vector3.Distance(spawner.FullDrinkRef.transform.position, spawner.transform.position) < 0.01f);
        Play("3");
        Assert.Equal(Bartender.BartenderState.Idle, State);
        // Three seconds later he is Idle again and exactly twenty "pouring" lines have been
        // printed.
        Assert.Equal(20, Said("pouring"));
    }

    [Fact]
    public void Point_AtTheBottleSetsMakingDrinkButNotWhileHeHasAttention()
    {
        EngineHost.LoadLevel("Main");
        Wave();
        Play("1.2 ElbowHorizontal=1");
        // While he has attention, pointing does not change his state; after a fresh load with no
        // wave, the same point sets MakingDrink.
        Assert.Equal(Bartender.BartenderState.HasAttention, State);

        EngineHost.LoadLevel("Main");
        Play("1.2 ElbowHorizontal=1");
        Assert.Equal(Bartender.BartenderState.MakingDrink, State);
    }

    [Fact]
    public void RudeThrow_FlipsOffAndTossesTheDrinkOnce()
    {
        EngineHost.LoadLevel("Main");
        Wave();
        Play("1", "0.1 FingersVertical=1", "3.1");
        // The glass is kept here because after the throw it has no parent and is later destroyed.
        GameObject drink = Find<DrinkSpawn>().FullDrinkRef;
        Play("0.5 RudeThrow=1");
        Assert.Equal(Bartender.BartenderState.FlippedOff, State);
        Near(Quaternion.Euler(-180, 0, 25), Part("Hand").localRotation, 2);
        Assert.True(drink.transform.parent == null);
        // One upward kick of 5 then half a second of gravity; a kick each frame would go far higher.
        Assert.InRange(drink.transform.position.y, 2.3f, 2.7f);
        Play("3");
        // The stub's == treats a destroyed object as null, so this checks that the tossed glass is
        // gone.
        Assert.True(drink == null);
        Play("3");
        Assert.Equal(Bartender.BartenderState.Idle, State);
    }

    [Fact]
    public void Idle_WandersBetweenSpotsAndShowsFacesOfEachState()
    {
        EngineHost.LoadLevel("Main");
        Bartender bartender = Find<Bartender>();
        HashSet<Transform> visited = new HashSet<Transform>();
        for (int i = 0; i < 20; i++)
        {
            Play("0.5");
            // Any MoveLocation within 0.3 of him counts as visited; over twenty half-second
            // samples, at least two different spots must appear.
            visited.UnionWith(bartender.MoveLocations.Where(spot => Vector3.Distance(spot.position, bartender.transform.position) < 0.3f));
        }
        Assert.True(visited.Count >= 2);

        FaceSwapper faces = Find<FaceSwapper>();
        Play("1.2 ElbowHorizontal=1");
        // The face texture name begins with the current state's name.
        Assert.StartsWith("MakingDrink face", faces.MeshRenderer.materials[0].GetTexture("_MainTex").name);
        Play("3.1");
        Assert.StartsWith("Idle face", faces.MeshRenderer.materials[0].GetTexture("_MainTex").name);
        float shown = faces.TimeShown;
        Play("3.1");
        // After another 3.1 in Idle, TimeShown has grown and the face is still an Idle one.
        Assert.True(faces.TimeShown > shown);
        Assert.StartsWith("Idle face", faces.MeshRenderer.materials[0].GetTexture("_MainTex").name);
    }

    [Fact]
    public void Grab_TheFirstTouchHoldsTheGlass()
    {
        EngineHost.LoadLevel("Main");
        Wave();
        Play("1 ElbowVertical=1", "0.1 ElbowVertical=1 FingersVertical=1");
        GameObject drink = Find<DrinkSpawn>().FullDrinkRef;
        // Closing the fingers with the elbow still raised leaves the glass with Hand as its
        // parent.
        Assert.True(drink.transform.parent == Part("Hand"));
        // Raised, the glass touches the mouth too, and stays in the hand.
        Play("1");
        Assert.True(Vector3.Distance(drink.transform.position, Part("Mouth").position) < 0.4f);
        Assert.True(drink.transform.parent == Part("Hand"));
        // Exactly one "Grasp Score: 1" and no "Grasp Score: 2": touching the mouth later scores
        // nothing more.
        Assert.Equal(1, Said("Grasp Score: 1"));
        Assert.Equal(0, Said("Grasp Score: 2"));
    }

    [Fact]
    public void Glass_PoursIntoItsCounterAndSpillsIntoTheMouthWhenTipped()
    {
        EngineHost.LoadLevel("Main");
        Wave();
        Play("1 ElbowVertical=1", "0.1 ElbowVertical=1 FingersVertical=1");
        GlassController glass = Find<GlassController>();
        List<float> levels = new List<float>();
        for (int i = 0; i < 30; i++)
        {
            Play("0.02");
            levels.Add(glass.m_fakeLiquid.localScale.y);
        }
        // IndexOf gives -1 when 0.01 never appears, and Skip(-1) keeps the whole list; otherwise a
        // 0 must come at or after the first 0.01. Both values are compared exactly.
        Assert.Contains(0f, levels.Skip(levels.IndexOf(0.01f)));

        // Only output from the tipping onward is read below.
        int tipped = m_console.ToString().Length;
        Play("0.1 ElbowToHand", "1 ElbowHorizontal=1");
        // Once the glass is tipped, the liquid's y scale goes below zero.
        Assert.True(glass.m_fakeLiquid.localScale.y < 0);
        // Tipped, it pours on, so no reset; a spilled ball falling past the floor lowers the score.
        int[] scores = Lines(tipped).Where(l => l.StartsWith("Swallow Score: ")).Select(l => int.Parse(l.Substring(15))).ToArray();
        // Zip pairs each score with the next one, for example 3,4,2 gives (3,4) and (4,2); at
        // least one pair must not rise.
        Assert.Contains(scores.Zip(scores.Skip(1)), pair => pair.Second <= pair.First);

        // Upright again, the glass ends its pour; with every poured ball gone the scores start over.
        Play("5");
        // Counts the restarts so far; one more ball must then add exactly one more "Swallow Score:
        // 1".
        int restarts = Said("Swallow Score: 1");
        BallsAtMouth(1);
        Assert.Equal(restarts + 1, Said("Swallow Score: 1"));

        // Tipped past 90 degrees the other way, a glass spills too.
        EngineHost.LoadLevel("Main");
        Wave();
        Play("1 ElbowVertical=1", "0.1 ElbowVertical=1 FingersVertical=1", "0.1 ElbowToHand", "1 ElbowHorizontal=0.6");
        Assert.True(Find<GlassController>().m_fakeLiquid.localScale.y < 0);
    }

    [Fact]
    public void Swallow_WindsTheClockBackNeverBefore830AndJumpsItAtTheThreshold()
    {
        EngineHost.LoadLevel("Main");
        ClockController clock = Find<ClockController>();
        BallsAtMouth(1);
        // A first swallow at the start of the day leaves the clock at 8:30:00 and shakes the
        // camera; one second later the camera is at rest.
        Assert.Equal("8:30:00", Shown(clock));
        Assert.True(CameraOffset() > 0);
        Play("1");
        Assert.Equal(0f, CameraOffset());

        clock.SetTime(10, 0, 0);
        BallsAtMouth(1);
        // From 10:00:00, or 36000 s, one swallow gives 9:56:40, or 35800 s, which is 200 s
        // earlier.
        Assert.Equal("9:56:40", Shown(clock));
        // Scores 3 to 9 take 4200 s off; the tenth jumps 1610 to 1649 s on.
        BallsAtMouth(8);
        // 35800 less 4200 gives 31600, the base of the range the tenth swallow must land in.
        Assert.InRange(clock.GetTotalSeconds(), 31600 + 1610, 31600 + 1650);
    }

    [Fact]
    public void EndOfDay_FadesInTheEndScreenThenSetsTheClockTo830()
    {
        EngineHost.LoadLevel("Main");
        ClockController clock = Find<ClockController>();
        EndGameUI endGame = Find<EndGameUI>();
        BallsAtMouth(9);
        clock.SetTime(11, 59, 0);
        BallsAtMouth(1);
        // The tenth swallow, made at 11:59:00, must show exactly 12:00:00.
        Assert.Equal("12:00:00", Shown(clock));
        Play("0.5");
        Assert.True(endGame.EndGameCanvas.gameObject.activeSelf);
        // Half a second later the end canvas is shown and partly faded in while the text has not
        // started; two seconds after that the text is partly in, and two more seconds set the
        // clock to 8:30.
        Assert.InRange(endGame.EndGameCanvas.alpha, 0.3f, 0.7f);
        Assert.Equal(0f, endGame.EndGameText.alpha);
        Play("2");
        Assert.InRange(endGame.EndGameText.alpha, 0.3f, 0.7f);
        Play("2");
        Assert.Equal(8, clock.GetTimeHours());
        Assert.Equal(30, clock.GetTimeMinutes());
    }

    [Fact]
    public void Clock_RunsTheHandsTicksOnceASecondAndAnswersKeys()
    {
        EngineHost.LoadLevel("Main");
        ClockController clock = Find<ClockController>();
        // Sixty float frames of 1/60 s add up to just under a second, so each tick lands a frame late.
        Play("2.05");
        Assert.Equal("8:30:02", Shown(clock));
        Assert.Equal(2, Lines().Count(l => l.StartsWith("[sound] t")));
        // At 6 degrees per second and per minute, two seconds give -12 and thirty minutes give
        // -180; the hour hand at -240 is 8 × 30, with the half hour not counted.
        Near(Quaternion.Euler(0, 0, -12), clock.secondHand.localRotation);
        Near(Quaternion.Euler(0, 0, -180), clock.minuteHand.localRotation);
        Near(Quaternion.Euler(0, 0, -240), clock.hourhHand.localRotation);
        Play("2.05");
        string[] ticks = Lines().Where(l => l.StartsWith("[sound] t")).ToArray();
        Assert.Equal(4, ticks.Length);
        // Four ticks with four different lines: no tick clip repeats in that run.
        Assert.Equal(4, ticks.Distinct().Count());

        Play("0.02 J");
        // J prints a line of just 30.
        Assert.Equal(1, Said("30"));
        string before = Shown(clock);
        Play("0.04 A");
        Assert.InRange(Time.timeScale, 0f, 1f);
        Assert.NotEqual(before, Shown(clock));

        // Past midnight the hands go on from 0:00.
        Time.timeScale = 1;
        clock.SetTime(23, 59, 59);
        Play("2");
        // From 23:59:59, two seconds later the hour hand is back at identity.
        Near(Quaternion.identity, clock.hourhHand.localRotation);
    }

    [Fact]
    public void Trains_RunOnScheduleWithAShakeEachClipAndAgainAfterAWindBack()
    {
        EngineHost.LoadLevel("Main");
        ClockController clock = Find<ClockController>();
        Play("0.02");
        clock.SetTime(8, 30, 14);
        Play("1");
        // From 8:30:14, one second brings exactly one approach sound and a camera shake.
        Assert.Equal(1, Said("[sound] train approach"));
        Assert.True(CameraOffset() > 0);
        Find<TrainController>().MakeTrainKGo();
        Play("0.1");
        // Starting the train directly does not play the approach sound again.
        Assert.Equal(1, Said("[sound] train approach"));
        Play("1.5");
        Assert.Equal(1, Said("[sound] train passing"));
        Play("1");
        Assert.Equal(1, Said("[sound] train passed"));
        Assert.True(CameraOffset() > 0);
        Play("1.1");
        // The shake is still on after "train passed" and has ended 1.1 later.
        Assert.Equal(0f, CameraOffset());

        clock.SetTime(8, 30, 10);
        Play("6");
        // Winding back to 8:30:10 lets the approach play a second time within six seconds.
        Assert.Equal(2, Said("[sound] train approach"));

        // A swallow that jumps the clock past the event time still runs it.
        Play("4");
        clock.SetTime(8, 30, 0);
        BallsAtMouth(10);
        Assert.Equal(3, Said("[sound] train approach"));
    }

    [Fact]
    public void ArmTarget_PicksNewTargetsOnceBothJointsMatch()
    {
        EngineHost.LoadLevel("Main");
        Play("0.02");
        ArmTarget target = Find<ArmTarget>();
        Quaternion elbow = target.ElbowJoint.rotation, wrist = target.WristJoint.rotation;
        // Each joint's Euler angles go back in as stick values, made signed, negated and divided
        // by 90; an x of 315 becomes -45 and then a stick value of 0.5.
        Play(string.Format("1.5 ElbowVertical={0} ElbowHorizontal={1} WristVertical={2} WristHorizontal={3}",
            -Signed(elbow.eulerAngles.x) / 90, -Signed(elbow.eulerAngles.z) / 90, -Signed(wrist.eulerAngles.x) / 90, -Signed(wrist.eulerAngles.z) / 90));
        // Both target rotations must have changed after the joints were driven toward them.
        Assert.True(Quaternion.Angle(elbow, target.ElbowJoint.rotation) > 0);
        Assert.True(Quaternion.Angle(wrist, target.WristJoint.rotation) > 0);
    }

    static float Signed(float degrees)
    {
        // Maps 0 to 360 onto -180 to 180: 270 gives -90, while 180 stays 180.
        return degrees > 180 ? degrees - 360 : degrees;
    }

    [Fact]
    public void Scenery_ScrollsTurnsAndMovesTheLine()
    {
        EngineHost.LoadLevel("Main");
        Play("1");
        // After one second the texture offset x is 10 to two decimal places and the spout faces
        // 120 degrees about y.
        Assert.Equal(10f, Find<ScrollMe>().toScroll.GetTextureOffset("_MainTex").x, 2);
        Near(Quaternion.Euler(0, 120, 0), Part("Spout").rotation);
        LineRenderer line = Find<LineRendererRotator>().GetComponent<LineRenderer>();
        Assert.Equal(0f, line.GetPosition(1).z);
        Play("1.1");
        // The line's second point starts at z 0 and must reach 80 to 101 after another 1.1.
        Assert.InRange(line.GetPosition(1).z, 80f, 101f);
    }
}
