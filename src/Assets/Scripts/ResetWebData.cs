/*
 * On click, plays the touch sound, wipes the web data and notifies Blocker. The Wiping flag
 * ignores further clicks until the Wiped coroutine clears it 1.6s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ResetWebData : MonoBehaviour, IPointerClickHandler
{
    public SettingsPopupBlocker Blocker;
    private bool Wiping;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Wiping)
            return;

        AudioManager.Instance.AudioTouch();
        Wiping = true;

        StartCoroutine("Wiped");
        DataControl.Instance.WipeDataWeb();
        Blocker.WipedData();
    }

    IEnumerator Wiped()
    {
        yield return new WaitForSeconds(1.6f);
        Wiping = false;
    }
}
