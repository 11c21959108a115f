// Stand-in for the game engine's runtime: the frame loop, scene loading, messages, coroutines,
// time, screen, application, input, PlayerPrefs and the log. The console host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameSeconds = 1f / 60f;

        /// <summary>Every object of the scene (kept ones too), in the order they were made.</summary>
        public static List<GameObject> objects = new List<GameObject>();
        /// <summary>Where the log goes.</summary>
        public static TextWriter output = Console.Out;
        /// <summary>The host's scene builder: the builder of a scene name, or null for an unknown one.</summary>
        public static Func<string, Action> scenes;
        public static int frameCount;
        public static double realTime;
        internal static double time;
        internal static string pendingLevel;
        static double fixedTime;
        static List<Component> pendingAwake;
        static List<Coroutine> routines = new List<Coroutine>();
        static List<Action> later = new List<Action>();
        static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        public static void LoadScene(string name)
        {
            Action build = scenes == null ? null : scenes(name);
            if (build == null)
            {
                Debug.Log("error: Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject g in objects.ToArray()) if (!g.kept && !g.destroyed) Remove(g);
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
            Debug.Log("scene: " + name);
            pendingAwake = new List<Component>();
            build();
            List<Component> made = pendingAwake;
            pendingAwake = null;
            foreach (Component c in made)
                if (!c.destroyed && !c.gameObject.isPrefab && c is MonoBehaviour mb) Call(mb, "Awake", null);
        }

        /// <summary>Takes an object that the scene builder made out of the scene: a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.Hierarchy()) { objects.Remove(g); g.isPrefab = true; }
            return go;
        }

        public static void Frame()
        {
            frameCount++;
            Action[] due = later.ToArray();
            later.Clear();
            foreach (Action a in due) a();
            realTime += FrameSeconds;
            float scaled = FrameSeconds * Time.timeScale;
            time += scaled;
            Time.timeSinceLevelLoad += scaled;
            Time.deltaTime = scaled;
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started) { mb.started = true; Call(mb, "Start", null); }
            fixedTime += scaled;
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Each("FixedUpdate");
            }
            Time.deltaTime = scaled;
            Each("Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.steppedFrame == frameCount) continue;
                if (c.wait is WaitForSeconds && time < c.waitUntil - 1e-6) continue;
                if (c.wait is Coroutine other && !other.done) continue;
                Step(c);
            }
            routines.RemoveAll(c => c.done);
            iTween.Step(FrameSeconds, scaled);
            GUI.drawn.Clear();
            // OnGUI runs once per frame here; Unity calls it several times a frame, once for each
            // GUI event such as layout and repaint.
            Each("OnGUI");
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        /// <summary>Runs an action at the start of the next frame.</summary>
        public static void Later(Action action) { later.Add(action); }

        /// <summary>Sends a message to every active object that has a receiver for it.</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.active) g.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>A contact between two objects, as the physics would report it.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            Vector3 va = Velocity(a), vb = Velocity(b);
            a.SendMessage("OnCollisionEnter", new Collision { gameObject = b, relativeVelocity = va - vb }, SendMessageOptions.DontRequireReceiver);
            b.SendMessage("OnCollisionEnter", new Collision { gameObject = a, relativeVelocity = vb - va }, SendMessageOptions.DontRequireReceiver);
        }

        public static void Trigger(GameObject a, GameObject b)
        {
            a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
            b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        }

        static Vector3 Velocity(GameObject g)
        {
            Rigidbody body = g.GetComponent<Rigidbody>();
            return body == null ? Vector3.zero : body.velocity;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject g in objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (!g.destroyed && g.active && !c.destroyed && c is MonoBehaviour mb) yield return mb;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Call(mb, message, null);
        }

        internal static void Add(GameObject go) { objects.Add(go); }

        internal static void Added(Component c)
        {
            if (pendingAwake != null) pendingAwake.Add(c);
            else if (!c.gameObject.isPrefab && c is MonoBehaviour mb) Call(mb, "Awake", null);
        }

        internal static void Remove(GameObject go)
        {
            Transform parent = go.transform.parent;
            if ((object)parent != null && !parent.gameObject.destroyed) go.transform.parent = null;
            foreach (GameObject g in go.Hierarchy())
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (Component c in g.components) { c.destroyed = true; EndRoutines(c); }
                iTween.Stop(g);
            }
        }

        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<object, object>();
            var made = new List<Component>();
            List<GameObject> originals = source.Hierarchy();
            foreach (GameObject g in originals)
            {
                var n = new GameObject(g.name) { layer = g.layer, active = g.active };
                n.transform.position = g.transform.position;
                n.transform.rotation = g.transform.rotation;
                n.transform.localScale = g.transform.localScale;
                map[g] = n;
                map[g.transform] = n.transform;
            }
            foreach (GameObject g in originals)
            {
                var n = (GameObject)map[g];
                if (g != source && (object)g.transform.parent != null) n.transform.parent = (Transform)map[g.transform.parent];
                foreach (Component c in g.components)
                {
                    if (c is Transform) continue;
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = n;
                    n.components.Add(copy);
                    map[c] = copy;
                    made.Add(c);
                }
            }
            foreach (Component c in made)
            {
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(map[c], Map(f.GetValue(c), map));
            }
            foreach (Component c in made) Added((Component)map[c]);
            return (GameObject)map[source];
        }

        static object Map(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out object mapped)) return mapped;
            if (value is System.Array array)
            {
                var copy = (System.Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        /// <summary>Calls the method of that name on the behaviour, if it has one; an IEnumerator result
        /// runs as its coroutine.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo method = null;
            foreach (MethodInfo m in Methods(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    method = m;
                    break;
                }
                if (ps.Length == 0 && method == null) method = m;
            }
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                if (method.Invoke(mb, args) is IEnumerator routine) StartRoutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("error: " + mb.GetType().Name + "." + name + ": " + e.InnerException);
            }
            return true;
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) list.Add(m);
            return methods[key] = list.ToArray();
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || c.owner.gameObject.destroyed || !c.owner.gameObject.active) { c.done = true; return; }
            c.steppedFrame = frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.Log("error: " + c.owner.GetType().Name + " coroutine: " + e);
                more = false;
            }
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.waitUntil = time + w.seconds;
        }

        internal static void EndRoutines(Component owner)
        {
            foreach (Coroutine c in routines) if (c.owner == (object)owner) c.done = true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeSinceLevelLoad;
        public static float time { get { return (float)Engine.time; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size unless the host sets it; Unity reports the size of the actual
        /// screen or window.
        /// </summary>
        public static int width = 576;
        public static int height = 1024;
    }

    public static class Application
    {
        public static string loadedLevelName;
        /// <summary>
        /// Frame never reads this value, so frames are always FrameSeconds apart, where Unity tries
        /// to pace its frames to it.
        /// </summary>
        public static int targetFrameRate;
        /// <summary>
        /// Always English unless the host changes it, where Unity reports the language of the
        /// device.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>The last URL that OpenURL opened.</summary>
        public static string openedURL;

        /// <summary>
        /// True for the first second of frame time, whatever is on screen; Unity reports whether
        /// its splash screen is actually showing.
        /// </summary>
        public static bool isShowingSplashScreen { get { return Engine.realTime < 1; } }

        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        /// <summary>
        /// Only records and logs the URL; Unity hands it to the system, which opens it in the
        /// browser or a matching app.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURL = url;
            Debug.Log("open URL: " + url);
        }
    }

    public static class Input
    {
        public static bool mouseDown, mouseHeld, mouseUp;
        public static Vector3 mousePosition;
        /// <summary>
        /// Stays pointing straight down unless the host sets it, where Unity reads the device's
        /// accelerometer.
        /// </summary>
        public static Vector3 acceleration = new Vector3(0, -1, 0);
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        /// <summary>
        /// Only button 0 can be down here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    /// <summary>Keys and values, kept in a plain text file of key=value lines when the host names one.</summary>
    public static class PlayerPrefs
    {
        public static SortedDictionary<string, string> values = new SortedDictionary<string, string>();
        public static string file;

        public static void Load(string path)
        {
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out string v) ? v : defaultValue;
        }
        public static void SetString(string key, string value) { values[key] = value; }

        /// <summary>
        /// Writes only when called and only if Load named a file; Unity keeps prefs in the
        /// platform's own storage and also writes them when the application quits.
        /// </summary>
        public static void Save()
        {
            if (file == null) return;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.output.WriteLine(message); }
    }
}
