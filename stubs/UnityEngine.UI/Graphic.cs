// Stand-in for UnityEngine.UI.Graphic (Unity UI package): the base of everything drawn on a canvas.
// It holds its colour and raycast flag; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        // Whether a finger on this graphic reaches it: the host's hit test reads it.
        public bool raycastTarget = true;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The mesh would be rebuilt before the next draw; there is no draw.
        public virtual void SetVerticesDirty() { }
    }
}
