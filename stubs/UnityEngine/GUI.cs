// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIContent, GUIStyle, Gizmos) used by the debug views:
// Loop.Frame calls OnGUI on the running behaviours once a frame, after LateUpdate; GUI.Window calls its function.
// Nothing is drawn: the texts of the controls drawn in the last frame are kept (GUI.Labels), and the host's
// GUI.Click(text) (the stand-in's own call) presses the first button or toolbar entry with that text in the next OnGUI.
// Every other control returns what an untouched one returns.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    public class GUIStyle
    {
        public string name;

        public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
    }

    public class GUILayoutOption
    {
    }

    public static partial class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin;
        public static string tooltip = "";

        static string s_Press;
        static List<string> s_Drawing = new List<string>();

        // The texts of the controls the last frame's OnGUI drew (labels, boxes, buttons, toolbar entries, window titles).
        public static IList<string> Labels { get; private set; } = new List<string>().AsReadOnly();

        // Stand-in's own call (the host's touch): the next OnGUI presses the first button or toolbar entry with this text.
        public static void Click(string text) { s_Press = text; }

        // One frame's OnGUI, around Loop.Frame's calls: a press not taken in it is dropped, as a touch on nothing.
        internal static void BeginFrame() { s_Drawing = new List<string>(); }
        internal static void EndFrame()
        {
            Labels = s_Drawing.AsReadOnly();
            s_Press = null;
        }

        internal static void Draw(string text) { if (!string.IsNullOrEmpty(text)) s_Drawing.Add(text); }

        internal static bool Pressed(string text)
        {
            Draw(text);
            if (s_Press == null || s_Press != text) return false;
            s_Press = null;
            return true;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Draw(text);
            func(id);
            return clientRect;
        }
        public static void DragWindow() { }
        public static void Label(Rect position, string text) { Draw(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw(text); }
    }

    public static partial class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Pressed(content.text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw(text); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Draw(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            int chosen = selected;
            for (int i = 0; i < texts.Length; i++) if (GUI.Pressed(texts[i])) chosen = i;
            return chosen;
        }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public static partial class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
