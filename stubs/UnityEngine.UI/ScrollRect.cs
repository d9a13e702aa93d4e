// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package): a drag on it moves its content (both axes,
// Unity's default). A phone has no mouse wheel, so a scroll event moves nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public RectTransform content;

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null && IsActive())
            {
                content.anchoredPosition += eventData.delta;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }

        public virtual void OnScroll(PointerEventData data) { }
    }
}
