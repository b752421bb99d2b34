/*
 * The host: starts the game as the engine would (fresh statics, the main scene, frames) and turns
 * typed commands into taps, swipes, touches, tilt and waits. GameHost is also what the tests use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A host owns one HostEventSystem. Every input it sends goes through that object's Update, and
/// every wait runs whole frames of FrameTime, 0.02 s, so waiting 1 s runs 50 frames.
/// </summary>
public class GameHost
{
    /// <summary>Length of one frame of the host, in seconds of real time.</summary>
    public const float FrameTime = 0.02f;

    /// <summary>
    /// Printed for help or an empty command, and appended to the unknown-command error; help itself
    /// isn't listed in it.
    /// </summary>
    public const string Help =
        "commands: click PATH | toggle PATH on|off | slide PATH VALUE | type PATH TEXT | drag PATH DX | " +
        "touch X Y | release | tilt X | key escape | wait SECONDS | screen | quit";

    /// <summary>
    /// Starts the game afresh: engine and game statics as in a new process, saved data in dataDir
    /// (null: the stand-in's default), the main scene built and run until the tables are loaded.
    /// </summary>
    public static GameHost Start(string dataDir = null)
    {
        if (dataDir != null)
        {
            // CreateDirectory does nothing when the folder already exists. GetFullPath makes a
            // relative --data folder absolute against the current directory.
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = Path.GetFullPath(dataDir);
        }
        // Order matters: the engine is cleared, statics are restored, the stage scene builder is
        // registered, and only then is the main scene built.
        Engine.Reset();
        ResetStatics(typeof(Game).Assembly);
        // Registers StageScene.Build as what the engine calls to build the stage scene.
        Engine.SceneBuilder = StageScene.Build;
        MainScene.Build();
        // Created after the scene as an active root, and kept across scene loads by
        // DontDestroyOnLoad, so the host's taps still arrive after the stage scene loads.
        GameObject events = new GameObject("EventSystem");
        UnityEngine.Object.DontDestroyOnLoad(events);
        GameHost host = new GameHost { events = events.AddComponent<HostEventSystem>() };
        // Runs at most 500 frames, 10 s of game time. If the tables still aren't loaded, the loop
        // stops and Start carries on anyway.
        for (int i = 0; i < 500 && !TableManager.IsLoaded; i++)
        {
            Engine.Frame(FrameTime);
        }
        // the bike prefabs, one for each Prefab name of the store and bike tables, with the top speed of its row
        Dictionary<string, float> prefabs = new Dictionary<string, float>();
        // Store rows are read after bike rows, so a Prefab name in both tables gets the store
        // row's MaxSpeed. The dictionary makes one BikePrefab call per name.
        foreach (BikeRow row in TableManager.BikeTable.GetRows()) prefabs[row.Prefab] = row.MaxSpeed;
        foreach (StoreRow row in TableManager.StoreTable.GetRows()) prefabs[row.Prefab] = row.MaxSpeed;
        foreach (KeyValuePair<string, float> p in prefabs) StageScene.BikePrefab(p.Key, p.Value);
        // Five more frames let the scripts react before the first command.
        for (int i = 0; i < 5; i++) Engine.Frame(FrameTime);
        return host;
    }

    HostEventSystem events;

    /// <summary>
    /// Runs a frame in which the event system does the action during Update, after the frame's
    /// FixedUpdate, as the engine delivers taps, and one more frame so the scripts it woke start;
    /// an exception of the action is thrown here.
    /// </summary>
    void Send(Action action)
    {
        // The action runs in the first frame's Update, and the second frame lets scripts it
        // activated start. If pending is still set afterwards, Update never ran, meaning the event
        // system is destroyed or inactive.
        events.pending = action;
        events.error = null;
        Engine.Frame(FrameTime);
        Engine.Frame(FrameTime);
        Exception error = events.error;
        events.error = null;
        if (events.pending != null)
        {
            events.pending = null;
            throw new HostError("the event system is gone");
        }
        // error is read and cleared before it is thrown, so each failure is reported once.
        if (error != null) throw error;
    }

    /// <summary>
    /// Kept for the whole process: the first ResetStatics records the values, and every later Start
    /// puts them back.
    /// </summary>
    static Dictionary<FieldInfo, object> initialStatics;

    /// <summary>
    /// Gives the game's static fields the values of a fresh process. The runtime runs a static
    /// constructor only once, so the values the constructors gave (read the first time, before the
    /// game runs) are put back; read-only fields (SDK.instance, Table.ENTER) are never reassigned.
    /// </summary>
    static void ResetStatics(Assembly assembly)
    {
        if (initialStatics != null)
        {
            // A reference value is put back as the same object the field first held.
            foreach (KeyValuePair<FieldInfo, object> f in initialStatics) f.Key.SetValue(null, f.Value);
            return;
        }
        initialStatics = new Dictionary<FieldInfo, object>();
        foreach (Type type in assembly.GetTypes())
        {
            // Open generic types can't run a class constructor, and compiler-generated types such
            // as lambda closures are skipped.
            if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
            // Runs the static constructor now if it hasn't run yet, so the values read below are
            // those of a fresh process. This holds only if the first Start comes before any game
            // code runs.
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Constants (IsLiteral) and readonly fields (IsInitOnly) are not recorded, so they
                // are never written back.
                if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null);
            }
        }
    }

    /// <summary>Runs frames of FrameTime for the given seconds of real time.</summary>
    public void Wait(float seconds)
    {
        // Rounds to the nearest frame count, with a minimum of one: wait 0.3 runs 15 frames, and
        // wait 0 still runs one.
        int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < n; i++) Engine.Frame(FrameTime);
    }

    /// <summary>OnApplicationQuit, as when the player closes the game.</summary>
    public void Quit()
    {
        Engine.Quit();
    }

    /// <summary>Runs one command and returns what it printed.</summary>
    public string Do(string command)
    {
        try
        {
            return Run(command.Trim());
        }
        catch (HostError e)
        {
            // Refusals are returned as they are; other host errors get an "error:" prefix.
            return e.Message.StartsWith("refused") ? e.Message : "error: " + e.Message;
        }
        catch (Exception e)
        {
            // Handlers invoked through reflection arrive wrapped in TargetInvocationException, and
            // the inner exception is the real one. Line breaks become spaces so each result fits
            // on one line.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            return ("error: " + e.GetType().Name + ": " + e.Message).Replace('\n', ' ').Replace('\r', ' ');
        }
    }

    class HostError : Exception
    {
        public HostError(string message) : base(message) { }
    }

    string Run(string line)
    {
        // The verb ends at the first space, and rest is the remainder, trimmed.
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        string result;
        // Cases that return run their own frames through Send or Wait. Cases that break only set
        // input state and get one frame at the end.
        switch (verb)
        {
            case "click":
                return Click(rest);
            case "toggle":
                {
                    // The value comes from the last word, so the path may hold spaces. For
                    // example, "toggle UI/HomePanel/setobj/ToggleSound_Changed off" gives the
                    // value off and that path.
                    string value = LastWord(ref rest);
                    if (value != "on" && value != "off") throw new HostError("toggle PATH on|off");
                    Toggle toggle = Need<Toggle>(rest);
                    // isOn is set inside Update, so the toggle's listeners run there. Setting it
                    // to the value it already has runs none of them.
                    Send(() => toggle.isOn = value == "on");
                    return "toggled " + rest + " " + value;
                }
            case "slide":
                {
                    float value = Number(LastWord(ref rest));
                    Slider slider = Need<Slider>(rest);
                    Send(() => slider.value = value);
                    return "slid " + rest + " to " + value.ToString(CultureInfo.InvariantCulture);
                }
            case "type":
                {
                    // Here the path ends at the first space, and everything after it, spaces
                    // included, is the text, so a path containing a space can't be typed into.
                    space = rest.IndexOf(' ');
                    string path = space < 0 ? rest : rest.Substring(0, space);
                    string text = space < 0 ? "" : rest.Substring(space + 1);
                    Text field = Need<Text>(path);
                    Send(() => field.text = text);
                    return "typed \"" + text + "\" into " + path;
                }
            case "drag":
                {
                    float dx = Number(LastWord(ref rest));
                    return Drag(rest, dx);
                }
            case "touch":
                {
                    string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (xy.Length != 2) throw new HostError("touch X Y");
                    // The touch stays in place across frames until release.
                    Input.SetTouch(new Vector2(Number(xy[0]), Number(xy[1])));
                    result = "touching " + xy[0] + " " + xy[1];
                    break;
                }
            case "release":
                Input.ClearTouches();
                result = "released";
                break;
            case "tilt":
                // Only x is set; y and z become 0.
                Input.acceleration = new Vector3(Number(rest), 0, 0);
                result = "tilted " + rest;
                break;
            case "key":
                if (rest != "escape") throw new HostError("key escape");
                Input.PressKey(KeyCode.Escape);
                result = "pressed escape";
                break;
            case "wait":
                {
                    float seconds = Number(rest);
                    Wait(seconds);
                    return "waited " + rest + " s";
                }
            case "screen":
                return ScreenText();
            case "quit":
                Quit();
                return "quit";
            case "help":
            case "":
                return Help;
            default:
                throw new HostError("unknown command '" + verb + "'; " + Help);
        }
        // One frame, so the scripts see the new touch, tilt or key.
        Engine.Frame(FrameTime);
        return result;
    }

    static string LastWord(ref string rest)
    {
        // For example, "UI/HomePanel/setobj/Setvolume 0.5" gives the word 0.5 and leaves the path
        // in rest. With no space, the value is missing.
        int space = rest.LastIndexOf(' ');
        if (space < 0) throw new HostError("missing value after the path");
        string word = rest.Substring(space + 1);
        rest = rest.Substring(0, space).Trim();
        return word;
    }

    static float Number(string s)
    {
        float f;
        // Parsed with the invariant culture, so 0.5 is read with a dot whatever the machine's
        // locale.
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) throw new HostError("not a number: '" + s + "'");
        return f;
    }

    static T Need<T>(string path) where T : Component
    {
        // Active refuses an inactive object before the component is looked up.
        T c = Active(path).GetComponent<T>();
        if (c == null) throw new HostError(path + " has no " + typeof(T).Name);
        return c;
    }

    /// <summary>The object at the path, which must be active to take input.</summary>
    static GameObject Active(string path)
    {
        GameObject go = Find(path);
        // activeInHierarchy is false when any parent is inactive, so a child of a hidden panel is
        // refused even when its own flag is on.
        if (!go.activeInHierarchy) throw new HostError("refused: " + path + " is not active");
        return go;
    }

    /// <summary>
    /// The object at a path from a root, '/'-separated; a segment Name[n] is the n-th child of
    /// that name (0-based).
    /// </summary>
    public static GameObject Find(string path)
    {
        if (path.Length == 0) throw new HostError("missing path");
        Transform current = null;
        foreach (string segment in path.Split('/'))
        {
            string name = segment;
            int index = 0;
            // Only a trailing [digits] counts as an index; TypeButtonClick(3) uses parentheses, so
            // it is matched whole.
            Match m = Regex.Match(segment, @"^(.*)\[(\d+)\]$");
            if (m.Success)
            {
                name = m.Groups[1].Value;
                index = int.Parse(m.Groups[2].Value);
            }
            // The first segment is searched among the scene roots, and each later one among the
            // current object's direct children, inactive ones included.
            IEnumerable<Transform> candidates = current == null
                ? Engine.Roots().Select(g => g.transform)
                : Enumerable.Range(0, current.childCount).Select(i => current.GetChild(i));
            // Names are compared exactly, and Skip(index) picks the n-th match. Sound[1] is the
            // second object named Sound, and Sound[2] fails when there are only two.
            Transform next = candidates.Where(t => t.name == name).Skip(index).FirstOrDefault();
            if (next == null) throw new HostError("no object '" + segment + "' in " + path);
            current = next;
        }
        return current.gameObject;
    }

    static PointerEventData Pointer(Vector2 position)
    {
        // An event with no event system behind it; only its position is set.
        PointerEventData e = new PointerEventData(null);
        e.position = position;
        return e;
    }

    string Click(string path)
    {
        GameObject go = Active(path);
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        // A Button takes precedence over a Toggle and over pointer handlers on the same object.
        if (button != null)
        {
            if (!button.enabled || !button.interactable) throw new HostError("refused: the button " + path + " is disabled");
            Send(button.onClick.Invoke);
            return "clicked " + path;
        }
        if (toggle != null)
        {
            Send(() => toggle.isOn = !toggle.isOn);
            // toggle.isOn is read after Send, so the reply reports the new state.
            return "toggled " + path + (toggle.isOn ? " on" : " off");
        }
        IPointerClickHandler[] clicks = go.GetComponents<IPointerClickHandler>();
        IPointerDownHandler[] downs = go.GetComponents<IPointerDownHandler>();
        IPointerUpHandler[] ups = go.GetComponents<IPointerUpHandler>();
        if (clicks.Length + downs.Length + ups.Length == 0) throw new HostError(path + " is not clickable");
        // (960, 540) is the centre of a 1920 by 1080 screen.
        PointerEventData e = Pointer(new Vector2(960, 540));
        // Down and up go in separate Sends, so the up arrives two frames after the down.
        if (downs.Length > 0) Send(() => Array.ForEach(downs, h => h.OnPointerDown(e)));
        Send(() =>
        {
            Array.ForEach(ups, h => h.OnPointerUp(e));
            Array.ForEach(clicks, h => h.OnPointerClick(e));
        });
        return "clicked " + path;
    }

    /// <summary>A swipe: begin-drag, drag in steps of at most 40 pixels a frame, end-drag.</summary>
    string Drag(string path, float dx)
    {
        GameObject go = Active(path);
        IBeginDragHandler[] begins = go.GetComponents<IBeginDragHandler>();
        IDragHandler[] drags = go.GetComponents<IDragHandler>();
        IEndDragHandler[] ends = go.GetComponents<IEndDragHandler>();
        if (begins.Length + drags.Length + ends.Length == 0) throw new HostError(path + " cannot be dragged");
        PointerEventData e = Pointer(new Vector2(960, 540));
        Send(() => Array.ForEach(begins, h => h.OnBeginDrag(e)));
        // dx 100 gives ceil(2.5) = 3 steps of 33.33, and dx 0 still gives one step of 0. Each step
        // is its own Send, taking two frames.
        int steps = Math.Max(1, (int)Math.Ceiling(Math.Abs(dx) / 40));
        for (int i = 0; i < steps; i++)
        {
            Send(() =>
            {
                // The same event is reused, so position accumulates across steps and OnEndDrag
                // sees the final position.
                e.delta = new Vector2(dx / steps, 0);
                e.position += e.delta;
                Array.ForEach(drags, h => h.OnDrag(e));
            });
        }
        Send(() => Array.ForEach(ends, h => h.OnEndDrag(e)));
        return "dragged " + path + " by " + dx.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The active UI objects with their texts, then the stage's sprites with their positions.</summary>
    public string ScreenText()
    {
        StringBuilder sb = new StringBuilder();
        if (Time.timeScale == 0) sb.AppendLine("(paused: time scale 0)");
        List<GameObject> roots = Engine.Roots();
        // UI roots are passed to Tree, which skips them if inactive.
        foreach (GameObject root in roots.Where(r => r.name == "UI"))
        {
            Tree(root.transform, 0, sb);
        }
        // Other roots are listed only when active, and GetComponentsInChildren without true finds
        // only active sprites. A sprite with alpha 0 is marked hidden.
        foreach (GameObject root in roots.Where(r => r.name != "UI" && r.activeInHierarchy))
        {
            foreach (SpriteRenderer sr in root.GetComponentsInChildren<SpriteRenderer>())
            {
                Vector3 p = sr.transform.position;
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.00}, {2:0.00}){3}",
                    PathOf(sr.transform), p.x, p.y, sr.color.a == 0 ? " hidden" : ""));
            }
        }
        return sb.ToString().TrimEnd();
    }

    static void Tree(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        // Two spaces of indent per level of depth.
        sb.Append(' ', depth * 2).Append(t.name);
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(": \"").Append(text.text.Replace("\n", " ")).Append('"');
        Graphic graphic = t.GetComponent<Graphic>();
        if (graphic != null && !graphic.enabled) sb.Append(" [hidden]");
        Button button = t.GetComponent<Button>();
        if (button != null && (!button.enabled || !button.interactable)) sb.Append(" [disabled]");
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null) sb.Append(toggle.isOn ? " [on]" : " [off]");
        Slider slider = t.GetComponent<Slider>();
        // The format 0.## prints 1 as 1 and 0.5 as 0.5.
        if (slider != null) sb.Append(" [").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1, sb);
    }

    static string PathOf(Transform t)
    {
        // Builds the same slash path that Find reads, but without [n], so same-named siblings
        // print alike.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}

/// <summary>The scene's event system: does the host's queued tap or swipe during Update.</summary>
public class HostEventSystem : EventSystem
{
    internal Action pending;
    internal Exception error;

    void Update()
    {
        // pending is cleared before the action runs, so an action that throws isn't retried next
        // frame; its exception is kept for Send to rethrow.
        Action action = pending;
        pending = null;
        if (action == null) return;
        try
        {
            action();
        }
        catch (Exception e)
        {
            error = e;
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        string data = null;
        for (int i = 0; i < args.Length; i++)
        {
            // --data DIR sets the saved-data folder; a trailing --data with no value after it is
            // ignored.
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
        }
        GameHost host = GameHost.Start(data);
        Console.WriteLine("home screen up. " + GameHost.Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine(host.Do(line));
            // Do has already run Engine.Quit for quit, so the loop returns without reaching the
            // Quit below, which runs only when input ends.
            if (line == "quit") return;
        }
        host.Quit();
    }
}
