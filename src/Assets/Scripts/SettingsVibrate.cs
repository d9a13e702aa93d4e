/*
 * Toggles the vibration setting stored in PlayerPrefs under "Vibrate" (1 is on, 0 is off) and
 * shows an on or off sprite from the default or the alternate theme set. The toggle only fires on
 * UnPress after a Press, and Exit cancels it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsVibrate : MonoBehaviour
{
    public Sprite OnD;
    public Sprite OffD;
    public Sprite OnC;
    public Sprite OffC;
    private bool Pressed;
    private int Vibrate;
    private int Theme;
    /// <summary>
    /// Found with GetComponentInParent, which checks this object before its parents.
    /// </summary>
    private Image MyImg;

    private void Start()
    {
        Theme = PlayerPrefs.GetInt("themeMode", 0);
        Vibrate = PlayerPrefs.GetInt("Vibrate", 1);
        MyImg = GetComponentInParent<Image>();
        // A stored value other than 0 or 1 leaves the sprite as it was set in the scene.
        if (Vibrate == 1)
        {
            if (Theme == 0)
            {
                MyImg.sprite = OnD;
            }
            else
            {
                MyImg.sprite = OnC;
            }
        }
        else if (Vibrate == 0)
        {
            if (Theme == 0)
            {
                MyImg.sprite = OffD;
            }
            else
            {
                MyImg.sprite = OffC;
            }
        }
    }

    /// <summary>
    /// Any Vibrate value other than 1 shows the off sprite here. A T of 0 selects the default set
    /// and any other value selects the C set.
    /// </summary>
    public void UpdateTheme(int T)
    {
        if (T == 0)
        {
            if (Vibrate == 1)
            {
                MyImg.sprite = OnD;
            }
            else
            {
                MyImg.sprite = OffD;
            }
        }
        else
        {
            if (Vibrate == 1)
            {
                MyImg.sprite = OnC;
            }
            else
            {
                MyImg.sprite = OffC;
            }
        }

        Theme = T;
    }

    public void Press()
    {
        Pressed = true;
    }

    public void UnPress()
    {
        if (Pressed)
        {
            AudioManager.Instance.AudioTouch();
            if (Vibrate == 1)
            {
                PlayerPrefs.SetInt("Vibrate", 0);
                Vibrate = 0;

                if (Theme == 0)
                {
                    MyImg.sprite = OffD;
                }
                else
                {
                    MyImg.sprite = OffC;
                }
            }
            else
            {
                // Vibrates the device once at the moment the setting is switched on.
                Handheld.Vibrate();
                PlayerPrefs.SetInt("Vibrate", 1);
                Vibrate = 1;

                if (Theme == 0)
                {
                    MyImg.sprite = OnD;
                }
                else
                {
                    MyImg.sprite = OnC;
                }
            }
        }
    }

    public void Exit()
    {
        Pressed = false;
    }
}
