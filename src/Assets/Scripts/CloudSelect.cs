using System;
using TMPro;
using UnityEngine;

// The cloud-save conflict canvas (Resources/CloudCanvas): the two saves side by side (date, tier, Baikoins),
// the player picks one: button 1 the first save (this device's), button 2 the second (the cloud's).
public class CloudSelect : MonoBehaviour
{
    public static bool CloudCanvasOut;

    public RectTransform Popup;
    public TextMeshProUGUI DeviceDate, CloudDate, DeviceTier, CloudTier, DeviceCoins, CloudCoins;

    private Action<int> SelectCallback;
    private bool CanSelect;

    public void SetCloudSelectPanel(DateTime deviceTime, DateTime cloudTime, int deviceTier, int cloudTier, int deviceCoins, int cloudCoins, Action<int> callback)
    {
        CloudCanvasOut = true;
        SelectCallback = callback;
        DeviceDate.text = DateText(deviceTime);
        CloudDate.text = DateText(cloudTime);
        DeviceTier.text = deviceTier.ToString();
        CloudTier.text = cloudTier.ToString();
        DeviceCoins.text = deviceCoins.ToString();
        CloudCoins.text = cloudCoins.ToString();
        AudioManager.Instance.PopupIn();
        LeanTween.moveLocalY(Popup.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(() => CanSelect = true);
    }

    public void BtnSelected(int btn)
    {
        if (!CanSelect) return;
        CanSelect = false;

        AudioManager.Instance.PopupOut();
        SelectCallback(btn);
        LeanTween.moveLocalY(Popup.gameObject, -2000, 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(PanelOut);
    }

    void PanelOut()
    {
        CloudCanvasOut = false;
        Destroy(gameObject);
    }

    // The device's date is unknown when the game passes none.
    string DateText(DateTime d)
    {
        return d == default(DateTime) ? "-" : d.ToLocalTime().ToString("yyyy-MM-dd HH:mm");
    }
}
