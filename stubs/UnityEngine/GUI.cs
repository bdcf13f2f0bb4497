// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIContent); draws nothing, not the engine.
namespace UnityEngine
{
    /// <summary>OnGUI is not called here; these calls draw nothing and report no clicks.</summary>
    public partial class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void Label(Rect position, string text) { }

        public static void Label(Rect position, string text, GUIStyle style) { }

        public static void Label(Rect position, Texture image) { }

        public static void Label(Rect position, GUIContent content) { }

        public static void Label(Rect position, GUIContent content, GUIStyle style) { }

        public static bool Button(Rect position, string text) { return false; }

        public static bool Button(Rect position, string text, GUIStyle style) { return false; }

        public static bool Button(Rect position, Texture image) { return false; }

        public static bool Button(Rect position, Texture image, GUIStyle style) { return false; }

        public static bool Button(Rect position, GUIContent content) { return false; }

        public static bool Toggle(Rect position, bool value, string text) { return value; }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }

        public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }

        public static string TextField(Rect position, string text) { return text; }

        public static string TextField(Rect position, string text, int maxLength) { return text; }

        public static void Box(Rect position, string text) { }

        public static void Box(Rect position, GUIContent content) { }

        public static void DrawTexture(Rect position, Texture image) { }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }

        public static void BeginGroup(Rect position) { }

        public static void EndGroup() { }
    }

    public enum ScaleMode
    {
        StretchToFill = 0,
        ScaleAndCrop = 1,
        ScaleToFit = 2
    }

    public sealed partial class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
    }

    public sealed partial class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            normal = other.normal;
        }

        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public Font font { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
    }

    public sealed partial class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public partial class GUIContent
    {
        public GUIContent()
        {
        }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public GUIContent(Texture image)
        {
            this.image = image;
        }

        public GUIContent(string text, Texture image)
        {
            this.text = text;
            this.image = image;
        }

        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
    }
}
