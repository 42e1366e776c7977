// The start: does the engine's part. It builds the scenes (Scenes.cs), loads the lobby and plays a
// player's commands from standard input, one a line, each followed by one frame (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Runs Start once, then passes each input line to Run until ReadLine returns null at the end
    /// of input.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    // A new world with the lobby loaded and started (its version check done).
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("PlayerConnection");
        // Wait advances in 0.1-second steps, so 0.3 seconds gives the lobby three frames of
        // start-up before the first command.
        Wait(0.3f);
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ');
        // rest is the line after the first word with its spaces kept, so a path holding a space,
        // such as Canvas/DeckUI/Used Deck, survives whole. For a one-word line it is null. For
        // example, "click Canvas/CreateRoomButton" gives rest "Canvas/CreateRoomButton".
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length + 1) : null;
        try
        {
            switch (words[0])
            {
                case "click":
                    // A missing object and an object without a Button both come out null through
                    // ?., get the same message and run no frame.
                    Button button = GameObject.Find(rest)?.GetComponent<Button>();
                    if (button == null)
                    {
                        Console.WriteLine("no active button at " + rest);
                        return;
                    }
                    Engine.Click(button);
                    break;
                case "key":
                    // An unknown key name makes Enum.Parse throw, and the catch below reports it.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "type":
                    // The path is words[1], so unlike click it cannot contain a space. The text is
                    // every later word, joined back with single spaces.
                    GameObject.Find(words[1]).GetComponent<TMP_InputField>().text = string.Join(' ', words.Skip(2));
                    break;
                case "call":
                    // The method's arguments are the words after its name; Call converts them.
                    Call(Resolve(words[1]), words[2], words.Skip(3).ToArray());
                    break;
                case "spawn":
                    // An unknown prefab name, or a path that resolves to nothing, throws here and
                    // the catch reports it.
                    Object.Instantiate(Scenes.Prefabs[words[1]], Resolve(words[2]).transform);
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    // return rather than break, because Wait has already run its frames and the
                    // frame after the switch would add one more.
                    return;
                case "show":
                    // With no path every root is listed; with one, the ?? throw turns a miss into
                    // a reported error. Show gets the path up to its last slash as a prefix, so
                    // printed paths stay full: for Canvas/DeckUI the prefix is "Canvas/".
                    foreach (GameObject obj in rest == null ? Engine.Roots.ToArray() : new[] { Resolve(rest) ?? throw new ArgumentException("nothing there") })
                    {
                        Show(obj, rest == null ? "" : rest.Substring(0, rest.LastIndexOf('/') + 1));
                    }
                    break;
                default:
                    Console.WriteLine("commands: click PATH, key KEY, type PATH TEXT, call PATH METHOD [ARGS], spawn PREFAB PATH, wait SECONDS, show [PATH]");
                    // An unknown command prints the usage and runs no frame.
                    return;
            }
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke wraps whatever the called method throws in a
            // TargetInvocationException, so the inner message is printed when there is one.
            Console.WriteLine("cannot " + line + ": " + (e.InnerException ?? e).Message);
            return;
        }
        // Only commands that leave the switch by break reach this single frame.
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // Frames run at 0, 0.1, 0.2 and so on while time is below seconds minus 0.001. So wait
        // 0.25 runs three frames and zero or less runs none; the margin keeps float drift in the
        // sum from adding a frame.
        for (float time = 0; time < seconds - 0.001f; time += 0.1f)
        {
            Engine.Frame();
        }
    }

    // An object by its path from a root, inactive ones included.
    public static GameObject Resolve(string path)
    {
        // Splits into at most two parts: the root name, and the rest, which Transform.Find walks
        // from that root. If several roots share the name, the first one under which the rest is
        // found wins.
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in Engine.Roots)
        {
            Transform found = root.name != parts[0] ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (found != null)
            {
                return found.gameObject;
            }
        }
        return null;
    }

    // A public method of a component on the object, as an animation event or another script calls it.
    static void Call(GameObject obj, string method, string[] args)
    {
        foreach (Component component in obj.GetComponents<Component>())
        {
            // Takes the first public method with that name and parameter count, on the first
            // component that has one. Overloads with the same count are not told apart by type.
            MethodInfo info = component.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (info != null)
            {
                // Each word goes through Convert.ChangeType with the invariant culture, so "2.5"
                // becomes a float and "true" a bool whatever the locale. A word that cannot
                // convert throws, and the command is reported as failed.
                object[] values = info.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                info.Invoke(component, values);
                return;
            }
        }
        Console.WriteLine("no method " + method + " on " + obj.name);
    }

    static void Show(GameObject obj, string parentPath)
    {
        // An inactive object is skipped together with all its children, so only objects whose
        // ancestors, back to the starting object, are all active get printed.
        if (!obj.activeSelf)
        {
            return;
        }
        string path = parentPath + obj.name;
        string line = path;
        if (obj.GetComponent<TMP_Text>() is TMP_Text text)
        {
            line += " text=\"" + text.text + "\"";
        }
        if (obj.GetComponent<TMP_InputField>() is TMP_InputField field)
        {
            line += " input=\"" + field.text + "\"";
        }
        // An Image's sprite comes first; a SpriteRenderer's is used only when there is no Image or
        // its sprite is null.
        Sprite sprite = obj.GetComponent<Image>()?.sprite ?? obj.GetComponent<SpriteRenderer>()?.sprite;
        if (sprite != null)
        {
            line += " sprite=" + sprite.name;
        }
        if (obj.GetComponent<UnityEngine.U2D.Animation.SpriteLibrary>()?.spriteLibraryAsset is Object library)
        {
            line += " library=" + library.name;
        }
        // Only animators with at least one entry in values are printed.
        if (obj.GetComponent<Animator>() is Animator animator && animator.values.Count > 0)
        {
            line += " animator{" + string.Join(", ", animator.values.Select(v => v.Key + "=" + v.Value)) + "}";
        }
        if (obj.GetComponent<AudioSource>()?.clip is AudioClip clip)
        {
            line += " clip=" + clip.name;
        }
        Console.WriteLine(line);
        foreach (Transform child in obj.transform)
        {
            Show(child.gameObject, path + "/");
        }
    }
}
