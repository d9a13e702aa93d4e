// Stand-in for UnityEngine.UI.Image (Unity UI package): a sprite on a canvas. Holds its sprite, type and fill.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Would make the rect the sprite's size in pixels; the placeholder sprites here have no size, so the
        // rect keeps the size its scene gave it.
        public void SetNativeSize() { }
    }
}
