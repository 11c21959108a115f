// Stand-in for the game engine's immediate-mode GUI (GUI, GUILayout). Nothing is drawn: each call
// records what it would draw, for the host's show command.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUILayoutOption { }

    public static class GUI
    {
        public static GUISkin skin;
        public static Matrix4x4 matrix;
        /// <summary>What OnGUI drew this frame.</summary>
        public static List<string> drawn = new List<string>();
        /// <summary>The text of a control that the host clicked, taken by the next control that shows it.</summary>
        public static string clicked;

        public static void Box(Rect position, string text) { drawn.Add("box " + position + " " + text); }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void DrawTexture(Rect position, Texture2D image) { drawn.Add("texture " + image.name + " " + position); }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void Space(float pixels) { }
        public static void Label(string text) { GUI.drawn.Add("label " + text); }
        public static bool Toggle(bool value, string text) { return Toggle(value, text, null); }

        public static bool Toggle(bool value, string text, string style)
        {
            if (GUI.clicked == text)
            {
                GUI.clicked = null;
                value = !value;
            }
            GUI.drawn.Add("toggle " + text + (value ? " on" : " off"));
            return value;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
