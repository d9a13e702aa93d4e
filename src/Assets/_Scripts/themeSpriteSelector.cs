/*
 * Drives the two theme-choice tiles, with behavior chosen by the object name darkTheme or
 * lightTheme. Start reads the saved themeMode (0 dark, 1 light) and marks the matching tile. A
 * release that follows a press without an exit saves the chosen mode, swaps the tile and
 * background sprites, and animates the check mark. It then passes the mode to the other settings
 * widgets. A static Pressable flag gives both tiles one shared 0.2 s cooldown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class themeSpriteSelector : MonoBehaviour {

    public Sprite themeDarkPressed, themeLightPressed, themeDarkNotPressed, themeLightNotPressed;
    public Sprite DarkBg, ClearBg;

    public TextMeshProUGUI themeBtn, TilesBtn, AudioBtn, VibeBtn;
    public TextMeshProUGUI Music, Sfx;
    public Text ThemePrev, ThemeNext;
    public Image ResetBtn, Popup;

    public SpriteRenderer BgPanel;

    private int themeSelected;

    public GameObject darkTile, lightTile;

    bool gotoNext;
    /// <summary>
    /// Static, so a release on either tile blocks both until PressAgain runs.
    /// </summary>
    static bool Pressable;

    public RectTransform MyCheck, OtherCheck;

    // Use this for initialization
    void Start () {

		// Every instance's Start sets the shared flag back to true.
		Pressable = true;

		// GetInt returns 0 when the key is missing, so the dark theme is the default.
		themeSelected = PlayerPrefs.GetInt ("themeMode");

        switch (transform.gameObject.name)
        {
            // Only the dark-theme instance pushes the theme to ResetBtn and Popup and moves the
            // arrows, so this runs once rather than once per tile.
            case "darkTheme":

                if (themeSelected.Equals(0))
                {
                    gameObject.GetComponent<Image>().sprite = themeDarkPressed;
                    MyCheck.gameObject.SetActive(true);
                }

                ResetBtn.GetComponent<SettingsPanelCall>().GetTheme(themeSelected);
                Popup.GetComponent<SettingsPopup>().UpdateTheme(themeSelected);

                if (DataControl.Instance.IsTallRatio()) {
                    ThemePrev.GetComponent<RectTransform>().anchoredPosition = new Vector2(-DataControl.Instance.AspectNormalized(424, 454), 0);
                    ThemeNext.GetComponent<RectTransform>().anchoredPosition = new Vector2(DataControl.Instance.AspectNormalized(430, 460), 0);
                }

                break;
            case "lightTheme":

                if (themeSelected.Equals(1))
                {
                    gameObject.GetComponent<Image>().sprite = themeLightPressed;
                    MyCheck.gameObject.SetActive(true);
                }
                
                break;

        }

	}

	public void onPressedButton() {

		gotoNext = true;

	}

	public void onUnPressedButton() {

		// Acts only on a release that follows onPressedButton with no onExitButton in between;
		// gotoNext is not cleared here.
		if (!gotoNext) {
			return;
		}

		if (!Pressable) {
			return;
		}

		// SFX
		AudioManager.Instance.AudioTouch();
		//Start Cooldown function
		Pressable = false;
		// PressAgain re-enables presses after WaitForSeconds(0.2), which follows Time.timeScale.
		StartCoroutine ("PressAgain");

		// Both tiles are reset to unpressed first, so only the chosen tile ends up showing the
		// pressed sprite.
		darkTile.GetComponent<Image>().sprite = themeDarkNotPressed;
		lightTile.GetComponent<Image>().sprite = themeLightNotPressed;


        switch (transform.gameObject.name)
        {

                case "darkTheme":
                    PlayerPrefs.SetInt("themeMode", 0);
                    themeSelected = 0;
                    gameObject.GetComponent<Image>().sprite = themeDarkPressed;
                    BgPanel.sprite = DarkBg;
                    OtherCheck.gameObject.SetActive(false);
                    AnimCheckIn();
                    break;

                case "lightTheme":
                    PlayerPrefs.SetInt("themeMode", 1);
                    themeSelected = 1;
                    gameObject.GetComponent<Image>().sprite = themeLightPressed;
                    BgPanel.sprite = ClearBg;
                    OtherCheck.gameObject.SetActive(false);
                    AnimCheckIn();
                    break;
                
        }

        // Runs whatever the object name is, passing the stored themeSelected on to each widget.
        themeBtn.gameObject.GetComponent<buttonsController>().UpdateTheme(themeSelected);
        TilesBtn.gameObject.GetComponent<buttonsController>().UpdateTheme(themeSelected);
        AudioBtn.gameObject.GetComponent<buttonsController>().UpdateTheme(themeSelected);
        VibeBtn.gameObject.GetComponent<SettingsVibrate>().UpdateTheme(themeSelected);

        Music.GetComponent<buttonSwitchController>().UpdateSprite(themeSelected);
        Sfx.GetComponent<buttonSwitchController>().UpdateSprite(themeSelected);

        ThemeNext.GetComponent<tilesSettingHandler>().UpdateTheme(themeSelected);
        ThemePrev.GetComponent<tilesSettingHandler>().UpdateTheme(themeSelected);

        ResetBtn.GetComponent<SettingsPanelCall>().GetTheme(themeSelected);
        Popup.GetComponent<SettingsPopup>().UpdateTheme(themeSelected);

    }

	public void onExitButton() {

		gotoNext = false;

	}

	private IEnumerator PressAgain() {

		yield return new WaitForSeconds(.2f);
		Pressable = true;

	}

    void AnimCheckIn() {

        // Starts the check mark at zero scale so it pops to full size in 0.1 s with an
        // overshooting ease.
        MyCheck.localScale = Vector3.zero;
        MyCheck.gameObject.SetActive(true);
        LeanTween.scale(MyCheck, Vector3.one, 0.1f).setEase(LeanTweenType.easeOutBack);

    }

}
