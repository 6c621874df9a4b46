// Stand-in for Unity's Input and immediate-mode GUI (UnityEngine). Input is what the host set for
// the frame; IMGUI controls are hit-tested against the touch or the mouse and recorded in
// Player.Drawn. A press inside a button makes it the hot control until the release; a Button is
// true in the frame the press is released inside it, a RepeatButton while the press is held on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        internal static Touch[] s_touches = new Touch[0];
        internal static Vector3 s_mouse;
        internal static bool s_down, s_held, s_up;
        internal static KeyCode s_key;

        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static Vector3 mousePosition { get { return s_mouse; } }
        /// <summary>
        /// Always zero in this stub, unlike Unity, where it gives the scroll wheel's movement in
        /// the frame.
        /// </summary>
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        /// <summary>
        /// Only button 0 is ever seen here, in this method and the two below, while Unity also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
        public static bool GetMouseButton(int button) { return button == 0 && (s_down || s_held); }
        /// <summary>
        /// Only the one key the host set for the frame counts as held, while Unity reports each key
        /// that is down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return key != KeyCode.None && s_key == key; }
    }

    /// <summary>One control OnGUI drew: its kind, text, style, screen rect (top-left origin) and state.</summary>
    public class GuiEntry
    {
        public string Kind, Text, Style;
        public Rect Rect;
        public bool Enabled;
        public override string ToString()
        {
            return string.Format("{0} \"{1}\" [{2}]{3} tap {4:F0} {5:F0}", Kind, Text, Style, Enabled ? "" : " disabled",
                Rect.center.x, Screen.height - Rect.center.y);
        }
    }

    public enum TextAnchor { UpperLeft, MiddleCenter }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(string name) { this.name = name; }
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
    }

    /// <summary>A skin hands back a blank style of each name it is asked for.</summary>
    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>();
        public GUIStyle box = new GUIStyle("box");

        public GUIStyle FindStyle(string styleName)
        {
            GUIStyle s;
            // A name the skin lacks gets a new blank style here, unlike Unity's FindStyle, which
            // returns null for it.
            if (!m_styles.TryGetValue(styleName, out s)) m_styles[styleName] = s = new GUIStyle(styleName);
            return s;
        }
    }

    public static class GUIUtility
    {
        public static int hotControl;
    }

    public static class GUI
    {
        static readonly GUISkin s_default = new GUISkin();
        static GUISkin s_skin;
        static readonly Stack<Rect> s_clips = new Stack<Rect>();
        static readonly Stack<Vector2> s_offsets = new Stack<Vector2>();
        static Vector2 s_pointer;
        static bool s_began, s_held, s_released, s_used;
        internal static float s_layoutY, s_layoutWidth;

        public static bool enabled = true;
        public static GUISkin skin { get { return s_skin ?? s_default; } set { s_skin = value; } }

        // The press of the frame, from the first touch or the mouse, in GUI space (top-left origin).
        internal static void BeginFrame()
        {
            s_began = s_held = s_released = s_used = false;
            if (Input.s_touches.Length > 0)
            {
                Touch t = Input.s_touches[0];
                s_pointer = t.position;
                s_began = t.phase == TouchPhase.Began;
                s_held = t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary;
                s_released = t.phase == TouchPhase.Ended;
            }
            else
            {
                s_pointer = Input.s_mouse;
                s_began = Input.s_down; s_held = Input.s_held; s_released = Input.s_up;
            }
            s_pointer = new Vector2(s_pointer.x, UnityEngine.Screen.height - s_pointer.y);
        }

        internal static void BeginCall()
        {
            s_skin = null;
            enabled = true;
            s_clips.Clear(); s_offsets.Clear();
            s_layoutY = 0;
            s_layoutWidth = UnityEngine.Screen.width;
            s_clips.Push(new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height));
            s_offsets.Push(Vector2.zero);
        }

        internal static void EndFrame()
        {
            if (s_released) GUIUtility.hotControl = 0;
        }

        static Rect ToScreen(Rect r) { Vector2 o = s_offsets.Peek(); return new Rect(r.x + o.x, r.y + o.y, r.width, r.height); }

        static Rect Clip(Rect r)
        {
            Rect c = s_clips.Peek();
            float x = Math.Max(r.x, c.x), y = Math.Max(r.y, c.y);
            return new Rect(x, y, Math.Min(r.xMax, c.xMax) - x, Math.Min(r.yMax, c.yMax) - y);
        }

        static Rect Record(string kind, Rect r, string text, GUIStyle style)
        {
            Rect v = Clip(ToScreen(r));
            if (v.width > 0 && v.height > 0)
                Player.Drawn.Add(new GuiEntry { Kind = kind, Text = text, Style = style == null ? "" : style.name, Rect = v, Enabled = enabled });
            return v;
        }

        static bool Control(string kind, Rect r, string text, GUIStyle style, bool repeat)
        {
            Rect v = Record(kind, r, text, style);
            if (!enabled || v.width <= 0 || v.height <= 0) return false;
            int id = (kind + v).GetHashCode() | 1;
            bool inside = v.Contains(s_pointer);
            if (s_began && !s_used && inside) { GUIUtility.hotControl = id; s_used = true; }
            if (GUIUtility.hotControl != id) return false;
            return inside && (repeat ? s_began || s_held : s_released);
        }

        public static bool Button(Rect position, string text) { return Button(position, text, skin.FindStyle("button")); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Control("Button", position, text, style, false); }
        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Control("RepeatButton", position, text, style, true); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style); }
        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
            Record("Box", position, content.image != null ? "texture " + content.image.width + "x" + content.image.height : content.text, style);
        }
        public static void DrawTexture(Rect position, Texture image)
        {
            Record("Texture", position, image == null ? "none" : image.width + "x" + image.height, null);
        }

        public static void BeginGroup(Rect position)
        {
            Rect r = ToScreen(position);
            s_clips.Push(Clip(r));
            s_offsets.Push(new Vector2(r.x, r.y));
        }
        public static void EndGroup() { s_clips.Pop(); s_offsets.Pop(); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            BeginGroup(position);
            Vector2 o = s_offsets.Pop();
            s_offsets.Push(o - scrollPosition);
            // Hands back the scroll position unchanged and draws no scrollbars, while Unity's
            // returns the position moved by the user's scrollbar drag or wheel.
            return scrollPosition;
        }
        public static void EndScrollView() { EndGroup(); }
    }

    /// <summary>Rows stacked from the top of the area, one 80-pixel row a control.</summary>
    public static class GUILayout
    {
        /// <summary>
        /// Every control gets this fixed height, while Unity's layout sizes each row from its style
        /// and content.
        /// </summary>
        const float Row = 80;

        public static void BeginArea(Rect screenRect) { GUI.BeginGroup(screenRect); GUI.s_layoutWidth = screenRect.width; GUI.s_layoutY = 0; }
        public static void EndArea() { GUI.EndGroup(); }
        public static void Label(string text) { GUI.Label(Next(), text, GUI.skin.FindStyle("label")); }
        public static bool Button(string text) { return GUI.Button(Next(), text, GUI.skin.FindStyle("button")); }

        static Rect Next()
        {
            var r = new Rect(0, GUI.s_layoutY, GUI.s_layoutWidth, Row);
            GUI.s_layoutY += Row;
            return r;
        }
    }
}
