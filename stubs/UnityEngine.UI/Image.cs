// Stand-in for UnityEngine.UI.Image (Unity UI package): a sprite on a canvas. Holds its sprite, type and fill.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Vertical }

        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public float fillAmount = 1f;

        // Would make the rect the sprite's size in pixels; the placeholder sprites here have no size, so the
        // rect keeps the size its scene gave it.
        public void SetNativeSize() { }
    }
}
