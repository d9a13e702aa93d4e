/*
 * Drives the settings button: GetTheme picks the pressed and released sprites it shows, and Press
 * shows the pressed sprite and plays the touch sound. Release then opens the settings popup by
 * activating the blocker, setting SettingsPopup.IsOut, fading the blocker in and sliding the popup
 * into place.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanelCall : MonoBehaviour
{
    public RectTransform PopupBlock;
    public Image Popup;
    public Sprite Pressed;
    public Sprite Unpressed;
    public Sprite PressedC;
    public Sprite UnpressedC;
    public AudioClip PopIn;
    private Sprite P;
    private Sprite R;

    private bool IsPress;

    /// <summary>
    /// A T of 0 selects the Pressed/Unpressed pair and any other value selects the C pair. This
    /// must run before Press or Release, because both read P and R.
    /// </summary>
    public void GetTheme(int T)
    {
        if (T == 0)
        {
            P = Pressed;
            R = Unpressed;
        }
        else
        {
            P = PressedC;
            R = UnpressedC;
        }

        GetComponent<Image>().sprite = R;
    }

    public void Press()
    {
        IsPress = true;
        GetComponent<Image>().sprite = P;
        AudioManager.Instance.AudioTouch();
    }

    public void Release()
    {
        if (IsPress)
        {
            IsPress = false;
            GetComponent<Image>().sprite = R;
            PopupBlock.gameObject.SetActive(true);
            SettingsPopup.IsOut = true;
            AudioManager.Instance.PlaySingle(PopIn);
            LeanTween.alpha(PopupBlock, 0.4f, 0.2f);
            LeanTween.moveLocalY(Popup.gameObject, 0f, 0.4f).setEase(LeanTweenType.easeOutQuint);
        }
    }

    public void Exit()
    {
        if (IsPress)
        {
            IsPress = false;
            GetComponent<Image>().sprite = R;
        }
    }
}
