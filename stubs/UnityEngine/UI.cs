// Stand-in for Unity's UI components (UnityEngine.UI) and CanvasGroup: just the members that the game's
// scripts and the example use. Nothing is laid out or drawn; each component keeps its values.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }
        ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => clicked;
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.black;
    }

    public class Image : Behaviour
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class RawImage : Behaviour
    {
        public Texture texture { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition { get; set; }
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize { get; set; }
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float value = 1f;
        public float alpha { get => value; set => this.value = Mathf.Clamp01(value); }
    }
}
