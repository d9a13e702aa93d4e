using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Facebook connect/unlink button. The login fires on pointer-up only if the press did not leave
/// the button, and taps are ignored for 0.5 s after each attempt. The label and color show the
/// state reported by FacebookManager's callback.
/// </summary>
public class FbLoginBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    private bool press, CanPress;
    private Color32 ColorOn = new Color32(88, 108, 137, 255);

    public TextMeshProUGUI MyTxt;
    private Image MyImg;

    private void Start()
    {
        MyImg = GetComponent<Image>();
        if (FacebookManager.instance.IsLogged())
        {
            MyTxt.text = LangManager.instance.GetText("SettingsUnlinkBtn");
            MyImg.color = ColorOn;
        }
        else
        {
            MyTxt.text = LangManager.instance.GetText("SettingsConnectBtn");
        }
        CanPress = true;
    }

    public void Login()
    {
        // CanPress returns after 0.5 s via PressDelay, independent of when the login callback
        // arrives.
        if (!CanPress)
            return;
        else
            CanPress = false;

        MyTxt.text = LangManager.instance.GetText("SettingsWaitingBtn");
        Invoke("PressDelay", 0.5f);

        FacebookManager.instance.FacebookLogin(LoginCallback);
    }

    private void LoginCallback(bool b)
    {
        MyTxt.text = b ? LangManager.instance.GetText("SettingsUnlinkBtn") : LangManager.instance.GetText("SettingsConnectBtn");
        MyImg.color = b ? ColorOn : Color.gray;
    }

    private void PressDelay()
    {
        CanPress = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        AudioManager.Instance.AudioTouch();
        press = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        press = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Exiting the button clears press, so releasing after dragging off does nothing.
        if (press)
            Login();

        press = false;
    }
}
