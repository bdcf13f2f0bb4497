// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle); draws nothing, not the engine.
namespace UnityEngine
{
    /// <summary>OnGUI is not called here; these calls draw nothing and report no clicks.</summary>
    public partial class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();

        public static void Label(Rect position, string text) { }

        public static bool Button(Rect position, string text) { return false; }

        public static bool Toggle(Rect position, bool value, string text) { return value; }
    }

    public sealed partial class GUISkin : ScriptableObject
    {
        public GUIStyle button { get; set; } = new GUIStyle();
    }

    public sealed partial class GUIStyle
    {
        public GUIStyle()
        {
        }

        public int fontSize { get; set; }
    }
}
