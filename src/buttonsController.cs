/*
 * A settings menu button that shows a smaller font and the pressed sprite while held. A full press
 * and release plays a sound and, chosen by the object's name, asks settingsAnimationHandler to
 * open the theme (1), tiles (2) or audio (3) section. R and P hold the released and pressed
 * sprites, taken from either the default pair or the C pair depending on the theme.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class buttonsController : MonoBehaviour {

    bool gotoNext;
    private TextMeshProUGUI MyTxt;
    private Image BtnImg;
    private GameObject MainCam;
    /// <summary>
    /// The font is 50 while held and 52 otherwise.
    /// </summary>
    int pressedSize = 50;
    int unpressedSize = 52;
    public Sprite swapingSprite;
    public Sprite firstSprite;
    public Sprite ButtonC;
    public Sprite PressedButtonC;
    private Sprite P;
    private Sprite R;
    public AudioClip MenuBtnPress;

    //This only needs for THEME button
    private int theme;

    public void Start()
    {
        MainCam = Camera.main.gameObject;
        MyTxt = GetComponent<TextMeshProUGUI>();
        BtnImg = GetComponentInParent<Image>();
        // A themeMode of 1 selects the C sprites; any other stored value keeps the default pair.
        theme = PlayerPrefs.GetInt("themeMode", 0);

        if (theme == 1) {
            GetComponentInParent<Image>().sprite = ButtonC;
            R = ButtonC;
            P = PressedButtonC;
        }
        else {
            R = firstSprite;
            P = swapingSprite;
        }
    }
    /// <summary>
    /// T 0 picks the default sprites and any other value the C pair, applied to the image at once.
    /// </summary>
    public void UpdateTheme(int T)
    {
        if (T == 0) {
            BtnImg.sprite = firstSprite;
            R = firstSprite;
            P = swapingSprite;
        }
        else {
            BtnImg.sprite = ButtonC;
            R = ButtonC;
            P = PressedButtonC;
        }
    }

    public void onPressedButton()
    {
        gotoNext = true;
        MyTxt.fontSize = pressedSize;
        BtnImg.sprite = P;
    }

    public void onUNPressedButton()
    {
        MyTxt.fontSize = unpressedSize;
        BtnImg.sprite = R;
        // For any name other than the three handled, only the press sound plays.
        if (gotoNext)
        {
            AudioManager.Instance.PlaySingle(MenuBtnPress);
            switch (gameObject.name) {
                case "themeTxt":
                    //Start theme animation
                    Camera.main.GetComponent<settingsAnimationHandler>().handleSettingsAnimation(1);
                    break;
                case "tilesTxt":
                    //Start tiles animation
                    Camera.main.GetComponent<settingsAnimationHandler>().handleSettingsAnimation(2);
                    break;
                case "audioTxt":
                    //Start audio animation
                    Camera.main.GetComponent<settingsAnimationHandler>().handleSettingsAnimation(3);
                    break;
            }
        }
    }

    public void onExitButton()
    {
        gotoNext = false;
        MyTxt.fontSize = unpressedSize;
        BtnImg.sprite = R;
    }

}
