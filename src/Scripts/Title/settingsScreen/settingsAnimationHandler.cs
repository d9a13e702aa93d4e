/*
 * Runs the settings screen as an accordion of five sections numbered 1 to 5: theme, tiles, audio,
 * accounts and privacy. Opening a section tweens its holder into view and pushes the buttons below
 * it down to fixed local positions; closing tweens everything back to the world positions recorded
 * in Start. handleSettingsAnimation is the entry point: when something is open it closes every
 * open section and, unless the press targeted the section that was open, WaitForCollapse opens the
 * new one 0.25 s later. The open state lives in themePressed, tilesPressed and audioPressed, which
 * callers set, and in accountsOpen and privacyOpen, which their animators flip themselves. The
 * class also shows the privacy and storage consent panels, stores each answer in PlayerPrefs and
 * tints the matching button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class settingsAnimationHandler :  MonoBehaviour 
{
	//themeScreen
	public GameObject themeButton;
	public GameObject tilesButton;
	public GameObject audioButton;
	public GameObject wordInputButton;
	public GameObject toggleAccountsBtn;
	public GameObject togglePrivacyBtn;
	public GameObject ResetBtn;

	//holders
	public GameObject themeHolder;
	public GameObject tilesHolder;
	public GameObject audioHolder;
	/// <summary>
	/// Each mask's CanvasGroup blocksRaycasts is turned on while its section is open and off when
	/// it closes.
	/// </summary>
	public GameObject themeMask; //for clicks not to go through
    public GameObject tilesMask;
    public GameObject audioMask;
    public CanvasGroup AccountsGroup;
    public CanvasGroup PrivacyGroup;

    public GameObject AccountsHolder;
    public GameObject PrivacyHolder;


	/// <summary>
	/// World positions captured in Start; closing tweens use moveY with these y values, while
	/// opening tweens use moveLocalY with fixed local values.
	/// </summary>
	private Vector3 defaultTiles;
	private Vector3 defaultAudio;
	private Vector3 defaultWorldInput;
    private Vector3 defaultReset;
	private Vector3 defaultThemeHolderPos;
	private Vector3 defaultTilesHolderPos;
	private Vector3 defaultAudioHolderPos;
	private Vector3 defaultToggleAccountsPos;
	private Vector3 defaultTogglePrivacyPos;
	private Vector3 defaultAccountsHolderPos;
	private Vector3 defaultPrivacyHolderPos;

    public RectTransform FbLoginBtn;
    public RectTransform GoogleLoginBtn;
    public RectTransform PrivacyConsentBtn;
    public RectTransform externalStorageBtn;
    public AudioClip CollapseAudio;

	public SettingsPopupBlocker PopupBlocker;

	public Sprite BtnUnpressedSprite;
	public Sprite BtnPressedSprite;

	private Image privacyConsentBtnImg;
	private Image storageConsentBtnImg;

	private Image toggleAccountsImg;
	private Image togglePrivacyImg;

    /// <summary>
    /// Tint for a granted consent; a refused consent turns gray.
    /// </summary>
    private Color32 blueBtnColor = new Color32(95, 131, 184, 255);

	Vector3 tiles_Theme;
	Vector3 audio_Theme;
	Vector3 wordInput_Theme;

	/// <summary>
	/// Duration in seconds shared by every section tween.
	/// </summary>
	private float speed = .19f;

	bool themePressed = false;
	bool tilesPressed = false;
	bool audioPressed = false;
	bool somethingOpen = false;
	/// <summary>
	/// True when the pressed section was the one just closed, so it stays closed and does not
	/// reopen.
	/// </summary>
	bool sameBtnPressed = false;

	bool pressingAccountBtn;
	bool pressingPrivacyBtn;

	bool accountsOpen;
	bool privacyOpen;

	/// <summary>
	/// The last section number passed in, read by WaitForCollapse after its delay.
	/// </summary>
	int btnPressed = 0;

	/// <summary>
	/// Holds the storage answer between OnStorageConsentSelected and the delayed handler.
	/// </summary>
	bool consented;

	// Use this for initialization
	void Start () 
	{
		toggleAccountsImg = toggleAccountsBtn.GetComponent<Image> ();
		togglePrivacyImg = togglePrivacyBtn.GetComponent<Image> ();

		// Captured before any tween moves the objects, so every collapse returns to the layout the
		// scene starts with.
		defaultTiles = tilesButton.transform.position;
		defaultAudio = audioButton.transform.position;
		defaultWorldInput = wordInputButton.transform.position;
        defaultReset = ResetBtn.transform.position;

		defaultToggleAccountsPos = toggleAccountsBtn.transform.position;
		defaultTogglePrivacyPos  = togglePrivacyBtn.transform.position;

		defaultThemeHolderPos = themeHolder.transform.position;
		defaultTilesHolderPos = tilesHolder.transform.position;
		defaultAudioHolderPos = audioHolder.transform.position;

		defaultAccountsHolderPos = AccountsHolder.transform.position;
		defaultPrivacyHolderPos = PrivacyHolder.transform.position;

		privacyConsentBtnImg = PrivacyConsentBtn.GetComponent<Image>();
		storageConsentBtnImg = externalStorageBtn.GetComponent<Image>();

        // GdprConsent is 1 for granted, -1 for refused and 0 when never answered; only 1 tints the
        // button at startup.
        if (PlayerPrefs.GetInt("GdprConsent", 0).Equals(1))
        {
            privacyConsentBtnImg.color = blueBtnColor;
        }

        // When the platform is Android and getSDKInt reports below 23, the storage button is
        // hidden and the privacy button moves to its anchor point.
        if (Application.platform.Equals (RuntimePlatform.Android) && AppodealManager.getSDKInt() < 23)
        {
            externalStorageBtn.gameObject.SetActive(false);
            PrivacyConsentBtn.anchoredPosition = Vector2.zero;
        }
        else if(AppodealManager.instance.hasWritePerms)
        {
            // Otherwise the storage button is tinted when write permission is already held.
            storageConsentBtnImg.color = blueBtnColor;
		}
	}

	public void handleSettingsAnimation(int button)
	{
		// The collapse sound plays on every press, including one that only closes a section.
		AudioManager.Instance.PlayEffect2 (CollapseAudio);

		sameBtnPressed = false;
		btnPressed = button;

		// Each open section's animator is called while its flag is still true, which makes it take
		// its closing path.
		if (themePressed || tilesPressed || audioPressed || privacyOpen || accountsOpen) 
		{
			if (themePressed) 
			{
				animateForTheme (themePressed);
				themePressed = false;
				if (btnPressed == 1) 
				{
					sameBtnPressed = true;
				}
			}
			if (tilesPressed) 
			{
				animateForTiles (tilesPressed);
				tilesPressed = false;
				if (btnPressed == 2) 
				{
					sameBtnPressed = true;
				}
			}
			if (audioPressed) 
			{
				animateForAudio (audioPressed);
				audioPressed = false;
				if (btnPressed == 3) 
				{
					sameBtnPressed = true;
				}
			}
			if (accountsOpen) 
			{
                // accountsOpen is flipped inside AnimForAccounts, so it needs no reset here.
                AnimForAccounts();
                if (btnPressed.Equals(4))
				{
					sameBtnPressed = true;
				}
			}
			if (privacyOpen) 
			{
                AnimForPrivacy();
                if (btnPressed.Equals(5))
				{
					sameBtnPressed = true;
				}
			}

			// Example: with tiles open, pressing audio (3) closes tiles and opens audio after the
			// delay; pressing tiles (2) again only closes it.
			if (!sameBtnPressed) 
			{
				StartCoroutine ("WaitForCollapse");
			}
		} 
		else 
		{
			// Nothing is open in this branch, so each case takes its opening path and sets its
			// flag to true; any value outside 1 to 5 does nothing.
			switch (button) 
			{
                case 1:
				{
					animateForTheme (themePressed);
					if (!themePressed) 
					{
						themePressed = true;
					} 
					else 
					{
						themePressed = false;
					}
					break;
				}
                case 2:
				{
					animateForTiles (tilesPressed);
					if (!tilesPressed) 
					{
						tilesPressed = true;
					} 
					else 
					{
						tilesPressed = false;
					}
					break;
				}
                case 3:
				{
					animateForAudio (audioPressed);
					if (!audioPressed) 
					{
						audioPressed = true;
					} 
					else 
					{
						audioPressed = false;
					}
					break;
				}
                case 4:
				{
					AnimForAccounts ();
					break;
				}  
                case 5:
				{
					AnimForPrivacy ();
					break;
				}      
			}
		}
	}

	/// <summary>
	/// 0 is the accounts toggle and 1 the privacy toggle; other values are ignored.
	/// </summary>
	public void BtnPressed(int btn)
	{
		switch (btn) 
		{
			case 0:
				{
					pressingAccountBtn = true;
					toggleAccountsImg.sprite = BtnPressedSprite;
					break;
				}
			case 1:
				{
					pressingPrivacyBtn = true;
					togglePrivacyImg.sprite = BtnPressedSprite;
					break;
				}
		}
	}

	public void BtnUnPressed(int btn)
	{
		switch (btn) 
		{
			case 0:
				{
					// The section toggles only if the press began on this same button and BtnExit
					// has not cleared the flag since.
					if (pressingAccountBtn)
					{
						handleSettingsAnimation (4);
					}
					pressingAccountBtn = false;
					toggleAccountsImg.sprite = BtnUnpressedSprite;
					break;
				}
			case 1:
				{
					if(pressingPrivacyBtn)
					{
						handleSettingsAnimation (5);
					}
					pressingPrivacyBtn = false;
					togglePrivacyImg.sprite = BtnUnpressedSprite;
					break;
				}
		}
	}
	/// <summary>
	/// Moving the pointer off a toggle cancels its pending press and restores the unpressed sprite.
	/// </summary>
	public void BtnExit(int btn)
	{
		switch (btn) 
		{
			case 0:
				{
					pressingAccountBtn = false;
					toggleAccountsImg.sprite = BtnUnpressedSprite;
					break;
				}
			case 1:
				{
					pressingPrivacyBtn = false;
					togglePrivacyImg.sprite = BtnUnpressedSprite;
					break;
				}
		}
	}
		
	/// <summary>
	/// Unlike the three other animators, this one flips its own open flag, and its CanvasGroup
	/// accepts input only while open.
	/// </summary>
	void AnimForAccounts()
	{
		if (!accountsOpen)
        {
            // Opening raises the holder to local y 35 and pushes the reset button and the privacy
            // toggle down to -740 and -590.
            LeanTween.moveLocalY(AccountsHolder, 35f, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(ResetBtn, -740f, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(togglePrivacyBtn, -590f, speed).setEase(LeanTweenType.easeOutQuad);
        } 
		else 
		{
            LeanTween.moveY(ResetBtn, defaultReset.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(togglePrivacyBtn, defaultTogglePrivacyPos.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(AccountsHolder, defaultAccountsHolderPos.y, speed).setEase(LeanTweenType.easeOutQuad);
        }
		accountsOpen = !accountsOpen;
        AccountsGroup.interactable = accountsOpen;
        AccountsGroup.blocksRaycasts = accountsOpen;
	}

	void AnimForPrivacy()
	{
		if (!privacyOpen)
        {
            // Same as accounts, except the accounts toggle stays where it is.
            LeanTween.moveLocalY(PrivacyHolder, 35f, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(ResetBtn, -740f, speed).setEase(LeanTweenType.easeOutQuad);
        }
        else 
		{
            LeanTween.moveY(ResetBtn, defaultReset.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(PrivacyHolder, defaultPrivacyHolderPos.y, speed).setEase(LeanTweenType.easeOutQuad);
        }
		privacyOpen = !privacyOpen;
        PrivacyGroup.interactable = privacyOpen;
        PrivacyGroup.blocksRaycasts = privacyOpen;

	}

	void animateForTheme(bool pressed)
	{
		// pressed means the section is open now: false opens it and true closes it.
		if (!pressed)
		{
            themeMask.GetComponent<CanvasGroup>().blocksRaycasts = true;

			LeanTween.moveLocalY(themeHolder, -124, speed).setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY(tilesButton, -185, speed).setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY(audioButton, -339, speed).setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY(wordInputButton, -491, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(ResetBtn, -646, speed).setEase(LeanTweenType.easeOutQuad);
		} 
		else 
		{
            themeMask.GetComponent<CanvasGroup>().blocksRaycasts = false;
            LeanTween.moveY(themeHolder, defaultThemeHolderPos.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(tilesButton, defaultTiles.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(audioButton, defaultAudio.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(wordInputButton, defaultWorldInput.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(ResetBtn, defaultReset.y, speed).setEase(LeanTweenType.easeOutQuad);
            // Closing also returns both toggles to their defaults, although the theme's opening
            // path does not move them.
            LeanTween.moveY(toggleAccountsBtn, defaultToggleAccountsPos.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(togglePrivacyBtn, defaultTogglePrivacyPos.y, speed).setEase(LeanTweenType.easeOutQuad);
        }
	}

	void animateForTiles(bool pressed)
	{
		Debug.Log ("AnimTiles" + (pressed ? "close" : "open"));
		if (!pressed) 
		{
            tilesMask.GetComponent<CanvasGroup>().blocksRaycasts = true;

            // The holder is placed at (-1100, -300) before it slides to x 0, and on closing it
            // slides right to x 1300, so it enters from the left and exits to the right.
            tilesHolder.GetComponent<RectTransform> ().localPosition = new Vector3 (-1100, -300, 0);
            tilesHolder.GetComponentInChildren<tilesSettingHandler>().PrepareToEnter();

            LeanTween.moveLocalX(tilesHolder, 0, speed).setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY(audioButton, -510, speed).setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY(wordInputButton, -662, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(ResetBtn, -1420, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(toggleAccountsBtn, -812, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(togglePrivacyBtn, -1280, speed).setEase(LeanTweenType.easeOutQuad);

        } 
		else 
		{
            tilesMask.GetComponent<CanvasGroup>().blocksRaycasts = false;
            tilesHolder.GetComponentInChildren<tilesSettingHandler>().PrepareToExit();

            LeanTween.moveLocalX(tilesHolder, 1300, speed).setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveY(audioButton, defaultAudio.y, speed).setEase(LeanTweenType.easeOutQuad);
			LeanTween.moveY(wordInputButton, defaultWorldInput.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(ResetBtn, defaultReset.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(toggleAccountsBtn, defaultToggleAccountsPos.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(togglePrivacyBtn, defaultTogglePrivacyPos.y, speed).setEase(LeanTweenType.easeOutQuad);
        }
	}

	void animateForAudio(bool pressed)
	{
		if (!pressed) 
		{
            audioMask.GetComponent<CanvasGroup>().blocksRaycasts = true;
			// Opening slides the audio holder to local y 0 and pushes the buttons below it further
			// down.
			LeanTween.moveLocalY (audioHolder, 0, speed).setEase (LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY (wordInputButton, -350, speed).setEase (LeanTweenType.easeOutQuad);
			LeanTween.moveLocalY (ResetBtn, -800, speed).setEase (LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(toggleAccountsBtn, -500, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveLocalY(togglePrivacyBtn, -650, speed).setEase(LeanTweenType.easeOutQuad);
        } 
		else 
		{
            audioMask.GetComponent<CanvasGroup>().blocksRaycasts = false;
            LeanTween.moveY(audioHolder, defaultAudioHolderPos.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(wordInputButton, defaultWorldInput.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(ResetBtn, defaultReset.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(toggleAccountsBtn, defaultToggleAccountsPos.y, speed).setEase(LeanTweenType.easeOutQuad);
            LeanTween.moveY(togglePrivacyBtn, defaultTogglePrivacyPos.y, speed).setEase(LeanTweenType.easeOutQuad);
        }
	}

	private IEnumerator WaitForCollapse()
	{
		// 0.25 s is longer than the 0.19 s collapse tween, so the new section opens only after the
		// closing sections have finished moving.
		yield return new WaitForSeconds (.25f); 
		switch (btnPressed) 
		{
		    //start with opening
			case 1:
			{
				// The flag is false here because handleSettingsAnimation cleared it, so the
				// animator takes its opening path.
				animateForTheme (themePressed);
				//Sets open...
				themePressed = true;
				break;
			}
			case 2:
			{
				animateForTiles (tilesPressed);
				tilesPressed = true;
				break;
			}
			case 3:
			{
				animateForAudio (audioPressed);
				audioPressed = true;
				break;
			}
			case 4:
			{
				AnimForAccounts ();
				break;
			}  
			case 5:
			{
				AnimForPrivacy ();
				break;
			}       
		}
	}

    //On back button pressed
	public void AnimOut()
	{
		//Animate Existing children out
		if (themePressed) 
		{
			// Each open section is closed through its own animator, and then every button slides
			// off to the left with its own stagger delay.
			animateForTheme (themePressed);
		}
		if (tilesPressed) 
		{
			animateForTiles (tilesPressed);
		}
		if (audioPressed) 
		{
			animateForAudio (audioPressed);
		}
        if (accountsOpen)
        {
            AnimForAccounts();
        }
        if (privacyOpen)
        {
            AnimForPrivacy();
        }

		tilesButton.GetComponent<animateSettingsIntro> ().AnimateForExit ();
		audioButton.GetComponent<animateSettingsIntro>().AnimateForExit();
		wordInputButton.GetComponent<animateSettingsIntro>().AnimateForExit();
        ResetBtn.GetComponent<animateSettingsIntro>().AnimateForExit();
		togglePrivacyBtn.GetComponent<animateSettingsIntro>().AnimateForExit();
		toggleAccountsBtn.GetComponent<animateSettingsIntro>().AnimateForExit();

	}
	public void SettingsPopOut()
	{
		// Hands the back action to the popup blocker's AndroidBack.
		PopupBlocker.AndroidBack ();
	}

	/// <summary>
	/// Created on first use and reused for both the privacy prompt and the storage prompt.
	/// </summary>
	private WriteExternalRequestScript ConsentPanelInstance;
	public GameObject ConsentPanelPrefab;

	public void OnPrivacyBtnPressed()
	{
		if (ConsentPanelInstance == null)
		{
			ConsentPanelInstance = Instantiate(ConsentPanelPrefab).GetComponent<WriteExternalRequestScript>();
		}

		// The panel reports the user's choice through OnConsentSelected.
		ConsentPanelInstance.SetAsConsentPanel(OnConsentSelected);
	}

	private void OnConsentSelected(bool consent)
	{
        // Stored as 1 or -1, so 0 still means the question was never answered.
        PlayerPrefs.SetInt("GdprConsent", consent ? 1 : -1);
        PlayerPrefs.Save();

		if (consent)
		{
            privacyConsentBtnImg.color = blueBtnColor;
        }
		else
		{
            privacyConsentBtnImg.color = Color.gray;
		}
	}

	public void OnStorageBtnPressed()
	{
		if (ConsentPanelInstance == null)
		{
			ConsentPanelInstance = Instantiate(ConsentPanelPrefab).GetComponent<WriteExternalRequestScript>();
		}

		// The current write permission state is passed along, and the result comes back through
		// OnStorageConsentSelected.
		ConsentPanelInstance.SetExternalPermissionPanel(false, AppodealManager.instance.hasWritePerms, OnStorageConsentSelected);
	}

	private void OnStorageConsentSelected(bool consent)
	{
		consented = consent;
		// The answer is applied 0.1 s later through a named Invoke, and consented carries it
		// across that delay.
		Invoke("DelayedOnStorageConsentSelected", 0.1f);
	}

	private void DelayedOnStorageConsentSelected()
	{
		Debug.Log("settings handler granted write storage: " + (consented ? "yes" : "no"));
		// AskedWritePerms records 1 for granted and -1 for refused, using the same scheme as
		// GdprConsent.
		PlayerPrefs.SetInt("AskedWritePerms", consented ? 1 : -1);
		PlayerPrefs.Save();

		if (consented)
		{
            storageConsentBtnImg.color = blueBtnColor;
		}
		else
		{
            storageConsentBtnImg.color = Color.gray;
		}
	}
}
