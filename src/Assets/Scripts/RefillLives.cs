/*
 * Refills one versus life on click, but only when DataControl reports scene index 2.
 * VersusMenuManager is fetched from the main camera on the first such click and then cached.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RefillLives : MonoBehaviour, IPointerClickHandler
{
    VersusMenuManager versusMenuManager;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (DataControl.Instance.GetCurSceneIndex().Equals(2))
        {
            if (versusMenuManager == null)
                versusMenuManager = Camera.main.GetComponent<VersusMenuManager>();

            Debug.Log("Refilling 1 live.");
            versusMenuManager.RefillNextLifeNow();
        }
    }
}
