using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class OptimizeMem : MonoBehaviour, IPointerClickHandler
{
    TextMeshProUGUI mytxt;
    // Start is called before the first frame update
    void Start()
    {
        // Caches the TextMeshProUGUI on this same GameObject; it is null if none is attached.
        mytxt = GetComponent<TextMeshProUGUI>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

}
