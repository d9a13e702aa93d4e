/*
 * Shows one panel in two guises, privacy consent or storage permission, and hands the button
 * pressed to a single pending callback. Show keeps the callback and pops the panel in. Answer
 * clears the callback before calling it, so a second press while the panel shrinks is ignored and
 * each opening gives one answer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The panel (ConsentPanelPrefab) that asks for privacy consent or for the storage permission; the answer
// goes to the callback of whoever opened it.
public class WriteExternalRequestScript : MonoBehaviour
{
    public RectTransform Panel;
    public GameObject ConsentContent, StorageContent;
    public Button AcceptBtn, DeclineBtn;

    private Action<bool> Callback;

    void Awake()
    {
        AcceptBtn.onClick.AddListener(() => Answer(true));
        DeclineBtn.onClick.AddListener(() => Answer(false));
    }

    public void SetAsConsentPanel(Action<bool> callback)
    {
        Show(true, callback);
    }

    /// <summary>
    /// fromGame and hasPerms are not read, so this always opens the storage version of the panel.
    /// </summary>
    public void SetExternalPermissionPanel(bool fromGame, bool hasPerms, Action<bool> callback)
    {
        Show(false, callback);
    }

    void Show(bool consent, Action<bool> callback)
    {
        Callback = callback;
        ConsentContent.SetActive(consent);
        StorageContent.SetActive(!consent);
        gameObject.SetActive(true);
        AudioManager.Instance.PopupIn();
        Panel.localScale = Vector3.zero;
        LeanTween.scale(Panel, Vector3.one, .2f).setEase(LeanTweenType.easeOutBack);
    }

    void Answer(bool yes)
    {
        if (Callback == null)
            return;

        Action<bool> callback = Callback;
        Callback = null;
        AudioManager.Instance.PopupOut();
        LeanTween.scale(Panel, Vector3.zero, .2f).setEase(LeanTweenType.easeInBack).setOnComplete(() => gameObject.SetActive(false));
        callback(yes);
    }
}
