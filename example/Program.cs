/*
 * Drives the game from standard input. Main registers the scenes, points the player prefs at a
 * text file, prints the command list and loads scene 0. It then hands each line to Run until
 * Host.Quit is set, input ends or a line reads quit. Run turns a command into changes of Host's
 * input state (keys, mouse buttons, position, movement, wheel) or a direct UI call, then steps
 * whole frames through Frames. Keys, drags and mouse clicks are cleared afterwards with one more
 * frame, so the release is seen. Find and Show read the live objects through Host.Objects.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game in the hub and runs it at 60 frames a second on the commands typed on
/// standard input, one a line.
/// </summary>
public static class Program
{
    public const string Help = "commands: W | D Space | LeftShift W x30 (keys held for a frame or N) | wait S | click NAME | slide NAME V | drag BUTTON DX DY | scroll V | mouse X Y | show | quit";

    public static int Main()
    {
        Scenes.Register();
        Host.UsePrefsFile("PlayerPrefs.txt");
        Console.WriteLine(Help);
        Host.Load(0);
        string line;
        // The trim applies only to the quit check; Run gets the line as typed but drops empty
        // words.
        while (!Host.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
        return 0;
    }

    /// <summary>
    /// Runs one typed command.
    /// </summary>
    public static void Run(string command)
    {
        // Splits on spaces only and drops runs of them, so "wait  2" works, but a tab stays inside
        // a word.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds to frames at 60 a second: wait 1.5 steps 90 frames, wait 0.01 rounds
                    // to 1, and a negative time gives a count that Frames runs as zero frames.
                    Frames((int)Math.Round(Number(words[1]) * 60));
                    break;
                case "click":
                    // Calls the button's listeners directly, with no pointer involved, then lets
                    // one frame run so the game reacts.
                    Find<Button>(words[1]).onClick.Invoke();
                    Frames(1);
                    break;
                case "slide":
                    Find<Slider>(words[1]).value = Number(words[2]);
                    Frames(1);
                    break;
                case "drag":
                    // Mouse button N is held with the given movement for one frame, then released
                    // with no movement for a second frame, so a drag always spans two frames.
                    Host.Buttons[int.Parse(words[1])] = true;
                    Host.MouseDelta = new Vector3(Number(words[2]), Number(words[3]), 0);
                    Frames(1);
                    Host.Buttons[int.Parse(words[1])] = false;
                    Host.MouseDelta = Vector3.zero;
                    Frames(1);
                    break;
                case "scroll":
                    // The wheel value lasts exactly one frame and is reset without an extra frame.
                    Host.Wheel = Number(words[1]);
                    Frames(1);
                    Host.Wheel = 0;
                    break;
                case "mouse":
                    // Moves the pointer and clicks button 0 there for one frame; the position is
                    // left in place for later commands.
                    Host.MousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    Host.Buttons[0] = true;
                    Frames(1);
                    Host.Buttons[0] = false;
                    Frames(1);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    // A last word such as x30 sets how many frames the keys stay held (30 here,
                    // otherwise 1). Every word not starting with x is parsed as a KeyCode name,
                    // ignoring case, and an unknown name throws ArgumentException. Because only a
                    // lowercase x marks a count, the X key has to be typed as a capital X.
                    int count = words.Last().StartsWith("x") ? int.Parse(words.Last().Substring(1)) : 1;
                    Host.Keys.UnionWith(words.Where(w => !w.StartsWith("x")).Select(w => Enum.Parse<KeyCode>(w, true)));
                    Frames(count);
                    // Keys are cleared, then one more frame runs so the release is seen.
                    Host.Keys.Clear();
                    Frames(1);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            // Bad numbers, unknown key names, missing words and a Find with no match all end here:
            // the command and the help are printed and the loop goes on.
            Console.WriteLine("? " + command + " (" + Help + ")");
        }
    }

    /// <summary>
    /// Invariant culture, so a dot is the decimal separator whatever the machine's locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void Frames(int count)
    {
        // Stops early once Host.Quit is set, so a long wait ends when the game does.
        for (int i = 0; i < count && !Host.Quit; i++)
        {
            Host.Frame();
        }
    }

    /// <summary>
    /// The active component of type T on an object named name.
    /// </summary>
    private static T Find<T>(string name) where T : Component =>
        Host.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null) ?? throw new ArgumentException("no active " + name);

    /// <summary>
    /// Prints the scene, each active object with a game script and its position, the active
    /// buttons and the active texts.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        foreach (GameObject go in Host.Objects.Where(o => o.activeInHierarchy))
        {
            // Lists only MonoBehaviours whose type is defined outside Host's assembly.
            string[] scripts = go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly != typeof(Host).Assembly).Select(c => c.GetType().Name).ToArray();
            // Objects tagged Object, the tag Scenes gives its cube template, are listed even when
            // they have no such script.
            if (scripts.Length > 0 || go.CompareTag("Object"))
            {
                Console.WriteLine($"  {go.name} [{string.Join(", ", scripts)}] at {go.transform.position}");
            }
        }
        Console.WriteLine("  buttons: " + string.Join(" ", Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Select(o => o.name)));
        // Texts with no content are skipped, and newlines are flattened so each text prints on one
        // line.
        foreach (Text text in Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(t => t != null && t.text != ""))
        {
            Console.WriteLine($"  {text.name}: {text.text.Replace("\n", " ")}");
        }
    }
}
