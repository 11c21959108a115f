// The console host: it does the engine's part. It starts the game at a scene, runs frames and turns
// typed commands into the input that a player's taps would give.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Reads commands until standard input ends (ReadLine gives null), running each in turn; prefs
    /// are written only when input ends, because an exception that Run does not catch leaves Main
    /// before Stop.
    /// </summary>
    public static void Main(string[] args)
    {
        Host.Start(args, Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null) Host.Run(line);
        Host.Stop();
    }
}

public static class Host
{
    /// <summary>Starts the game as a new process would: every static field of the game and the
    /// stand-ins set to default and initialised again, then the first scene.</summary>
    public static void Start(string[] args, TextWriter output)
    {
        // Each assembly is reset in full before the next, so the engine's statics are default or
        // freshly initialised by the time Engine.output and Engine.scenes are set below; setting
        // them before the resets would wipe them again.
        Reset(typeof(InitScript).Assembly);
        Reset(typeof(Engine).Assembly);
        Engine.output = output;
        Engine.scenes = Scenes.Get;
        string scene = "Init", prefs = null;
        // Arguments are read in pairs, so a lone trailing word is ignored: for "--scene 01.Title
        // --prefs", only the scene is taken. An unknown flag throws, and nothing here catches it.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--scene") scene = args[i + 1];
            else if (args[i] == "--screen")
            {
                // "--screen 480x800" gives width 480 and height 800; a size without 'x' or with a
                // non-number throws at startup.
                string[] size = args[i + 1].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else throw new ArgumentException("usage: [--prefs FILE] [--screen WxH] [--scene NAME]");
        }
        // Prefs are loaded before the first scene so that its scripts read the stored values.
        PlayerPrefs.Load(prefs);
        Engine.LoadScene(scene);
    }

    /// <summary>Ends the game: PlayerPrefs are written, as the engine does when the application quits.</summary>
    public static void Stop() { PlayerPrefs.Save(); }

    /// <summary>
    /// Two passes: every writable static (not const, not readonly) of every type is cleared first,
    /// and only then are the static constructors run again. Open generic types are skipped, because
    /// their statics exist only for each closed type.
    /// </summary>
    static void Reset(Assembly assembly)
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        Type[] types = assembly.GetTypes();
        foreach (Type t in types)
        {
            if (t.ContainsGenericParameters) continue;
            // Value types get a new default instance (0, false, a zero Vector3); reference types
            // get null.
            foreach (FieldInfo f in t.GetFields(statics))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
        foreach (Type t in types)
            if (!t.ContainsGenericParameters && t.TypeInitializer != null) RunInitializer(t.TypeInitializer);
    }

    /// <summary>Runs a static constructor's code again; reflection's Invoke would only see that the
    /// type is initialised already.</summary>
    static unsafe void RunInitializer(ConstructorInfo initializer)
    {
        ((delegate*<void>)initializer.MethodHandle.GetFunctionPointer())();
    }

    /// <summary>Runs one command line, echoed first.</summary>
    public static void Run(string line)
    {
        // The echo comes before parsing, so the transcript shows every input line, blank ones
        // included.
        Engine.output.WriteLine("> " + line);
        List<string> w = Words(line);
        if (w.Count == 0) return;
        // Only parse and argument errors become a "host:" line. A missing word counts: List's
        // indexer throws ArgumentOutOfRangeException, an ArgumentException, so "tap 10" prints a
        // message and the loop goes on. Other exceptions end the program.
        try
        {
            Command(w);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Engine.output.WriteLine("host: " + e.Message);
        }
    }

    static void Command(List<string> w)
    {
        switch (w[0])
        {
            case "tap":
                // "tap NAME" taps that object's centre and "tap X Y" a point; either way it takes
                // two frames, a press, then a release at the same point.
                Vector3 point = w.Count == 2 ? Centre(w[1]) : Point(w, 1);
                Mouse(point, true, true, false);
                Mouse(point, false, false, true);
                break;
            case "press": Mouse(Point(w, 1), true, true, false); break;
            case "move": Mouse(Point(w, 1), false, true, false); break;
            // Release uses the position left by the last press, move or drag.
            case "release": Mouse(Input.mousePosition, false, false, true); break;
            case "drag":
                Vector3 from = Point(w, 1), to = Point(w, 3);
                Mouse(from, true, true, false);
                // A drag is 14 frames: a press, 12 moves at i/12 of the way, and a release. For
                // "drag 0 0 120 0", the moves reach x = 10, 20, … 120, so the last move is already
                // at the end point.
                for (int i = 1; i <= 12; i++) Mouse(Vector3.Lerp(from, to, i / 12f), false, true, false);
                Mouse(to, false, false, true);
                break;
            case "tilt": Input.acceleration = new Vector3(Number(w[1]), Number(w[2]), Number(w[3])); break;
            case "wait":
                // Seconds become frames at 60 per second: "wait 1.5" runs 90 frames, "wait 0.01"
                // rounds 0.6 up to 1, and zero or a negative value runs none.
                for (int n = (int)Math.Round(Number(w[1]) * 60); n > 0; n--) Engine.Frame();
                break;
            case "click":
                GameObject target = Newest(w[1]);
                if (target == null) { Engine.output.WriteLine("host: no active object " + w[1]); return; }
                // Click skips the input path: OnClick goes straight to the newest active object of
                // that name, whatever its position.
                target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                break;
            case "collide":
            case "trigger":
                GameObject a = Newest(w[1]), b = Newest(w[2]);
                if (a == null || b == null) { Engine.output.WriteLine("host: no active object " + (a == null ? w[1] : w[2])); return; }
                if (w[0] == "collide") Engine.Collide(a, b);
                else Engine.Trigger(a, b);
                break;
            case "scene": Engine.LoadScene(w[1]); break;
            case "show": Show(); break;
            case "prefs":
                foreach (var pair in PlayerPrefs.values) Engine.output.WriteLine(pair.Key + "=" + pair.Value);
                break;
            default: Engine.output.WriteLine("host: unknown command " + w[0]); break;
        }
    }

    /// <summary>Splits a line into words; a name with spaces goes in double quotes.</summary>
    static List<string> Words(string line)
    {
        var words = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i])) { i++; continue; }
            int end;
            // A quote opens a word only at the word's start. With no closing quote the rest of the
            // line is the word, and i passes the end, which stops the loop. `click "Main Camera"`
            // gives ["click", "Main Camera"].
            if (line[i] == '"')
            {
                end = line.IndexOf('"', i + 1);
                if (end < 0) end = line.Length;
                words.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
                continue;
            }
            end = i;
            while (end < line.Length && !char.IsWhiteSpace(line[end])) end++;
            words.Add(line.Substring(i, end - i));
            i = end;
        }
        return words;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any machine locale.
    /// </summary>
    static float Number(string word) { return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture); }

    static Vector3 Point(List<string> w, int at) { return new Vector3(Number(w[at]), Number(w[at + 1]), 0); }

    /// <summary>The newest active object of that name; "ball" also finds "ball(Clone)".</summary>
    static GameObject Newest(string name)
    {
        // Scans from the end of the list, so the object added last wins; "ball" matches
        // "ball(Clone)" but not "ball(Clone)(Clone)".
        for (int i = Engine.objects.Count - 1; i >= 0; i--)
        {
            GameObject g = Engine.objects[i];
            if (g.active && (g.name == name || g.name == name + "(Clone)")) return g;
        }
        return null;
    }

    static Vector3 Centre(string name)
    {
        GameObject g = Newest(name);
        GUITexture gui = g == null ? null : g.GetComponent<GUITexture>();
        // With no object or no GUITexture, the name goes to GUI.clicked for the controls that
        // OnGUI draws. The point returned lies outside the screen's pixel range, so the two tap
        // frames land on no GUITexture.
        if (gui == null)
        {
            // Not a GUITexture: a control that OnGUI draws with that text.
            GUI.clicked = name;
            return new Vector3(-1, -1, 0);
        }
        Rect r = gui.screenRect;
        // A screenRect of x 10, y 20, width 60, height 30 gives the centre (40, 35).
        return new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
    }

    static void Mouse(Vector3 position, bool down, bool held, bool up)
    {
        Input.mousePosition = position;
        Input.mouseDown = down;
        Input.mouseHeld = held;
        Input.mouseUp = up;
        // One frame sees the flags; down and up are cleared afterwards so each lasts exactly one
        // frame, while position and held stay until the next call.
        Engine.Frame();
        Input.mouseDown = false;
        Input.mouseUp = false;
    }

    static void Show()
    {
        TextWriter o = Engine.output;
        o.WriteLine("scene: " + Application.loadedLevelName);
        foreach (GameObject g in Engine.objects.ToArray())
        {
            if (!g.active) continue;
            var gui = g.GetComponent<GUITexture>();
            // One object can print several lines, one for each kind of component it carries; alpha
            // has two decimals.
            if (gui != null) o.WriteLine("GUITexture " + g.name + " " + gui.screenRect + " alpha " + gui.color.a.ToString("0.00"));
            var label = g.GetComponent<UILabel>();
            if (label != null) o.WriteLine("UILabel " + g.name + ": " + label.text);
            var text = g.GetComponent<GUIText>();
            if (text != null) o.WriteLine("GUIText " + g.name + ": " + text.text);
            var audio = g.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying) o.WriteLine("playing: " + g.name);
            var ad = g.GetComponent<AdScript>();
            if (ad != null) o.WriteLine("ad banner: " + (ad.shown ? "shown" : "hidden"));
        }
        // After the objects comes every entry in GUI.drawn.
        foreach (string d in GUI.drawn) o.WriteLine("drawn: " + d);
    }
}
