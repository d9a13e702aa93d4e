/*
 * A toggle for one option, chosen by its GameObject's name: sfx, music, vibrate or word input.
 * Start reads the stored PlayerPrefs value, where an unset key counts as 1 (on), and shows the
 * matching sprite and text colour. A press followed by a release without leaving the button flips
 * the value, stores it, applies it, and plays an on or off clip. ChangeTheme replaces the sprites
 * with the PressedC/UnpressedC pair. Each int field is used only on the object whose name matches.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class buttonSwitchControllerForSingleplayer : MonoBehaviour {
    /// <summary>
    /// Set on press and cleared on exit, so only a release that began on the button toggles it.
    /// </summary>
    bool gotoNext;
    private TextMeshProUGUI MyTxt;
    private Image MyImg;
    //SOUND/MUSIC/VIBRATE 1-> YES 0-> NO
    private Color White = Color.white;
    /// <summary>
    /// Dark grey text marks an option that is off; white marks one that is on.
    /// </summary>
    private Color Grey = new Color(0.25f,0.25f,0.25f,1.0f);
    private bool pressed;
    /// <summary>
    /// Chooses the On or Off clip after a toggle. On a wordInputText object it is never set, so it
    /// stays false and the Off clip plays.
    /// </summary>
    private bool State;
    public Sprite swapingSprite;
    public Sprite firstSprite;
    private int sfx;
    private int music;
    private int input;
    private int Vibrate;

    //PressedButtonController
    public Sprite PressedC;
    public Sprite UnpressedC;

    public AudioClip On;
    public AudioClip Off;

    public GameObject Tank;
    public GameObject Flipper1;
    public GameObject Flipper2;
    public AudioSource FireAudio;

    void Start () {
        // The image comes from this object or its nearest parent, and the text from this object.
        MyImg = GetComponentInParent<Image>();
        MyTxt = GetComponent<TextMeshProUGUI>();

        switch (gameObject.name) {
            case "sfxText":
                // Values other than 0 or 1 leave the sprite and colour as they are in the scene.
                sfx = PlayerPrefs.GetInt("sfxMode", 1);
                if (sfx == 1)
                {
                    MyImg.sprite = firstSprite;
                    MyTxt.color = White;
                }
                else if (sfx == 0)
                {
                    MyImg.sprite = swapingSprite;
                    MyTxt.color = Grey;
                    // The fire audio source is muted directly at start when sfx is off.
                    FireAudio.mute = true;
                }
                break;
            case "musicText":
                music = PlayerPrefs.GetInt("musicMode", 1);
                if (music == 1)
                {
                    MyImg.sprite = firstSprite;
                    MyTxt.color = White;
                }
                else if (music == 0)
                {
                    MyImg.sprite = swapingSprite;
                    MyTxt.color = Grey;
                }
                break;
            case "VibrateText":
                Vibrate = PlayerPrefs.GetInt("Vibrate", 1);
                if (Vibrate == 1)
                {
                    MyImg.sprite = firstSprite;
                    MyTxt.color = White;
                }
                else if (Vibrate == 0)
                {
                    MyImg.sprite = swapingSprite;
                    MyTxt.color = Grey;
                }
                break;
            // The word input option changes only its sprite and never its text colour.
            case "wordInputText":
                input = PlayerPrefs.GetInt("inputMode", 1);
                if (input == 1)
                {
                    MyImg.sprite = firstSprite;
                }
                else if (input == 0)
                {
                    MyImg.sprite = swapingSprite;
                }
                break;
        }
    }
    
    /// <summary>
    /// Has no word input case. The current sprite becomes PressedC when off and UnpressedC when on,
    /// and later toggles also use these two sprites. Nothing is written to PlayerPrefs.
    /// </summary>
    public void ChangeTheme() {
        switch (gameObject.name) {
            case "sfxText":
                if (sfx == 1)
                {
                    MyImg.sprite = UnpressedC;
                    swapingSprite = PressedC;
                    firstSprite = UnpressedC;
                }
                else if (sfx == 0)
                {
                    MyImg.sprite = PressedC;
                    swapingSprite = PressedC;
                    firstSprite = UnpressedC;
                }
                break;
            case "musicText":
                if (music == 1)
                {
                    MyImg.sprite = UnpressedC;
                    swapingSprite = PressedC;
                    firstSprite = UnpressedC;
                }
                else if (music == 0)
                {
                    MyImg.sprite = PressedC;
                    swapingSprite = PressedC;
                    firstSprite = UnpressedC;
                }
                break;
            case "VibrateText":
                if (Vibrate == 1)
                {
                    MyImg.sprite = UnpressedC;
                    swapingSprite = PressedC;
                    firstSprite = UnpressedC;
                }
                else if (Vibrate == 0)
                {
                    MyImg.sprite = PressedC;
                    swapingSprite = PressedC;
                    firstSprite = UnpressedC;
                }
                break;
        }
    }

    public void onPressedButton()
    {
        gotoNext = true;
    }

    public void onUNPressedButton()
    {
        if (gotoNext)
        {
            switch (gameObject.name) {
                case "sfxText":
                    if (sfx == 1)
                    {
                        MyImg.sprite = swapingSprite;
                        MyTxt.color = Grey;
                        PlayerPrefs.SetInt("sfxMode", 0);
                        // Besides AudioManager, the mute is passed to every active
                        // ObstacleBehavior found in the scene, the tank, both flippers and the
                        // fire source.
                        AudioManager.Instance.MuteSfx(true);

                        ObstacleBehavior[] T = FindObjectsOfType(typeof(ObstacleBehavior)) as ObstacleBehavior[];
                        foreach (ObstacleBehavior t in T) {
                            t.UpdateTrapAudioMute(true);
                        }

                        Tank.GetComponent<TankAnimation>().UpdateTankAudioMute(true);
                        Flipper1.GetComponent<FlipperBehavior>().UpdateFlipperMute(true);
                        Flipper2.GetComponent<FlipperBehavior>().UpdateFlipperMute(true);

                        FireAudio.mute = true;

                        State = false;
                        sfx = 0;
                    }
                    else if (sfx == 0)
                    {
                        MyImg.sprite = firstSprite;
                        MyTxt.color = White;
                        PlayerPrefs.SetInt("sfxMode", 1);

                        AudioManager.Instance.MuteSfx(false);

                        ObstacleBehavior[] T = FindObjectsOfType(typeof(ObstacleBehavior)) as ObstacleBehavior[];
                        foreach (ObstacleBehavior t in T) {
                            t.UpdateTrapAudioMute(false);
                        }

                        Tank.GetComponent<TankAnimation>().UpdateTankAudioMute(false);

                        Flipper1.GetComponent<FlipperBehavior>().UpdateFlipperMute(false);
                        Flipper2.GetComponent<FlipperBehavior>().UpdateFlipperMute(false);

                        FireAudio.mute = false;

                        State = true;
                        sfx = 1;
                    }            
                    break;
                case "musicText":
                    if (music == 1)
                    {
                        MyImg.sprite = swapingSprite;
                        MyTxt.color = Grey;
                        PlayerPrefs.SetInt("musicMode", 0);
                        AudioManager.Instance.MuteMusic(true);

                        State = false;
                        music = 0;
                    }
                    else if (music == 0)
                    {
                        MyImg.sprite = firstSprite;
                        MyTxt.color = White;
                        PlayerPrefs.SetInt("musicMode", 1);
                        AudioManager.Instance.MuteMusic(false);

                        State = true;
                        music = 1;
                    }
                    break;
                case "VibrateText":
                    if (Vibrate == 1)
                    {
                        MyImg.sprite = swapingSprite;
                        MyTxt.color = Grey;
                        PlayerPrefs.SetInt("Vibrate", 0);

                        State = false;
                        Vibrate = 0;
                    }
                    else if (Vibrate == 0)
                    {
                        MyImg.sprite = firstSprite;
                        MyTxt.color = White;
                        PlayerPrefs.SetInt("Vibrate", 1);

                        State = true;
                        Vibrate = 1;
                        // Vibrates once when vibration is switched on, as immediate feedback.
                        Handheld.Vibrate();
                    }
                    break;
                case "wordInputText":
                    if (input == 1)
                    {
                        MyImg.sprite = swapingSprite;
                        PlayerPrefs.SetInt("inputMode", 0);

                        input = 0;
                    }
                    else if (input == 0)
                    {
                        MyImg.sprite = firstSprite;
                        PlayerPrefs.SetInt("inputMode", 1);

                        input = 1;
                    }
                    break;
            }

            // Toca
            if (State)
            {
                AudioManager.Instance.PlaySingle(On);
            }
            else
            {
                AudioManager.Instance.PlaySingle(Off);
            }
        }
    }

    public void onExitButton()
    {
        gotoNext = false;
    }
}
