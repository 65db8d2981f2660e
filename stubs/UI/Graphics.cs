// Stand-in for Unity's UI graphics (UnityEngine.UI): Graphic, Text, Image, RawImage hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        // UI objects always have a RectTransform in Unity (RequireComponent): added here when missing.
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class RawImage : Graphic { public Texture texture; }
}
