// Stand-in for UnityEngine.UI.ScrollRect (Unity UI package): a drag or a wheel scroll on it moves its
// content along the axes it allows.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Move(eventData.delta);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }

        // The wheel scrolls the other way from a drag on the vertical axis, as in Unity.
        public virtual void OnScroll(PointerEventData data)
        {
            Move(new Vector2(data.scrollDelta.x, -data.scrollDelta.y));
        }

        private void Move(Vector2 delta)
        {
            if (content == null || !IsActive())
            {
                return;
            }
            Vector2 pos = content.anchoredPosition;
            if (horizontal) pos.x += delta.x;
            if (vertical) pos.y += delta.y;
            content.anchoredPosition = pos;
        }
    }
}
