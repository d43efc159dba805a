// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle): nothing is drawn; labels and
// buttons record their text in StandIn.GuiLabels, and a button reports a click the driver queued for it.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; private set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }

        internal static void ResetState() { skin = new GUISkin(); color = Color.white; depth = 0; }
        internal static void Show(string text) => StandIn.GuiLabels.Add(text);
        internal static bool Press(string text) { Show(text); return StandIn.GuiClicked.Remove(text); }

        public static void Label(Rect position, string text) => Show(text);
        public static void Label(Rect position, string text, GUIStyle style) => Show(text);
        public static bool Button(Rect position, string text) => Press(text);
        public static void DrawTexture(Rect position, Texture image) { } // there is no screen to draw on
    }

    public static class GUILayout
    {
        public static void Label(string text) => GUI.Show(text);
        public static bool Button(string text) => GUI.Press(text);
    }

    public class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
        public GUIStyle button { get; } = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public enum TextAnchor { LowerRight }
}
