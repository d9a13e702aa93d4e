// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData (Unity UI package): the data of
// one pointer event, filled in by the host (screen position, movement since the last event).
namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
}
