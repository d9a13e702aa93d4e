/*
 * Drives an on/off toggle for sound effects or music, chosen by the GameObject's name (sfxText or
 * musicText). Start picks the On/Off sprite pair from the saved theme and shows the saved state. A
 * press counts only when pointer down is followed by pointer up without an exit in between. It
 * then flips the state, saves it to PlayerPrefs and mutes or unmutes through AudioManager.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class buttonSwitchController : MonoBehaviour
{
    public Sprite swapingSprite, firstSprite, ButtonC, PressedButtonC;
    Sprite On, Off;
    /// <summary>
    /// gotoNext is set on pointer down and cleared on exit, so a release counts only if the pointer
    /// stayed on the button.
    /// </summary>
    bool gotoNext, pressed;

    int pressedSize, unpressedSize;

    /// <summary>
    /// Cached state, 1 for on and 0 for off; only the field matching this object's name is used.
    /// </summary>
    int sfx, music, input, theme;

    public GameObject inputTitle, inputText;
    TextMeshProUGUI MyTxt;
    Image MyImg;

    void Start()
    {
        MyTxt = GetComponent<TextMeshProUGUI>();
        MyImg = GetComponentInParent<Image>();

        // The off state shows the label at 26 and the on state at 28.
        pressedSize = 26;
        unpressedSize = 28;

        theme = PlayerPrefs.GetInt("themeMode", 0);

        if (theme == 1)
        {
            MyImg.sprite = ButtonC;
            On = ButtonC;
            Off = PressedButtonC;
        }
        else
        {
            On = firstSprite;
            Off = swapingSprite;
        }

        // Any other object name leaves size and sprite as they are, with sfx and music at 0; a
        // stored value other than 0 or 1 also changes nothing, and later presses then do nothing
        // either.
        switch (gameObject.name)
        {
            case ("sfxText"):
                //DATA LOAD
                sfx = PlayerPrefs.GetInt("sfxMode", 1);
                if (sfx == 1)
                {
                    MyTxt.fontSize = unpressedSize;
                    MyImg.sprite = On;
                }
                else if (sfx == 0)
                {
                    MyTxt.fontSize = pressedSize;
                    MyImg.sprite = Off;
                }
                break;
            case ("musicText"):
                music = PlayerPrefs.GetInt("musicMode", 1);
                if (music == 1)
                {
                    MyTxt.fontSize = unpressedSize;
                    MyImg.sprite = On;
                }
                else if (music == 0)
                {
                    MyTxt.fontSize = pressedSize;
                    MyImg.sprite = Off;
                }
                break;
        }
    }

    /// <summary>
    /// Re-skins the button for a theme: T 0 picks the default pair and any other value the Clear
    /// pair, then shows the sprite for the cached state, where any value other than 1 shows Off.
    /// </summary>
    public void UpdateSprite(int T)
    {
        if (T == 0)
        {
            On = firstSprite;
            Off = swapingSprite;
        }
        else
        {
            On = ButtonC;
            Off = PressedButtonC;
        }
        if (gameObject.name.Equals("sfxText"))
        {
            if (sfx == 1)
                MyImg.sprite = On;
            else
                MyImg.sprite = Off;
        }
        if (gameObject.name.Equals("musicText"))
        {
            if (music == 1)
                MyImg.sprite = On;
            else
                MyImg.sprite = Off;
        }
    }

    public void onPressedButton()
    {
        gotoNext = true;
    }

    public void onUNPressedButton()
    {
        if (gotoNext == true)
        {
            AudioManager.Instance.AudioTouch();
            switch (gameObject.name)
            {
                case ("sfxText"):
                    // Each branch keeps label size, sprite, saved preference, mute state and
                    // cached field in step; for example, sfx 1 becomes 0 with size 26, the Off
                    // sprite, sfxMode 0 and MuteSfx(true).
                    if (sfx == 1)
                    {
                        MyTxt.fontSize = pressedSize;
                        MyImg.sprite = Off;
                        PlayerPrefs.SetInt("sfxMode", 0);
                        AudioManager.Instance.MuteSfx(true);
                        sfx = 0;
                    }
                    else if (sfx == 0)
                    {
                        MyTxt.fontSize = unpressedSize;
                        MyImg.sprite = On;
                        PlayerPrefs.SetInt("sfxMode", 1);
                        AudioManager.Instance.MuteSfx(false);
                        sfx = 1;
                    }
                    break;
                case ("musicText"):
                    if (music == 1)
                    {
                        MyTxt.fontSize = pressedSize;
                        MyImg.sprite = Off;
                        PlayerPrefs.SetInt("musicMode", 0);
                        AudioManager.Instance.MuteMusic(true);
                        music = 0;
                    }
                    else if (music == 0)
                    {
                        MyTxt.fontSize = unpressedSize;
                        MyImg.sprite = On;
                        PlayerPrefs.SetInt("musicMode", 1);
                        AudioManager.Instance.MuteMusic(false);
                        music = 1;
                    }
                    break;
            }
        }
    }

    public void onExitButton()
    {
        gotoNext = false;
    }

}
