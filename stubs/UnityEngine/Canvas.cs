// Stand-in for UnityEngine.Canvas and CanvasGroup (Unity engine): they keep their settings;
// the UI stand-ins (UnityEngine.UI) read CanvasGroup alpha/interactable/blocksRaycasts.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
