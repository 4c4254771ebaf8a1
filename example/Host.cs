/*
 * Drives the game from text. Start resets the engine and tracker, registers the scene builders,
 * loads the main menu and runs one frame. Run hands each input line to Do until the input ends or
 * the quitting event has fired. Do maps the first word to a click, key, touch, card move, wait,
 * pause, resolution change, scene dump or quit, then runs a frame. Malformed lines are reported on
 * standard error and skipped.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// The host's part, as the engine does it on the phone: it loads the first scene, plays frames and
/// turns each input line into what the player does.
/// </summary>
public static class Host
{
    private static bool quit;

    static Host()
    {
        // The handler sets quit for any Application.Quit call, whether it comes from a quit line
        // or from a game script.
        Application.quitting += () => quit = true;
    }

    public static bool Quit => quit;

    /// <summary>A fresh launch: the engine and the tracker start over and MainMenu opens.</summary>
    public static void Start()
    {
        Engine.Reset();
        VuforiaARController.Reset();
        Scenes.Register();
        // Cleared after the resets, so a launch that follows a quit runs again.
        quit = false;
        SceneManager.LoadSceneAsync(Scenes.MainMenuPath);
        Engine.Frame();
    }

    public static void Run(TextReader input)
    {
        string line;
        while (!quit && (line = input.ReadLine()) != null)
            try
            {
                Do(line);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // Only these parse and lookup failures are caught, such as an unknown key name or
                // "screen 800", where words[2] is out of range; any other exception leaves Run.
                Console.Error.WriteLine("bad input: " + line + " (" + e.Message + ")");
            }
    }

    /// <summary>Carries out one input line; each runs at least one frame.</summary>
    public static void Do(string line)
    {
        // Repeated spaces collapse, so rest rejoins the words with single spaces.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "click":
                // Only an enabled button with exactly that name counts; a found but
                // non-interactable button is ignored without a message.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == rest && b.enabled);
                if (button == null) Console.Error.WriteLine("click: no active button " + rest);
                else if (button.interactable) button.onClick.Invoke();
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                break;
            case "touch":
                GameObject target = GameObject.Find(rest);
                if (target == null) Console.Error.WriteLine("touch: no active object " + rest);
                else Input.TouchScreen(Camera.main.WorldToScreenPoint(target.transform.position));
                break;
            case "track":
                // The last three words are x, y and z, and the words between them make the name:
                // "track ImageTarget_1 0 0 5" gives ImageTarget_1 at (0, 0, 5).
                Table.Put(string.Join(" ", words.Skip(1).SkipLast(3)), new Vector3(Number(words[^3]), Number(words[^2]), Number(words[^1])));
                break;
            case "lose":
                Table.Take(rest);
                break;
            case "wait":
                Engine.Run(Number(rest));
                // Returns without the trailing frame, because Engine.Run has already run at least
                // one.
                return;
            case "pause":
            case "resume":
                VuforiaARController.Instance.SetPaused(words[0] == "pause");
                break;
            case "screen":
                Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), true);
                break;
            case "show":
                Show(Console.Out);
                break;
            case "quit":
                Application.Quit();
                // Quit runs no frame; the quitting handler has set quit, so Run reads no further
                // line.
                return;
            default:
                Console.Error.WriteLine("unknown input: " + line);
                break;
        }
        Engine.Frame();
    }

    private static float Number(string s)
    {
        // Invariant culture, so "0.5" parses the same under any locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>The active scene's name and its tree of active objects, with each Text's text and
    /// each Renderer's material name.</summary>
    public static void Show(TextWriter output)
    {
        output.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in Engine.Roots())
            Show(output, root.transform, "  ");
    }

    private static void Show(TextWriter output, Transform t, string indent)
    {
        // An inactive object hides its whole subtree from the listing.
        if (!t.gameObject.activeSelf) return;
        string line = indent + t.name;
        Text text = t.GetComponent<Text>();
        // Newlines are escaped to keep each object on one line.
        if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        Renderer renderer = t.GetComponent<Renderer>();
        if (renderer != null && renderer.enabled) line += " [" + (renderer.material ? renderer.material.name : "no material") + "]";
        output.WriteLine(line);
        foreach (Transform child in t)
            Show(output, child, indent + "  ");
    }
}
