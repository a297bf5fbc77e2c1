// Stands in for Unity's UI graphics and layout: RectTransform, Font, TextAnchor, RectOffset, Graphic, Text, Image, GridLayoutGroup.
namespace UnityEngine
{
    public enum TextAnchor
    {
        MiddleLeft = 3
    }

    public class Font : Object
    {
    }

    public class RectOffset
    {
        public int top;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        // With the anchors at the parent's pivot, as the stand-in keeps them, this is the local position.
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string value = "";

        public Font font;
        public TextAnchor alignment;

        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public TextAnchor childAlignment;
    }
}
