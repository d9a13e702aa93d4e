/*
 * Shows a tier-change popup when the player moves up or down a tier. InitTierAnim must run first:
 * it stores the gameConstructor, the Animator and the gold sprites the images show at that moment.
 * Each AnimTierSignal call then switches the gold or silver look only when the direction differs
 * from the last call. It also sets the localized texts, chooses the level-number pair, plays a
 * sound, shows the popup and, outside the trap tutorial, dims the screen and freezes time.
 * StartAnimTier then plays the sequence on real time, hides everything and calls
 * gameConstructor.TierChangeAnimFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TierAnimHandler : MonoBehaviour 
{
	public RectTransform LvlRotate;
	public Image LaurelL;
	public Image LaurelR;
	public Image FaceBg;
	public Image FaceCover;
	public Image FaceShine;

	public Image BannerDown;
	public Image BannerL;
	public Image BannerR;
	public Image BannerCenter;

	public Image LvlFrom;
	public Image LvlTo;

	public Image BackPanel;

	public CanvasGroup RayBlocker;

	public TextMeshProUGUI BannerCenterTxt;
	public TextMeshProUGUI BannerDownTxt;

	public AudioClip TierUpAudio;
	public AudioClip TierDownAudio;

	/// <summary>
	/// Set by InitTierAnim, read for onTrapTuto and for the finish callback, so AnimTierSignal
	/// cannot run before InitTierAnim.
	/// </summary>
	private gameConstructor gameConstructorScript;

	// downward sprites
	public Sprite LaurelD;
	public Sprite FaceCoverD;
	public Sprite BannerDownD;
	public Sprite BannerCenterD;
	public Sprite BannerSideD;
	// level numbers 
	public Sprite T1;
	public Sprite T2;
	public Sprite T3;
	public Sprite T4;
	public Sprite T5;
	public Sprite T6;
	public Sprite T7;
	public Sprite T8;
	public Sprite T9;
	public Sprite T10;
	public Sprite T11;
	public Sprite T12;
	// upward sprites, saved in initialization
	private Sprite LaurelU; 
	private Sprite FaceCoverU;
	private Sprite BannerDownU;
	private Sprite BannerCenterU;
	private Sprite BannerSideU;

	/// <summary>
	/// Starts true to match the gold sprites captured at init; it records the theme on screen so
	/// sprites are only reassigned when the direction changes.
	/// </summary>
	private bool ThemeUp = true; // true is Gold, false is Silver
	/// <summary>
	/// Tints for FaceBg and FaceShine: the D pair goes with the silver (down) set, the U pair with
	/// the gold (up) set.
	/// </summary>
	private Color32 FaceBgD = new Color32(160, 174, 175, 255); 
	private Color32 ShineD = new Color32(229, 239, 239, 255);
	private Color32 FaceBgU = new Color32(220, 161, 54, 255);
	private Color32 ShineU = new Color32(255, 220, 169, 255);

	private Animator MyAnim;

	/// <summary>
	/// Must run while the images still show the gold set, because those sprites become the ones
	/// restored on later upward changes.
	/// </summary>
	public void InitTierAnim(gameConstructor gcRef)
	{
		gameConstructorScript = gcRef;
		MyAnim = GetComponent<Animator>();
		LaurelU = LaurelL.sprite;
		FaceCoverU = FaceCover.sprite;
		BannerDownU = BannerDown.sprite;
		BannerCenterU = BannerCenter.sprite;
		// BannerL's sprite is reused for both side banners when gold is restored.
		BannerSideU = BannerL.sprite;
	}

	public void AnimTierSignal(bool IsUp, int To)
	{
		// switch theme when direction changes
		if (ThemeUp == true && IsUp == false)
		{
			LaurelL.sprite = LaurelD;
			LaurelR.sprite = LaurelD;
			FaceCover.sprite = FaceCoverD;
			BannerCenter.sprite = BannerCenterD;
			BannerDown.sprite = BannerDownD;
			BannerL.sprite = BannerSideD;
			BannerR.sprite = BannerSideD;
			FaceBg.color = FaceBgD;
			FaceShine.color = ShineD;
		}
		else if (ThemeUp == false && IsUp == true)
		{
			LaurelL.sprite = LaurelU;
			LaurelR.sprite = LaurelU;
			FaceCover.sprite = FaceCoverU;
			BannerCenter.sprite = BannerCenterU;
			BannerDown.sprite = BannerDownU;
			BannerL.sprite = BannerSideU;
			BannerR.sprite = BannerSideU;
			FaceBg.color = FaceBgU;
			FaceShine.color = ShineU;
		}
		// Picks the localized title key Tier0Txt to Tier12Txt; a To outside 0–12 leaves the
		// previous title in place.
		switch(To)
		{
			case 0:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier0Txt");
			break;
			case 1:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier1Txt");
			break;
			case 2:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier2Txt");
			break;
			case 3:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier3Txt");
			break;
			case 4:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier4Txt");
			break;
			case 5:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier5Txt");
			break;
			case 6:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier6Txt");
			break;
			case 7:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier7Txt");
			break;
			case 8:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier8Txt");
			break;
			case 9:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier9Txt");
			break;
			case 10:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier10Txt");
			break;
			case 11:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier11Txt");
			break;
			case 12:
				BannerCenterTxt.text = LangManager.instance.GetText("Tier12Txt");
			break;
		}
		if (IsUp == true)
		{
			AudioManager.Instance.PlaySingle(TierUpAudio);
			BannerDownTxt.text = LangManager.instance.GetText("TierUpBannerTxt");
			// LvlFrom gets tier To-1 and LvlTo gets tier To, e.g. To=5 gives T4 then T5; at To=1
			// there is no lower sprite, so LvlFrom keeps its old sprite and is only hidden by the
			// clear color below.
			switch(To)
			{
				case 1:
					LvlTo.sprite = T1;
				break;
				case 2:
					LvlFrom.sprite = T1;
					LvlTo.sprite = T2;
				break;
				case 3:
					LvlFrom.sprite = T2;
					LvlTo.sprite = T3;
				break;
				case 4:
					LvlFrom.sprite = T3;
					LvlTo.sprite = T4;
				break;
				case 5:
					LvlFrom.sprite = T4;
					LvlTo.sprite = T5;
				break;
				case 6:
					LvlFrom.sprite = T5;
					LvlTo.sprite = T6;
				break;
				case 7:
					LvlFrom.sprite = T6;
					LvlTo.sprite = T7;
				break;
				case 8:
					LvlFrom.sprite = T7;
					LvlTo.sprite = T8;
				break;
				case 9:
					LvlFrom.sprite = T8;
					LvlTo.sprite = T9;
				break;
				case 10:
					LvlFrom.sprite = T9;
					LvlTo.sprite = T10;
				break;
				case 11:
					LvlFrom.sprite = T10;
					LvlTo.sprite = T11;
				break;
				case 12:
					LvlFrom.sprite = T11;
					LvlTo.sprite = T12;
				break;
			}
			LvlTo.color = DataControl.Instance.GoldCoinColor;
			if (To > 1)
			{
				LvlFrom.color = DataControl.Instance.GoldCoinColor;
			}
			else
			{
				LvlFrom.color = Color.clear;
			}
			// Resets the wheel, which an earlier animation may have left turned, before the upward
			// turn.
			LvlRotate.localRotation = Quaternion.identity;
		}
		else
		{
			AudioManager.Instance.PlaySingle(TierDownAudio);
			BannerDownTxt.text = LangManager.instance.GetText("TierDownBannerTxt");
			// Shifted by one compared with the up branch, so LvlFrom still holds the lower number
			// and LvlTo the higher: To=3 gives T3 and T4, and To=0 gives T1 with LvlFrom cleared.
			switch(To)
			{
				case 0:
					LvlTo.sprite = T1;
				break;
				case 1:
					LvlFrom.sprite = T1;
					LvlTo.sprite = T2;
				break;
				case 2:
					LvlFrom.sprite = T2;
					LvlTo.sprite = T3;
				break;
				case 3:
					LvlFrom.sprite = T3;
					LvlTo.sprite = T4;
				break;
				case 4:
					LvlFrom.sprite = T4;
					LvlTo.sprite = T5;
				break;
				case 5:
					LvlFrom.sprite = T5;
					LvlTo.sprite = T6;
				break;
				case 6:
					LvlFrom.sprite = T6;
					LvlTo.sprite = T7;
				break;
				case 7:
					LvlFrom.sprite = T7;
					LvlTo.sprite = T8;
				break;
				case 8:
					LvlFrom.sprite = T8;
					LvlTo.sprite = T9;
				break;
				case 9:
					LvlFrom.sprite = T9;
					LvlTo.sprite = T10;
				break;
				case 10:
					LvlFrom.sprite = T10;
					LvlTo.sprite = T11;
				break;
				case 11:
					LvlFrom.sprite = T11;
					LvlTo.sprite = T12;
				break;
			}
			LvlTo.color = DataControl.Instance.SilverCoinColor;
			if (To > 0)
			{
				LvlFrom.color = DataControl.Instance.SilverCoinColor;
			}
			else
			{
				LvlFrom.color = Color.clear;
			}
			// Starts the wheel at 90 degrees, and StartAnimTier then turns it by -90 instead of
			// the +90 used going up.
			LvlRotate.localRotation = Quaternion.Euler(0, 0, 90);
		}

		// In the trap tutorial the dim panel and the time freeze are skipped, but RayBlocker is
		// still shown to block input.
		if (gameConstructorScript.onTrapTuto == false)
		{
			BackPanel.gameObject.SetActive(true);
		}
		RayBlocker.gameObject.SetActive(true);
		if (gameConstructorScript.onTrapTuto == false)
		{
			// Needs setIgnoreTimeScale because timeScale drops to 0 a few lines below and the fade
			// would otherwise stall.
			LeanTween.alpha(BackPanel.rectTransform, 0.5f, 0.1f).setIgnoreTimeScale(true);
		}
		// The object must be active before StartCoroutine is called, because Unity cannot start
		// coroutines on an inactive GameObject.
		gameObject.SetActive(true);
		if (gameConstructorScript.onTrapTuto == false)
		{
			Time.timeScale = 0;
		}
		// Updated only after the sprite swap so the next call compares against this direction;
		// StartAnimTier also reads it to choose the turn direction.
		ThemeUp = IsUp;
		StartCoroutine(StartAnimTier());
	}

	/// <summary>
	/// Runs for about 3.8 s of real time (1 + 0.8 + 0.5 × 4) and always ends by hiding the popup
	/// and calling back gameConstructor.
	/// </summary>
	IEnumerator StartAnimTier()
	{
		// Real-time waits are used because timeScale may be 0 here, and scaled waits would never
		// finish.
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(1f));
		LeanTween.rotate(LvlRotate, ThemeUp ? 90 : -90, 0.4f).setEase(LeanTweenType.easeInOutBack).setIgnoreTimeScale(true);
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.8f));
		FaceShine.gameObject.SetActive(true);
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.5f));
		FaceShine.gameObject.SetActive(false);
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.5f));
		MyAnim.SetTrigger("Reverse");
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.5f));
		if (gameConstructorScript.onTrapTuto == false)
		{
			LeanTween.alpha(BackPanel.rectTransform, 0f, 0.1f).setIgnoreTimeScale(true);	
		}
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(0.5f));
		if (gameConstructorScript.onTrapTuto == false)
		{
			BackPanel.gameObject.SetActive(false);
		}
		RayBlocker.gameObject.SetActive(false);
		// Sets timeScale to 1 in every case, including tutorial mode where it was not set to 0.
		Time.timeScale = 1;
		this.gameObject.SetActive(false);
		// Called after the handler hides itself, so the callback sees the popup already closed.
		gameConstructorScript.TierChangeAnimFinished();
	}
}

public static class CoroutineUtilities
{
	/// <summary>
	/// Yields once per frame until realtimeSinceStartup passes the start time plus delay; at 10.0
	/// with delay 0.5 it finishes on the first frame at or after 10.5, and a delay of 0 or less
	/// ends without yielding. The outer loop runs only once because of the break.
	/// </summary>
	public static IEnumerator WaitForRealTime(float delay)
	{
		while(true)
		{
			float pauseEndTime = Time.realtimeSinceStartup + delay;
			while (Time.realtimeSinceStartup < pauseEndTime)
				yield return 0;
			break;
		}
	}
}
