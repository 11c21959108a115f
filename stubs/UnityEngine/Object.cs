// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform, coroutines). The engine itself is not on this machine; this plain
// version lets the scripts run in the console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone = Engine.Clone(source);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (original is Component c) return clone.GetComponent(c.GetType());
            return clone;
        }

        /// <summary>
        /// Takes the object out at once, so it reads as null for the rest of the frame; Unity
        /// destroys it only after the current update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) Engine.Remove(go);
            else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); Engine.EndRoutines(c); }
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            if (IsNull(obj)) return;
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            foreach (GameObject g in go.Hierarchy()) g.kept = true;
        }
    }

    public class GameObject : Object
    {
        bool _active = true;
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool kept, isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Add(this);
        }

        public bool active
        {
            get { return _active; }
            set
            {
                _active = value;
                if (!value) foreach (Component c in components) Engine.EndRoutines(c);
            }
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject g in Hierarchy()) g.active = state;
        }

        internal List<GameObject> Hierarchy()
        {
            var list = new List<GameObject> { this };
            foreach (Transform child in transform.children) list.AddRange(child.gameObject.Hierarchy());
            return list;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (c.GetType().Name == type) return c;
            return null;
        }

        public static GameObject Find(string name)
        {
            string parent = null;
            int slash = name.LastIndexOf('/');
            if (slash >= 0) { parent = name.Substring(0, slash); name = name.Substring(slash + 1); }
            foreach (GameObject g in Engine.objects)
            {
                if (g.destroyed || !g.active || g.name != name) continue;
                if (parent != null && (g.transform.parent == null || g.transform.parent.gameObject.name != parent)) continue;
                return g;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed || !active) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && Engine.Call(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: moving a parent leaves its children where they are, where Unity's
        /// position is the world position and follows the parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if ((object)_parent != null) _parent.children.Remove(this);
                _parent = value;
                if ((object)value != null) value.children.Add(this);
            }
        }

        /// <summary>Turns the object so that its up axis points along the (unit) value: a turn about
        /// x, then one about z.</summary>
        public Vector3 up
        {
            set { rotation.eulerAngles = new Vector3((float)(Math.Atan2(value.z, value.y) * 180 / Math.PI), 0, (float)(Math.Asin(-value.x) * 180 / Math.PI)); }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal object wait;
        internal double waitUntil;
        internal int steppedFrame;
    }
}
