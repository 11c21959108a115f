// Stand-in for the iTween tweening plug-in and its iTweenPath component: moves, scales, rotations,
// fades and colour changes over time, driven by the engine stand-in's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeInOutSine, easeInQuad }

    enum Kind { Move, Scale, Rotate, Fade, Color }

    class Tween
    {
        public GameObject target;
        public Kind kind;
        public Hashtable args;
        public bool started;
        public float delay, time, elapsed;
        public bool realTime, loop;
        public EaseType ease;
        public Vector3[] path;
        public Vector3 from, to;
        public Color fromColor, toColor;
    }

    static List<Tween> tweens = new List<Tween>();

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Add(target, Kind.Move, args, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Add(target, Kind.Move, args, true); }
    public static void ScaleTo(GameObject target, Hashtable args) { Add(target, Kind.Scale, args, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Add(target, Kind.Scale, args, true); }
    public static void RotateTo(GameObject target, Hashtable args) { Add(target, Kind.Rotate, args, false); }
    public static void RotateFrom(GameObject target, Hashtable args) { Add(target, Kind.Rotate, args, true); }
    public static void FadeTo(GameObject target, Hashtable args) { Add(target, Kind.Fade, args, false); }
    public static void FadeFrom(GameObject target, Hashtable args) { Add(target, Kind.Fade, args, true); }
    public static void ColorTo(GameObject target, Hashtable args) { Add(target, Kind.Color, args, false); }

    public static void Stop(GameObject target) { tweens.RemoveAll(t => t.target == (object)target); }

    static object Arg(Hashtable args, string key)
    {
        foreach (DictionaryEntry e in args)
            if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
        return null;
    }

    static float Number(Hashtable args, string key, float otherwise)
    {
        object v = Arg(args, key);
        return v == null ? otherwise : Convert.ToSingle(v);
    }

    static void Add(GameObject target, Kind kind, Hashtable args, bool from)
    {
        if (target == null) return;
        tweens.RemoveAll(t => t.target == (object)target && t.kind == kind);
        var tween = new Tween { target = target, kind = kind, args = args };
        tween.time = Number(args, "time", 1);
        tween.delay = Number(args, "delay", 0);
        tween.realTime = Arg(args, "ignoretimescale") is bool b && b;
        tween.loop = (Arg(args, "looptype") ?? "none").ToString() == "loop";
        object ease = Arg(args, "easetype");
        // With no easetype this stub uses linear, whereas iTween's default is easeOutExpo, and it
        // knows only three of iTween's ease types.
        tween.ease = ease == null ? EaseType.linear : ease is EaseType e ? e : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString());
        if (from)
        {
            // A From call sets the given value at once and tweens back to the present one.
            Begin(tween);
            Apply(tween, 1);
            Swap(tween);
            Apply(tween, 0);
            tween.delay = 0;
        }
        tweens.Add(tween);
    }

    static void Swap(Tween t)
    {
        Vector3 v = t.from; t.from = t.to; t.to = v;
        Color c = t.fromColor; t.fromColor = t.toColor; t.toColor = c;
        if (t.path != null) System.Array.Reverse(t.path);
    }

    /// <summary>Reads the present value and works out the end value from the arguments.</summary>
    static void Begin(Tween t)
    {
        t.started = true;
        Hashtable a = t.args;
        Transform tr = t.target.transform;
        switch (t.kind)
        {
            case Kind.Move:
                t.from = tr.position;
                if (Arg(a, "path") is Vector3[] path)
                {
                    t.path = (Vector3[])path.Clone();
                    t.to = path[path.Length - 1];
                }
                else t.to = Axes(a, Arg(a, "position") is Vector3 p ? p : tr.position);
                break;
            case Kind.Scale:
                t.from = tr.localScale;
                t.to = Axes(a, tr.localScale);
                break;
            case Kind.Rotate:
                t.from = tr.rotation.eulerAngles;
                t.to = Arg(a, "rotation") is Vector3 r ? r : Axes(a, t.from);
                break;
            default:
                t.fromColor = GetColor(t.target);
                t.toColor = t.fromColor;
                if (t.kind == Kind.Fade) t.toColor.a = Number(a, "alpha", 0);
                else
                {
                    t.toColor.r = Number(a, "r", t.fromColor.r);
                    t.toColor.g = Number(a, "g", t.fromColor.g);
                    t.toColor.b = Number(a, "b", t.fromColor.b);
                }
                break;
        }
    }

    static Vector3 Axes(Hashtable a, Vector3 v)
    {
        return new Vector3(Number(a, "x", v.x), Number(a, "y", v.y), Number(a, "z", v.z));
    }

    static Color GetColor(GameObject go)
    {
        var gui = go.GetComponent<GUITexture>();
        if (gui != null) return gui.color;
        var renderer = go.GetComponent<Renderer>();
        return renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial.color : Color.white;
    }

    static void SetColor(GameObject go, Color c)
    {
        var gui = go.GetComponent<GUITexture>();
        if (gui != null) { gui.color = c; return; }
        var renderer = go.GetComponent<Renderer>();
        if (renderer != null && renderer.sharedMaterial != null) renderer.sharedMaterial.color = c;
    }

    static float Ease(EaseType ease, float p)
    {
        switch (ease)
        {
            case EaseType.easeInOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * p) - 1));
            case EaseType.easeInQuad: return p * p;
            default: return p;
        }
    }

    static void Apply(Tween t, float p)
    {
        Transform tr = t.target.transform;
        float e = Ease(t.ease, p);
        switch (t.kind)
        {
            case Kind.Move:
                tr.position = t.path == null ? Vector3.Lerp(t.from, t.to, e) : OnPath(t.path, e);
                break;
            case Kind.Scale: tr.localScale = Vector3.Lerp(t.from, t.to, e); break;
            case Kind.Rotate: tr.rotation.eulerAngles = Vector3.Lerp(t.from, t.to, e); break;
            default: SetColor(t.target, Color.Lerp(t.fromColor, t.toColor, e)); break;
        }
    }

    /// <summary>The point at a share of the path's length, straight from node to node.</summary>
    static Vector3 OnPath(Vector3[] path, float p)
    {
        float total = 0;
        for (int i = 1; i < path.Length; i++) total += Vector3.Distance(path[i - 1], path[i]);
        float left = p * total;
        for (int i = 1; i < path.Length; i++)
        {
            float length = Vector3.Distance(path[i - 1], path[i]);
            if (left <= length && length > 0) return Vector3.Lerp(path[i - 1], path[i], left / length);
            left -= length;
        }
        return path[path.Length - 1];
    }

    /// <summary>Moves every tween on by one frame; called by the engine's frame loop.</summary>
    internal static void Step(float realSeconds, float scaledSeconds)
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (!tweens.Contains(t)) continue;
            if (t.target.destroyed) { tweens.Remove(t); continue; }
            if (!t.target.active) continue;
            float dt = t.realTime ? realSeconds : scaledSeconds;
            if (t.delay > 0)
            {
                t.delay -= dt;
                if (t.delay > 0) continue;
                dt = -t.delay;
            }
            if (!t.started) Begin(t);
            t.elapsed += dt;
            bool ended = t.elapsed >= t.time;
            Apply(t, ended ? 1 : t.elapsed / t.time);
            if (!ended) continue;
            if (t.loop) { t.elapsed = 0; Apply(t, 0); }
            else tweens.Remove(t);
            object complete = Arg(t.args, "oncomplete");
            if (complete != null) t.target.SendMessage(complete.ToString(), null, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
    {
        foreach (GameObject g in Engine.objects)
        {
            if (g.destroyed || !g.active) continue;
            var path = g.GetComponent<iTweenPath>();
            if (path != null && path.pathName == requestedName) return path.nodes.ToArray();
        }
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }
}
