using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start does the engine's part: it loads MainMenu, holds each input line's axes, buttons
/// and keys for that line's seconds of frames, and prints what the screen would show after it.
/// A line reads "SECONDS WORD...": Axis=value, a button name, a key (pressed in the first frame),
/// or "click NAME". It ends at the end of the input or when the game quits.
/// </summary>
public static class Program
{
    static readonly string[] s_axes = { "ElbowHorizontal", "ElbowVertical", "WristHorizontal", "WristVertical", "FingersVertical", "RudeThrow" };
    static readonly string[] s_buttons = { "ElbowToHand", "HandToElbow", "Submit", "BackToMenu" };

    public static void Main(string[] args)
    {
        Begin();
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : System.Console.In;
        string line;
        while (!EngineHost.hasQuit && (line = input.ReadLine()) != null)
        {
            string shown = Play(line);
            if (shown != null)
                System.Console.WriteLine(shown);
        }
    }

    public static void Begin()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.levelBuilder = Scenes.Build;
        EngineHost.hasQuit = false;
        EngineHost.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Runs one input line; gives what the screen shows after it, or null for a blank or comment
    /// line.
    /// </summary>
    public static string Play(string line)
    {
        string[] words = line.Split('#')[0].Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;
        if (!float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            System.Console.WriteLine("unknown: " + line);
            return null;
        }

        Input.axes.Clear();
        Input.buttons.Clear();
        Input.keysDown.Clear();
        string click = null;
        for (int i = 1; i < words.Length; i++)
        {
            string[] axis = words[i].Split('=');
            if (axis.Length == 2 && s_axes.Contains(axis[0]) && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                Input.axes[axis[0]] = value;
            else if (s_buttons.Contains(words[i]))
                Input.buttons.Add(words[i]);
            else if (System.Enum.IsDefined(typeof(KeyCode), words[i]))
                Input.keysDown.Add(System.Enum.Parse<KeyCode>(words[i]));
            else if (words[i] == "click" && i + 1 < words.Length)
                click = words[++i];
            else
                System.Console.WriteLine("unknown: " + words[i]);
        }

        if (click != null)
        {
            GameObject clicked = GameObject.Find(click);
            Button button = clicked != null ? clicked.GetComponent<Button>() : null;
            if (button != null)
                button.onClick.Invoke();
            else
                System.Console.WriteLine("no button: " + click);
        }
        for (int frame = 0; frame < System.Math.Round(seconds * 60) && !EngineHost.hasQuit; frame++)
        {
            EngineHost.Step();
            Input.keysDown.Clear();
        }
        return Screen();
    }

    static string Screen()
    {
        ClockController clock = GameObject.FindObjectOfType<ClockController>();
        if (clock != null)
        {
            EndGameUI endGame = GameObject.FindObjectOfType<EndGameUI>();
            Vector3 hand = GameObject.Find("Hand").transform.position;
            return string.Format("[Main] {0}:{1:00}:{2:00} bartender={3} drinks={4} shake={5:0.000} end={6:0.00}/{7:0.00} hand={8:0.00},{9:0.00},{10:0.00}",
                clock.GetTimeHours(), clock.GetTimeMinutes(), clock.GetTimeSeconds(),
                GameObject.FindObjectOfType<Bartender>().CurrentState, GameObject.FindObjectOfType<DrinkSpawn>().drinksCount,
                Vector3.Distance(Camera.main.transform.localPosition, Scenes.CameraRest), endGame.EndGameCanvas.alpha, endGame.EndGameText.alpha,
                hand.x, hand.y, hand.z);
        }
        UISystem ui = GameObject.FindObjectOfType<UISystem>();
        if (ui != null)
            return "[MainMenu] credits=" + (ui.CreditsScreen.activeSelf ? "shown" : "hidden") + " selected=" + EventSystem.current.currentSelectedGameObject.name;
        return "[" + Scenes.current + "]";
    }
}
