/*
 * Closes the settings popup when its dim background is tapped, on Android back, or after data is
 * wiped, and every route runs the same Deactivate coroutine. While active, it pulses the button
 * text on a repeating timer.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingsPopupBlocker : MonoBehaviour, IPointerClickHandler
{
    public Image Popup;
    public TextMeshProUGUI Desc;
    public RectTransform BtnTxt;
    public AudioClip PopOut;
    /// <summary>
    /// Selects the Deactivate branch; each entry point sets it just before starting the coroutine.
    /// </summary>
    private bool Wipe;
    /// <summary>
    /// Stops a second close from starting while one is running. OnDisable clears it so the next
    /// opening can be closed again.
    /// </summary>
    private bool Deactivating;
    private int BtnAnimId;

    public void OnPointerClick(PointerEventData eventData)
    {
        Wipe = false;
        StartCoroutine("Deactivate");
    }

    public void AndroidBack()
    {
        Wipe = false;
        StartCoroutine("Deactivate");
    }

    public void WipedData()
    {
        Wipe = true;
        StartCoroutine("Deactivate");
    }

    private void OnEnable()
    {
        // The first pulse comes after 1 s and then every 2.2 s. Each pulse takes 0.3 s to grow and
        // 0.3 s to shrink back, so pulses do not overlap.
        InvokeRepeating("BtnTxtPulse", 1.0f, 2.2f);
    }

    private void OnDisable()
    {
        Deactivating = false;
        CancelInvoke();
    }

    private IEnumerator Deactivate()
    {
        if (Deactivating)
            yield break;

        Deactivating = true;

        // The wipe path first slides the description down by 200, swaps in the wiped message and
        // slides it back. It holds the message for 1 s before closing, and the popup leaves upward
        // (+1400) rather than downward.
        if (Wipe)
        {
            LeanTween.moveLocalY(Desc.gameObject, -200, 0.2f).setEase(LeanTweenType.easeOutQuad);
            yield return new WaitForSeconds(0.2f);
            Desc.text = LangManager.instance.GetText("WipedDataMsj");
            LeanTween.moveLocalY(Desc.gameObject, 0, 0.2f).setEase(LeanTweenType.easeOutQuad);
            yield return new WaitForSeconds(1.0f);
            LeanTween.alpha(GetComponent<RectTransform>(), 0f, 0.2f);
            LeanTween.moveLocalY(Popup.gameObject, 1400f, 0.4f).setEase(LeanTweenType.easeInQuint);
            yield return new WaitForSeconds(0.1f);
            AudioManager.Instance.PlaySingle(PopOut);
            yield return new WaitForSeconds(0.3f);
            gameObject.SetActive(false);
            SettingsPopup.IsOut = false;
            Desc.text = LangManager.instance.GetText("WipeDataDesc");
        }
        else
        {
            LeanTween.alpha(GetComponent<RectTransform>(), 0f, 0.2f);
            LeanTween.moveLocalY(Popup.gameObject, -1400f, 0.4f).setEase(LeanTweenType.easeInQuint);
            yield return new WaitForSeconds(0.1f);
            AudioManager.Instance.PlaySingle(PopOut);
            yield return new WaitForSeconds(0.3f);
            gameObject.SetActive(false);
            SettingsPopup.IsOut = false;
            // Restoring the default text after hiding means the next opening shows the normal
            // description.
            Desc.text = LangManager.instance.GetText("WipeDataDesc");
        }
    }

    private void BtnTxtPulse()
    {
        BtnAnimId = LeanTween.scale(BtnTxt, new Vector3(1.2f, 1.2f, 1.2f), 0.3f).setEase(LeanTweenType.easeOutQuart).setOnComplete(RescaleBtnTxt).id;
    }

    private void RescaleBtnTxt()
    {
        BtnAnimId = LeanTween.scale(BtnTxt, Vector3.one, 0.3f).setEase(LeanTweenType.easeInOutQuart).id;
    }
}
