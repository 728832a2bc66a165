// The host: it does the part of the game that the Unity engine does. It builds each scene that
// the scripts load (only the objects they look up or hold, each object with one kit of the
// engine's components, no art), runs frames of a fixed step and turns typed commands into keys,
// the mouse, touches, button clicks, animation events and collisions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Host
{
    /// <summary>
    /// Length of every frame the host runs. The wait command rounds seconds to whole frames, so
    /// "wait 0.5" runs 30 frames and "wait 0.005" runs none.
    /// </summary>
    public const float STEP = 1f / 60f;

    /// <summary>
    /// Every printed line goes here: command errors, unknown commands, Show reports, scene names
    /// and the quit notice.
    /// </summary>
    public static TextWriter output = Console.Out;
    /// <summary>
    /// Set when the game calls Application.Quit. It ends both the command loop in Main and any wait
    /// still running.
    /// </summary>
    public static bool quit;

    /// <summary>
    /// Touches queued by touch commands. They are handed to Input.touches for the first frame of
    /// the next wait only.
    /// </summary>
    private static readonly List<Touch> touches = new List<Touch>();

    /// <summary>
    /// Runs before Main. By the time Start loads the first scene, Build is therefore the loader,
    /// and a quit from the game is printed and stops the loop.
    /// </summary>
    static Host()
    {
        SceneManager.loader = Build;
        Application.quitting += () =>
        {
            quit = true;
            output.WriteLine("quit");
        };
    }

    public static void Main(string[] args)
    {
        // Commands come one per line, from the file named by the first argument or else from
        // standard input.
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Start();
        for (string line = input.ReadLine(); line != null && !quit; line = input.ReadLine())
        {
            // A failing command prints its message and the next line still runs. Examples are a
            // missing word, a bad number or an object that Find cannot find.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                output.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// Loads the first scene, the language picker.
    /// </summary>
    public static void Start()
    {
        // Clearing quit lets Start run again after the game has quit. Engine.Load builds the scene
        // through Build and wakes its scripts.
        quit = false;
        Engine.Load("SelectIdiom");
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces between words are harmless and a blank line
        // does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                for (int frames = (int)Math.Round(Number(words[1]) / STEP); frames > 0 && !quit; frames--)
                {
                    // The first frame of a wait gets the queued touches. Clearing the queue leaves
                    // the later frames of the same wait with none, since Engine.Frame resets
                    // Input.touches after each frame.
                    Input.touches = touches.ToArray();
                    touches.Clear();
                    Engine.Frame(STEP);
                }
                break;
            case "key":
                // "key A" presses A for one frame, because Engine.Frame clears keysDown. "key A
                // hold", or any other third word, also holds it. "key A up" releases the hold
                // without a new press.
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                if (words.Length > 2 && words[2] == "up")
                {
                    Input.keysHeld.Remove(key);
                    break;
                }
                Input.keysDown.Add(key);
                if (words.Length > 2)
                {
                    Input.keysHeld.Add(key);
                }
                break;
            case "mouse":
                // "mouse up" releases the button. Any other form, such as "mouse 120 40", presses
                // it at that screen position.
                Input.mouseHeld = words[1] != "up";
                if (Input.mouseHeld)
                {
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                }
                break;
            case "touch":
                // The form is "touch 0 Began 100 200": the finger id, the phase by its enum name,
                // then x and y.
                touches.Add(new Touch { fingerId = int.Parse(words[1]), phase = Enum.Parse<TouchPhase>(words[2]), position = new Vector2(Number(words[3]), Number(words[4])) });
                break;
            case "platform":
                Application.platform = Enum.Parse<RuntimePlatform>(words[1]);
                break;
            case "screen":
                Screen.width = int.Parse(words[1]);
                Screen.height = int.Parse(words[2]);
                break;
            case "click":
                Find(words[1]).SendMessage(words[2]);
                break;
            case "hit":
                // "hit a b" tells a that b collided with it. Only a gets the message.
                Find(words[1]).SendMessage("OnCollisionEnter", new Collision { gameObject = Find(words[2]) });
                break;
            case "place":
                Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "turn":
                Find(words[1]).transform.eulerAngles = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "show":
                Show(Find(words[1]));
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// An object by name, the newest active one first, or a/b for its child b.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // OrderBy is stable and puts inactive objects first. LastOrDefault therefore takes the
        // active match that comes latest in Engine.objects, or the latest inactive match if none
        // is active. Prefabs are taken out of Engine.objects, so they are never found.
        GameObject found = Engine.objects.Where(o => o.name == names[0]).OrderBy(o => o.activeInHierarchy).LastOrDefault();
        foreach (string name in names.Skip(1))
        {
            // A missing link turns the rest into null, so "a/b/c" fails as a whole when b is
            // missing.
            found = found?.transform.FindChild(name)?.gameObject;
        }
        return found ?? throw new ArgumentException("no object " + path);
    }

    private static float Number(string word)
    {
        // Invariant culture keeps the point as the decimal sign whatever the machine's locale.
        return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static void Show(GameObject shown)
    {
        Transform transform = shown.transform;
        output.WriteLine(shown.name + " active=" + shown.activeSelf + " position=" + transform.position + " angles=" + transform.eulerAngles + " scale=" + transform.localScale);
        // Only Transform itself is skipped, since its values are already on the first line.
        // Subtypes such as RectTransform still get a line.
        foreach (Component component in shown.GetComponents<Component>().Where(c => c.GetType() != typeof(Transform)))
        {
            // Lists only properties declared by Component subclasses other than Transform, which
            // leaves out those declared on Component itself. An AudioSource line, for example,
            // shows clip, loop, pitch, isPlaying and volume.
            IEnumerable<string> values = component.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType.IsSubclassOf(typeof(Component)) && p.DeclaringType != typeof(Transform))
                .Select(p => p.Name + "=" + Format(p.GetValue(component)));
            output.WriteLine("  " + component.GetType().Name + " " + string.Join(" ", values));
        }
    }

    private static string Format(object value)
    {
        // Animator's integers dictionary would otherwise print as its type name. Here it prints
        // as, for example, {catapult_state: 1}.
        if (value is IDictionary<string, int> integers)
        {
            return "{" + string.Join(", ", integers.Select(p => p.Key + ": " + p.Value)) + "}";
        }
        return value?.ToString() ?? "null";
    }
}
