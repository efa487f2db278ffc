// Stand-in for the Unity engine (not Unity's code): the immediate-mode GUI, recorded each frame as
// text lines, and the uGUI canvas parts, which only hold their values. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public static Texture2D blackTexture => new Texture2D { name = "black" };
    }
    public class Font : Object { }
    public class Sprite : Object { }
    public enum TextAnchor { MiddleLeft }
    public class GUIStyleState { public Texture2D background; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
        public TextAnchor alignment;
    }
    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle();
        public Font font;
    }

    /// <summary>
    /// Each control is recorded as a line with its rect on the screen and GUI.color. Button returns
    /// true when the host's tap of this frame falls in it and in the scroll view around it;
    /// TextField returns what the host typed.
    /// </summary>
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        internal static readonly List<string> lines = new List<string>();
        internal static readonly Stack<(Rect clip, Vector2 origin)> views = new Stack<(Rect, Vector2)>();
        internal static Vector2? tap;
        internal static string typed;

        static Rect Record(string kind, Rect r, string text)
        {
            if (views.Count > 0) r = new Rect(r.x + views.Peek().origin.x, r.y + views.Peek().origin.y, r.width, r.height);
            lines.Add(kind + " \"" + text + "\" " + r + " " + color);
            return r;
        }

        public static void Label(Rect position, string text) => Record("Label", position, text);
        public static void DrawTexture(Rect position, Texture image) => Record("Texture", position, image?.name);

        public static string TextField(Rect position, string text)
        {
            text = typed ?? text;
            typed = null;
            Record("TextField", position, text);
            return text;
        }

        public static bool Button(Rect position, string text)
        {
            Rect r = Record("Button", position, text);
            bool hit = tap is Vector2 t && r.Contains(t) && (views.Count == 0 || views.Peek().clip.Contains(t));
            if (hit) tap = null;
            return hit;
        }

        /// <summary>As in the engine, the scroll position is held between 0 and the contents' size less the view's.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            scrollPosition = new Vector2(Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(viewRect.width - position.width, 0)),
                Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(viewRect.height - position.height, 0)));
            Record("ScrollView", position, "");
            views.Push((position, new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y)));
            return scrollPosition;
        }

        public static void EndScrollView() => views.Pop();
    }

    public class Canvas : Behaviour { }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>The canvas it is drawn on, set by the host.</summary>
        public Canvas canvas { get; set; }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour { }

    public class Slider : Behaviour
    {
        public float value;
    }
}
