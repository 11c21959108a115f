// Stand-in for the engine's bundled UnityScript runtime library (UnityScript.Lang): the dynamic
// Array, parseInt and the enumerator helpers that converted scripts call.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        ArrayList items = new ArrayList();

        public int length { get { return items.Count; } }
        public int Count { get { return items.Count; } }
        public object this[int index] { get { return items[index]; } set { items[index] = value; } }
        public void Push(object value) { items.Add(value); }

        public object Shift()
        {
            object first = items[0];
            items.RemoveAt(0);
            return first;
        }

        public void Clear() { items.Clear(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(float value) { return (int)value; }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

        /// <summary>Writes a changed loop value back; the values here are references or are not
        /// changed, so there is nothing to write.</summary>
        public static void Update(IEnumerator e, object newValue) { }
    }
}
