// Stand-in for the Unity engine (not Unity's code): immediate-mode GUI. Controls answer the current Event;
// in Repaint they record what they draw (kind, text or texture name, style, rect) for Engine.Draw.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text;

        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        internal string name;

        // A plain size from the text's length.
        public Vector2 CalcSize(GUIContent content) => new Vector2(8f * content.text.Length, 20f);
    }

    public class GUISkin : Object
    {
        public GUIStyle button, label, box, verticalSlider, verticalSliderThumb;

        public GUISkin(string name)
        {
            this.name = name;
            button = new GUIStyle { name = name + ".button" };
            label = new GUIStyle { name = name + ".label" };
            box = new GUIStyle { name = name + ".box" };
            verticalSlider = new GUIStyle { name = name + ".verticalSlider" };
            verticalSliderThumb = new GUIStyle { name = name + ".verticalSliderThumb" };
        }
    }

    public static class GUI
    {
        public static Color color = Color.white, backgroundColor = Color.white;
        public static Matrix4x4 matrix;

        internal static void Record(string kind, Rect position, string text, GUIStyle style)
        {
            if (Event.current.type == EventType.Repaint)
                Engine.drawn.Add($"{kind} \"{text}\"{(style == null ? "" : " " + style.name)} {position}");
        }

        // True on the MouseUp event whose position falls in the rect.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("button", position, text, style);
            return Event.current.type == EventType.MouseUp && position.Contains(Event.current.mousePosition);
        }

        public static void DrawTexture(Rect position, Texture image) => Record("texture", position, image?.name, null);
        public static void Label(Rect position, string text, GUIStyle style) => Record("label", position, text, style);
        public static void Box(Rect position, string text) => Record("box", position, text, null);
        public static void Box(Rect position, string text, GUIStyle style) => Record("box", position, text, style);

        // On a MouseDown or MouseDrag inside the rect: the value at that height, topValue at the top, bottomValue at the bottom.
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
        {
            Event e = Event.current;
            if ((e.type == EventType.MouseDown || e.type == EventType.MouseDrag) && position.Contains(e.mousePosition))
                value = topValue + (e.mousePosition.y - position.y) / position.height * (bottomValue - topValue);
            Record("slider", position, value.ToString("0.##"), slider);
            return value;
        }
    }

    public class GUILayoutOption
    {
        internal bool isWidth;
        internal float value;
    }

    // Labels stack downward in the current area; the options give their width and height.
    public static class GUILayout
    {
        static Rect area;
        static float top;

        public static void BeginArea(Rect screenRect) { area = screenRect; top = 0f; }
        public static void EndArea() { }
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption { isWidth = true, value = width };
        public static GUILayoutOption Height(float height) => new GUILayoutOption { value = height };

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            var rect = new Rect(area.x, area.y + top, area.width, 20f);
            foreach (GUILayoutOption o in options)
                if (o.isWidth) rect.width = o.value; else rect.height = o.value;
            GUI.Record("label", rect, text, style);
            top += rect.height;
        }
    }
}
