/*
 * Runs a pause and options panel that slides in under this button. In single-player it also
 * darkens the game, shows the pause menu and sets Time.timeScale to 0; in multiplayer only the
 * panel moves and the game keeps running. Opening goes through TouchedUp, AndroidBtnPause or
 * ReturnToForegroundPause. Closing goes through TouchedUp (multiplayer) or ResumeFromBtn, whose
 * panel tween ends in UnpauseGame. CanToggle works as a lock: opening or closing clears it, and
 * tween completion callbacks set it again, so taps during an animation are ignored.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class MoreOptionsToggle : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares it, and each Start sets it back to true. When false,
	/// TouchedUp does nothing; ReturnToForegroundPause still pauses unless time is also already
	/// below half speed.
	/// </summary>
	public static bool CanPause = true;
	private bool Touched;
	private bool Toggled;
	private bool CanToggle;
	/// <summary>
	/// True from the closing tweens started in ResumeFromBtn until UnpauseGame runs, so
	/// ReturnToForegroundPause knows to cancel them by their stored ids.
	/// </summary>
	private bool OnPauseAnimOut;

	public GameObject MoreOptions;
	public AudioClip PopIn;
	public AudioClip PopOut;
	public CanvasGroup TouchBlock;
	public CanvasGroup PauseMenu;
	public GameObject SkillTutoTxt;
	public Image HideGame;
	public TextMeshProUGUI lastWord;
	public TextMeshProUGUI SuggestBtnTxt;

	private string LastWordFormatted = string.Empty;
	private string LastWordTxt = string.Empty;
	private bool tallRatio;

	public RectTransform WordHuntMoreInfoPanel;
	public RectTransform WordHunterPanelBtn;

	private RectTransform myRect;
	private RectTransform moreOptionsRect;
	/// <summary>
	/// Ids of the four closing tweens from ResumeFromBtn, kept so ReturnToForegroundPause can
	/// cancel them partway through.
	/// </summary>
	private int PauseMenuTween;
	private int HideGameTween;
	private int PauseBtnTween;
	private int MoreOptionsPanelTween;
	/// <summary>
	/// Makes only the first run of MoreInfoPopBtnAnimIn wait 2.4 s before the first pulse.
	/// </summary>
	private bool loopedOnce;
	private bool MoreInfoIsOut;

	private void Start()
	{
		myRect = gameObject.GetComponent<RectTransform>();
		moreOptionsRect = MoreOptions.GetComponent<RectTransform>();

		// The panel is switched off after half a second of scaled time rather than at once.
		StartCoroutine ("HideMoreOptions");
		CanPause = true;

		tallRatio = DataControl.Instance.IsTallRatio();
	}

	private IEnumerator HideMoreOptions()
	{
		yield return new WaitForSeconds (0.5f);
		MoreOptions.SetActive (false);
	}

	public void AnimInBtn()
	{
		// Entry slide ignores time scale, and toggling is enabled only when it ends, so taps
		// during the slide are ignored.
		LeanTween.moveY ( myRect, -64f, 0.2f ).setEase ( LeanTweenType.easeOutCirc ).setIgnoreTimeScale ( true ).setOnComplete ( ActivateBtn );
	}

	private void ActivateBtn()
	{
		CanToggle = true;
	}

	public void TouchedDown()
	{
		Touched = true;
	}

	/// <summary>
	/// Acts only on a release that follows TouchedDown with no TouchedExit between them, and only
	/// while the game hasn't ended.
	/// </summary>
	public void TouchedUp()
	{
		if ( Touched && !ObstacleBehavior.GameEnded )
		{
			if ( !CanToggle || !CanPause )
				return;

			// An open panel is closed here only in multiplayer; in single-player it closes through
			// ResumeFromBtn.
			if ( Toggled )
			{
				if ( gameConstructor.IsMultiplayer )
				{
					Toggled = false;
					CanToggle = false;
					LeanTween.moveY ( myRect, -64f, 0.3f ).setEase ( LeanTweenType.easeOutBack );
					LeanTween.moveY ( moreOptionsRect, -30f, 0.3f ).setEase ( LeanTweenType.easeOutBack ).setOnComplete ( UnpauseGame );
				}
			}
			else
			{
				AudioManager.Instance.PlaySingle ( PopIn );

				if ( !gameConstructor.IsMultiplayer )
				{
					NewMouseTouch.Paused = true;
					HideGame.gameObject.SetActive ( true );
					LeanTween.alpha ( HideGame.rectTransform, 1f, 0.2f );
					TouchBlock.gameObject.SetActive ( true );
					PauseMenu.gameObject.SetActive ( true );
					LeanTween.alphaCanvas ( PauseMenu, 1f, 0.2f );

					if ( SkillTutoTxt != null )
						SkillTutoTxt.SetActive ( false );
				}

				Toggled = true;
				CanToggle = false;
				MoreOptions.SetActive ( true );
				// On tall screens the target is the negated AspectNormalized(571, 417), otherwise
				// -417. PauseGame runs only after the panel tween completes, so time freezes once
				// the slide has finished.
				LeanTween.moveY ( myRect, tallRatio ? - DataControl.Instance.AspectNormalized(571, 417) : -417f, 0.3f ).setEase ( LeanTweenType.easeOutBack );
				LeanTween.moveY ( moreOptionsRect, tallRatio ? - DataControl.Instance.AspectNormalized(540, 387) : -387f, 0.3f ).setEase ( LeanTweenType.easeOutBack ).setOnComplete ( PauseGame );

				SetLastWordTyped();
			}
		}

		Touched = false;
	}

	public void TouchedExit()
	{
		Touched = false;
	}

	/// <summary>
	/// Completion callback of the closing slides. It parks the info panel back at y = -1360,
	/// restores the suggest label that SuggestWord changed, hides the cover layers and releases
	/// input and the toggle lock.
	/// </summary>
	private void UnpauseGame()
	{
		if ( WordHuntMoreInfoPanel.gameObject.activeSelf )
		{
			WordHuntMoreInfoPanel.gameObject.SetActive ( false );
			WordHuntMoreInfoPanel.anchoredPosition = new Vector2 ( 0f, -1360f );
			MoreInfoIsOut = false;
			StopCoroutine ( "MoreInfoPopBtnAnimIn" );
		}

		SuggestBtnTxt.text = LangManager.instance.GetText ( "SuggestBtnTxt" );
		HideGame.gameObject.SetActive ( false );
		TouchBlock.gameObject.SetActive ( false );

		// Leaves the panel active if it was marked open again before this callback ran.
		if ( !Toggled )
			MoreOptions.SetActive ( false );

		PauseMenu.gameObject.SetActive ( false );

		CanToggle = true;
		OnPauseAnimOut = false;

		NewMouseTouch.Paused = false;
	}

	private void PauseGame()
	{
		CanToggle = true;

		if ( !gameConstructor.IsMultiplayer )
			Time.timeScale = 0f;
	}

	/// <summary>
	/// 0 resumes with a closing animation. Any positive value restores time and loads a scene: 2
	/// sets VersusMenuManager.WillAutoMatch in multiplayer or reloads singleplayerGame, and other
	/// values go to the menu scenes.
	/// </summary>
	public void ResumeFromBtn ( int WillChangeScene )
	{
		if ( !CanToggle )
			return;

		Toggled = false;
		CanToggle = false;
		// Time.timeScale carries across scene loads, so it is restored before any LoadScene below.
		Time.timeScale = 1f;

		if ( WillChangeScene > 0 )
		{
			if ( gameConstructor.IsMultiplayer )
			{
				if ( WillChangeScene.Equals ( 2 ) )
					VersusMenuManager.WillAutoMatch = true;

				gameConstructor temp = Camera.main.GetComponent<gameConstructor> ();

				if ( temp.OnMidGame() )
					VersusMenuManager.IleftMidMatch = true;

				MultiplayerController.Instance.LeaveGame ( true );

				SceneManager.LoadScene ( "multiplayerSelect" );
			}
			else
			{
				if ( WillChangeScene.Equals ( 2 ) )
					SceneManager.LoadScene ( "singleplayerGame" );
				else
				{
					// Quitting mid-game in mode 1, when the game didn't start on the last tier,
					// triggers CheckForSkillReset before the title screen loads.
					if ( gameConstructor.GameMode.Equals ( 1 ) && !gameConstructor.startedOnLastTier )
					{
						gameConstructor temp = Camera.main.GetComponent<gameConstructor> ();

						if ( temp.OnMidGame() )
							DataControl.Instance.CheckForSkillReset();
					}

					SceneManager.LoadScene ( "titlescreen" );
				}
			}
		}
		else
		{
			AudioManager.Instance.PlaySingle ( PopOut );
			OnPauseAnimOut = true;

			// The ids are stored for cancellation, and UnpauseGame runs when the panel slide ends.
			PauseMenuTween = LeanTween.alphaCanvas ( PauseMenu, 0f, 0.2f ).setIgnoreTimeScale(true).id;
			HideGameTween = LeanTween.alpha ( HideGame.rectTransform, 0f, 0.2f ).setIgnoreTimeScale ( true ).id;
			PauseBtnTween = LeanTween.moveY ( myRect, -64f, 0.3f ).setEase ( LeanTweenType.easeOutBack ).setIgnoreTimeScale ( true ).id;
			MoreOptionsPanelTween = LeanTween.moveY ( moreOptionsRect, -30f, 0.3f ).setEase ( LeanTweenType.easeOutBack ).setOnComplete ( UnpauseGame ).setIgnoreTimeScale ( true ).id;

			// Tutorial text reappears 0.1 s into the close, unless ReturnToForegroundPause cancels
			// it first.
			Invoke ( "ShowTutoTxt", 0.1f );
		}
	}

	/// <summary>
	/// Locks toggling and slides the button off to y = 70, closing the panel too if it is open.
	/// After 0.4 s, matching the longest slide, everything is deactivated.
	/// </summary>
	public void LostGame()
	{
		CanToggle = false;

		// Stops tweens on this button, such as the AnimInBtn entry slide, so they don't compete
		// with the exit slide.
		if ( LeanTween.isTweening ( gameObject ) )
			LeanTween.cancel ( gameObject );

		if ( Toggled )
		{
			Debug.LogWarning ( "game ended while pause is active!" );
			Toggled = false;

			if ( LeanTween.isTweening ( moreOptionsRect ) )
				LeanTween.cancel ( moreOptionsRect );

			LeanTween.moveY ( myRect, 70f, 0.4f ).setEase ( LeanTweenType.easeOutBack );
			LeanTween.moveY ( moreOptionsRect, -30f, 0.4f ).setEase ( LeanTweenType.easeOutBack );
		}
		else
			LeanTween.moveY ( myRect, 70f, 0.3f ).setEase ( LeanTweenType.easeInCirc );

		Invoke ( "HideObjs", 0.4f );
	}

	private void HideObjs()
	{
		MoreOptions.SetActive ( false );
		gameObject.SetActive ( false );
		HideGame.gameObject.SetActive ( false );
		PauseMenu.gameObject.SetActive ( false );
	}

	/// <summary>
	/// When open it closes through ResumeFromBtn(0); otherwise it fakes a press so TouchedUp's
	/// checks still apply.
	/// </summary>
	public void AndroidBtnPause()
	{
		if ( !CanToggle )
			return;

		if ( Toggled )
			ResumeFromBtn ( 0 );
		else
		{
			Touched = true;
			TouchedUp();
		}
	}

	/// <summary>
	/// Pauses instantly, with no tweens, when the panel isn't open. A running close animation is
	/// cancelled and the lock released first.
	/// </summary>
	public void ReturnToForegroundPause ( bool withAnim )
	{
		if ( !Toggled )
		{
			if ( !CanPause && Time.timeScale < 0.5f )
				return;

			if ( OnPauseAnimOut )
			{
				LeanTween.cancel ( PauseMenuTween );
				LeanTween.cancel ( HideGameTween );
				LeanTween.cancel ( PauseBtnTween );
				LeanTween.cancel ( MoreOptionsPanelTween );

				if ( IsInvoking ( "ShowTutoTxt" ) )
					CancelInvoke ( "ShowTutoTxt" );

				OnPauseAnimOut = false;
				CanToggle = true;
			}

			Toggled = true;
			MoreOptions.SetActive ( true );

			NewMouseTouch.Paused = true;
			HideGame.gameObject.SetActive ( true );
			// Set straight to an opaque dark grey because no fade runs here.
			HideGame.color = new Color32 ( 25, 25, 25, 255 );
			TouchBlock.gameObject.SetActive ( true );
			PauseMenu.gameObject.SetActive ( true );
			PauseMenu.alpha = 1f;

			if ( SkillTutoTxt != null )
				SkillTutoTxt.SetActive ( false );

			// Jumps straight to the open positions. Tall screens use AspectNormalized(530, 417)
			// and (500, 387) here, and x is set to -370.
			myRect.anchoredPosition = new Vector2 ( -370f, tallRatio ? - DataControl.Instance.AspectNormalized(530, 417) : -417f );
			moreOptionsRect.anchoredPosition = new Vector2 ( 0f, tallRatio ? - DataControl.Instance.AspectNormalized(500, 387) : -387f );

			SetLastWordTyped ();
			// Freezes time in multiplayer too, unlike PauseGame.
			Time.timeScale = 0f;
		}
	}

	/// <summary>
	/// The tap sound plays even when locked. UnpauseGame puts the original label back.
	/// </summary>
	public void SuggestWord()
	{
		AudioManager.Instance.AudioTouch();

		if ( !CanToggle )
			return;

		DataControl.Instance.AddToSuggestions();
		SuggestBtnTxt.text = LangManager.instance.GetText ( "SuggestedBtnTxt" );
	}

	private void toggleTrue()
	{
		CanToggle = true;
	}

	/// <summary>
	/// Slides the info panel from off-screen up to y = -240 with real-time tweens and starts the
	/// repeating button pulse.
	/// </summary>
	public void MoreInfoSuggestIn()
	{
		if ( !CanToggle )
			return;

		CanToggle = false;
		MoreInfoIsOut = true;
		loopedOnce = false;

		WordHuntMoreInfoPanel.gameObject.SetActive ( true );
		LeanTween.moveY ( WordHuntMoreInfoPanel, -240f, 0.3f ).setEase ( LeanTweenType.easeOutCubic ).setOnComplete ( toggleTrue ).setIgnoreTimeScale ( true );
		AudioManager.Instance.PlaySingle ( PopIn );

		StartCoroutine ( "MoreInfoPopBtnAnimIn" );
	}

	public void MoreInfoSuggestOut()
	{
		if ( !CanToggle )
			return;

		CanToggle = false;
		MoreInfoIsOut = false;

		StopCoroutine ( "MoreInfoPopBtnAnimIn" );

		LeanTween.moveY ( WordHuntMoreInfoPanel, -1360f, 0.3f ).setEase ( LeanTweenType.easeInCubic ).setOnComplete ( DisableMoreInfo ).setIgnoreTimeScale ( true );
		AudioManager.Instance.PlaySingle ( PopOut );
	}

	private void DisableMoreInfo()
	{
		WordHuntMoreInfoPanel.gameObject.SetActive ( false );
		CanToggle = true;
	}

	/// <summary>
	/// Each run pulses the button to 1.1 scale for 0.25 s and back, then restarts itself 2.4 s
	/// later while MoreInfoIsOut holds. Real-time waits keep it going while timeScale is 0.
	/// </summary>
	private IEnumerator MoreInfoPopBtnAnimIn()
	{
		if ( !loopedOnce )
		{
			yield return CoroutineUtilities.WaitForRealTime ( 2.4f );
			loopedOnce = true;
		}

		if ( !MoreInfoIsOut )
			yield break;

		LeanTween.scale ( WordHunterPanelBtn, new Vector3 ( 1.1f, 1.1f, 1.1f ), 0.25f ).setEase ( LeanTweenType.easeInOutQuart ).setIgnoreTimeScale ( true ).setOnComplete ( MoreInfoPopBtnAnimOut );

		yield return CoroutineUtilities.WaitForRealTime ( 2.4f );

		if ( MoreInfoIsOut )
			StartCoroutine ( "MoreInfoPopBtnAnimIn" );
	}

	private void MoreInfoPopBtnAnimOut()
	{
		LeanTween.scale ( WordHunterPanelBtn, Vector3.one, 0.25f ).setEase ( LeanTweenType.easeInOutQuart ).setIgnoreTimeScale ( true );
	}

	private void ShowTutoTxt()
	{
		if ( SkillTutoTxt != null )
			SkillTutoTxt.SetActive ( true );
	}

	/// <summary>
	/// Rebuilds the label only when the upper-cased last word changed. For example, "cat" becomes
	/// "&lt;i&gt;C A T&lt;/i&gt;", with spaces between the letters and italic tags; "-" is shown as
	/// is.
	/// </summary>
	private void SetLastWordTyped()
	{
		if ( LastWordTxt != DataControl.Instance.LastWordSent.ToUpper() )
		{
			LastWordTxt = DataControl.Instance.LastWordSent.ToUpper();

			if ( LastWordTxt != "-" )
			{
				LastWordFormatted = "<i>";

				for ( int i = 0; i < LastWordTxt.Length; i++ )
				{
					LastWordFormatted += LastWordTxt [i];

					if ( i < LastWordTxt.Length - 1 )
						LastWordFormatted += " ";
				}

				LastWordFormatted += "</i>";
			}
			else
				LastWordFormatted = "-";

			lastWord.text = LastWordFormatted;
		}
	}
}
