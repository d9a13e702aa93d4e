// Stand-in for UnityEngine.Canvas and CanvasGroup (Unity engine): they keep their settings; a Selectable
// reads CanvasGroup.interactable, the host's hit test interactable, blocksRaycasts and alpha.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; }
        public string sortingLayerName { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
