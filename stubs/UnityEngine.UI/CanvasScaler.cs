// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI package): holds how a canvas weighs width against height.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }
}
