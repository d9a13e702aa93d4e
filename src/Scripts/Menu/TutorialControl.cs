/*
 * Runs a four-slide tutorial, first showing a language picker when neither the TutoLang nor the
 * FirstRun preference shows a previous pass. CanChange is the shared input gate: GoToNewSlide
 * clears it, fades FadePanel to opaque and starts a named blend-in coroutine, which waits out that
 * fade, rebuilds the slide's tiles, texts and hand, then sets CanChange again. SlideNum 5 ends the
 * tutorial, loading the menu or the solo scene. Choosing a language downloads its bundle if
 * needed, switches language and reloads the Tutorial scene. TutorialLineAnim objects join the
 * Lines list through SubscribeLine and are driven from slides 1 and 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialControl : MonoBehaviour
{
	public CanvasGroup FadePanel;
	public GameObject FallTile01;
	public GameObject FallTile02;
	public GameObject FallTile03;
	public GameObject FallTile04;
	public GameObject Hand;
	public GameObject IntroPanel;
	public GameObject BackBtn;
	public CanvasGroup Text01;
	public CanvasGroup Text02;
	public TMPro.TextMeshProUGUI NextBtn;
	public LangSelectScript LangSelectPanel;
	private CanvasGroup LangSelectCanvas;

	private TMPro.TextMeshProUGUI Text01Txt;
	private TMPro.TextMeshProUGUI Text02Txt;

	public int SlideNum;
	private bool CanChange;
	private bool LangPanelOut;

	private Animator HandAnimator;
	private TutoralHandScript HandScript;
	private List<TutorialLineAnim> Lines = new List<TutorialLineAnim>();

	private int curLang;
	private int LangToLoad;
	public GameObject Dots;

	void Start()
	{
		int FirstRun = PlayerPrefs.GetInt("TutoLang", 0);
		// -1 matches no language index, so ChangeLangBtn's same-language check rejects nothing
		// until StartTutorial reads the real language.
		curLang = -1;
		if (FirstRun.Equals(0) && PlayerPrefs.GetInt("FirstRun", 1) < 2)
		{
			// The user is running the game for the first time. So, we must ask
			// about the preferred language and show the tutorial afterwards.
			LangSelectCanvas = LangSelectPanel.GetComponent<CanvasGroup>();
			LangSelectPanel.gameObject.SetActive(true);
			LangSelectPanel.InitPanel(false, 0);
			// Hidden while the picker is up; Slide01BlendIn shows it again.
			NextBtn.gameObject.SetActive(false);
			// CanChange becomes true only when this fade completes, so language buttons do nothing
			// during the 0.5 s delay and the 0.2 s fade.
			LeanTween.alphaCanvas(LangSelectCanvas, 1f, 0.2f).setDelay(0.5f)
				.setOnComplete(ShowLangPanelEnd);
			LangPanelOut = true;
		}
		else
			StartTutorial();
		// These lookups run after StartTutorial, which is fine because StartTutorial only touches
		// CanvasGroups and transforms; the cached components are first used by slide coroutines
		// started by later taps.
		Text01Txt = Text01.gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		Text02Txt = Text02.gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		HandAnimator = Hand.GetComponent<Animator>();
		HandScript = Hand.GetComponent<TutoralHandScript>();
	}

	private void ShowLangPanelEnd()
	{
		CanChange = true;
	}

	private void StartTutorial()
	{
		// The overlay clears after 0.2 s and both intro texts appear after 1 s, while IntroSlide
		// keeps taps blocked for 0.8 s.
		LeanTween.alphaCanvas(FadePanel, 0f, 0.2f).setDelay(0.2f);
		LeanTween.alphaCanvas(Text01, 1f, 0.2f).setDelay(1f);
		LeanTween.alphaCanvas(Text02, 1f, 0.2f).setDelay(1f);
		StartCoroutine(IntroSlide());
		// 0 is the intro slide, so the first Next press moves to slide 1.
		SlideNum = 0;

		// Move line in first scene slightly
		curLang = DataControl.Instance.GetLang();
		if (curLang.Equals((int)LangIndex.VIE))
			Text02.transform.localPosition = new Vector3(0, 345, 0);
	}

	/// <summary>
	/// Each line registers from its own Start; nothing removes entries, so the list keeps every
	/// registered line.
	/// </summary>
	public void SubscribeLine(TutorialLineAnim t)
	{
		Lines.Add(t);
	}

	public void GoToNewSlide(bool next)
	{
		AudioManager.Instance.AudioTouch();
		// The touch sound plays even for presses that the gate then ignores.
		if (!CanChange)
			return;
		CanChange = false;

		// Back never goes below slide 1: on slide 0 or 1 a back press just reopens the gate and
		// returns. Example: SlideNum 2 and back gives 1 and Slide01BlendIn; SlideNum 1 and back
		// changes nothing.
		if (next)
			SlideNum++;
		else if (SlideNum > 1)
			SlideNum--;
		else if (!next)
		{
			CanChange = true;
			return;
		}

		HandAnimator.speed = 1;
		// Cases 1–4 stop all coroutines first so a looping Slide01 or an unfinished blend-in from
		// the previous slide cannot keep moving objects. The 0.2 s fade to opaque matches the 0.2
		// s wait at the start of each blend-in.
		switch (SlideNum)
		{
			case 1:	// 1st scene.
				StopAllCoroutines();
				LeanTween.alphaCanvas(FadePanel, 1f, 0.2f);
				StartCoroutine("Slide01BlendIn");
				break;
			case 2: // 2nd scene.
				StopAllCoroutines();
				LeanTween.alphaCanvas(FadePanel, 1f, 0.2f);
				StartCoroutine("Slide02BlendIn", next);
				break;
			case 3: // 3rd scene.
				StopAllCoroutines();
				LeanTween.alphaCanvas(FadePanel, 1f, 0.2f);
				StartCoroutine("Slide03BlendIn", next);
				break;
			case 4: // 4th scene.
				StopAllCoroutines();
				// The ping-pong fades the panel in and back out by itself, which is why
				// Slide04BlendIn has no fade-out of its own.
				LeanTween.alphaCanvas(FadePanel, 1f, 0.2f).setRepeat(2).setLoopPingPong();
				StartCoroutine("Slide04BlendIn");
				break;
			// CanChange stays false from here on, so no further press is accepted; EndTutorial
			// runs 0.3 s later, once the 0.2 s fade has finished.
			case 5: // End of tutorial.
				LeanTween.alphaCanvas(FadePanel, 1f, 0.2f);
				Invoke(nameof(EndTutorial), 0.3f);
				break;
		}
	}

	private IEnumerator IntroSlide()
	{
		yield return new WaitForSeconds(0.8f);
		CanChange = true;
	}

	private void EndTutorial()
	{
		// An existing TutoEnded key means the tutorial was finished before, so it returns to the
		// menu; otherwise it records completion and preloads the solo scene.
		if (PlayerPrefs.HasKey("TutoEnded"))
		{
			MainMenuHandler.FromMenu = false;
			SceneManager.LoadScene((int)Scenario.MENU);
		}
		else
		{
			PlayerPrefs.SetInt("TutoEnded", 1);
			AsyncOperation asyncLoad = SceneManager.LoadSceneAsync((int)Scenario.SOLO);
			// Holding activation keeps the loaded scene from replacing this one until the word
			// data has finished loading.
			asyncLoad.allowSceneActivation = false;
			StartCoroutine(WaitForLoadedWords(asyncLoad));
		}
	}

	private IEnumerator WaitForLoadedWords(AsyncOperation op)
	{
		while (DataControl.Instance.LoadingWords)
			yield return new WaitForSeconds(0.1f);
		op.allowSceneActivation = true;
	}

	private IEnumerator Slide01BlendIn()
	{
		yield return new WaitForSeconds(0.2f);
		// cancelAll stops every running LeanTween tween, including line animations and the panel
		// fade, before the slide is rebuilt.
		LeanTween.cancelAll();
		LeanTween.alphaCanvas(FadePanel, 0f, 0.2f);
		// Hand changes.
		IntroPanel.SetActive(false);
		BackBtn.SetActive(false);
		// Lines hidden by slide 2 come back here, so slide 1 looks the same whether reached from
		// the intro or from slide 2.
		for (int i = 0; i < Lines.Count; i++)
			Lines[i].gameObject.SetActive(true);
		Hand.SetActive(false);
		HandScript.Slide1In();
		// Reset stuff.
		FallTile01.transform.parent.gameObject.SetActive(false);
		FallTile02.transform.parent.gameObject.SetActive(false);
		FallTile03.transform.parent.gameObject.SetActive(false);
		FallTile04.transform.parent.gameObject.SetActive(false);
		FallTile01.transform.localScale = Vector3.one;
		FallTile02.transform.localScale = Vector3.one;
		FallTile03.transform.localScale = Vector3.one;
		FallTile04.transform.localScale = Vector3.one;
		FallTile01.transform.parent.position = new Vector3(-1.7f, 5.7f, 0f);
		FallTile02.transform.parent.position = new Vector3(0.34f, 5.7f, 0f);
		FallTile03.transform.parent.position = new Vector3(1.7f, 5.7f, 0f);
		FallTile04.transform.parent.position = new Vector3(2.38f, 5.7f, 0f);
		Text01.alpha = 0;
		Text02.alpha = 0;
		Text01.transform.localPosition = new Vector3(0, 413, 0);
		if (curLang.Equals((int)LangIndex.VIE))
			Text02.transform.localPosition = new Vector3(0, 324, 0);
		else Text02.transform.localPosition = new Vector3(0, 291, 0);
		Text01Txt.text = LangManager.instance.GetText("SoloTutoS1T1");
		Text02Txt.text = LangManager.instance.GetText("SoloTutoS1T2");
		LeanTween.alphaCanvas(Text01, 1f, 0.2f).setDelay(1f);
		// Slide01 runs on its own, also sets CanChange at 0.8 s and keeps looping after this
		// coroutine ends.
		StartCoroutine("Slide01");
		// On the first visit the button is still hidden from the picker; otherwise only its colour
		// is reset.
		if (!NextBtn.gameObject.activeSelf)
			NextBtn.gameObject.SetActive(true);
		else if (NextBtn.color != Color.white)
			NextBtn.color = Color.white;
		yield return new WaitForSeconds(0.6f);
		CanChange = true;
	}

	private IEnumerator Slide01()
	{
		// One cycle lasts 0.8 + 0.6 + 3 × 0.2 + 0.8 + 4 = 6.8 s, plus 0.25 s in LoopSlide1, so the
		// slide repeats about every 7.05 s.
		yield return new WaitForSeconds(0.8f); // Change hand anim.
		CanChange = true;
		yield return new WaitForSeconds(0.6f); // Let's tiles fall.
		// Tiles appear in the order 1, 3, 2, 4, 0.2 s apart.
		FallTile01.transform.parent.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		FallTile03.transform.parent.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		FallTile02.transform.parent.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		FallTile04.transform.parent.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.8f); // Show text.
		LeanTween.alphaCanvas(Text02, 1f, 0.2f);
		for (int i = 0; i < Lines.Count; i++)
			Lines[i].AnimIn();

		yield return new WaitForSeconds(4f);
		// Restarts only while still on slide 1, since moving to slide 5 does not stop coroutines.
		if (SlideNum.Equals(1))
			StartCoroutine("LoopSlide1");
	}

	private IEnumerator LoopSlide1()
	{
		LeanTween.scale(FallTile01, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
		LeanTween.scale(FallTile02, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
		LeanTween.scale(FallTile03, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
		LeanTween.scale(FallTile04, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
		// The 0.25 s wait lets the 0.2 s shrink finish before the tiles are hidden and their scale
		// is reset.
		yield return new WaitForSeconds(0.25f);
		// Reset stuff.
		FallTile01.transform.parent.gameObject.SetActive(false);
		FallTile02.transform.parent.gameObject.SetActive(false);
		FallTile03.transform.parent.gameObject.SetActive(false);
		FallTile04.transform.parent.gameObject.SetActive(false);
		FallTile01.transform.localScale = Vector3.one;
		FallTile02.transform.localScale = Vector3.one;
		FallTile03.transform.localScale = Vector3.one;
		FallTile04.transform.localScale = Vector3.one;
		FallTile01.transform.parent.position = new Vector3(-1.7f, 5.7f, 0f);
		FallTile02.transform.parent.position = new Vector3(0.34f, 5.7f, 0f);
		FallTile03.transform.parent.position = new Vector3(1.7f, 5.7f, 0f);
		FallTile04.transform.parent.position = new Vector3(2.38f, 5.7f, 0f);
		StartCoroutine("Slide01");
	}

	private IEnumerator Slide02BlendIn(bool next)
	{
		yield return new WaitForSeconds(0.2f);
		LeanTween.cancelAll();
		LeanTween.alphaCanvas(FadePanel, 0f, 0.2f);
		// Coming forward hides the slide-1 lines and resets them; coming back from slide 3 hides
		// the hand and reactivates the tiles, since slide 3 can deactivate FallTile02.
		if (next)
		{
			for (int i = 0; i < Lines.Count; i++)
			{
				Lines[i].gameObject.SetActive(false);
				Lines[i].RsetPos();
			}
		}
		else
		{
			Hand.SetActive(false);
			HandScript.BackToScene2();
			FallTile01.SetActive(true);
			FallTile02.SetActive(true);
			FallTile03.SetActive(true);
			FallTile04.SetActive(true);
		}
		BackBtn.SetActive(true);
		// Tiles are placed straight at their resting positions instead of being revealed from the
		// top.
		FallTile01.transform.parent.position = new Vector3(-1.7f, -2.1f, 0f);
		FallTile02.transform.parent.position = new Vector3(0.34f, -2.1f, 0f);
		FallTile03.transform.parent.position = new Vector3(1.7f, -0.07f, 0f);
		FallTile04.transform.parent.position = new Vector3(2.38f, 2.73f, 0f);
		FallTile01.transform.localScale = Vector3.one;
		FallTile02.transform.localScale = Vector3.one;
		FallTile03.transform.localScale = Vector3.one;
		FallTile04.transform.localScale = Vector3.one;
		FallTile01.transform.parent.gameObject.SetActive(true);
		FallTile02.transform.parent.gameObject.SetActive(true);
		FallTile03.transform.parent.gameObject.SetActive(true);
		FallTile04.transform.parent.gameObject.SetActive(true);
		Text01.alpha = 0;
		Text02.alpha = 0;
		Text01.transform.localPosition = new Vector3(0, 370, 0);
		if (curLang.Equals((int)LangIndex.VIE))
			Text02.transform.localPosition = new Vector3(0, 245, 0);
		else
			Text02.transform.localPosition = new Vector3(0, 206, 0);
		yield return new WaitForSeconds(0.6f);
		// The gate reopens before the texts fade in, so a quick press can leave this slide during
		// the fade.
		CanChange = true;
		Text01Txt.text = LangManager.instance.GetText("SoloTutoS2T1");
		Text02Txt.text = LangManager.instance.GetText("SoloTutoS2T2");
		LeanTween.alphaCanvas(Text01, 1f, 0.2f);
		LeanTween.alphaCanvas(Text02, 1f, 0.2f);
		StartCoroutine("Slide02");
	}
	
	private IEnumerator Slide02()
	{
		yield return new WaitForSeconds(1.5f);
		// If the player leaves within 1.5 s, this is stopped and the hand stays hidden;
		// Slide03BlendIn reactivates it.
		Hand.SetActive(true);
	}

	private IEnumerator Slide03BlendIn(bool next)
	{
		yield return new WaitForSeconds(0.2f);
		if (!Hand.gameObject.activeInHierarchy)
			Hand.gameObject.SetActive(true);
		LeanTween.cancelAll();
		LeanTween.alphaCanvas(FadePanel, 0f, 0.2f);
		// Returning from slide 4 plays the back trigger and restores the Next label that slide 4
		// replaced with the end label.
		if (!next)
		{
			FallTile02.SetActive(false);
			HandAnimator.SetTrigger("BackTo3");
			HandScript.BackToScene3();
			NextBtn.text = LangManager.instance.GetText("SoloTutoNextBtn");
		}
		else
		{
			HandAnimator.SetTrigger("GoTo3");
			HandScript.Slide3In();
		}
		Text01.transform.localPosition = new Vector3(0, 370, 0);
		if (curLang.Equals((int)LangIndex.VIE))
			Text02.transform.localPosition = new Vector3(0, 275, 0);
		else
			Text02.transform.localPosition = new Vector3(0, 206, 0);
		// Text02 stays hidden here; Slide3TxtIn fills it and fades it in.
		Text01.alpha = 0;
		Text02.alpha = 0;
		Text01Txt.text = LangManager.instance.GetText("SoloTutoS3T1");
		yield return new WaitForSeconds(0.6f);
		CanChange = true;
		LeanTween.alphaCanvas(Text01, 1f, 0.2f);
	}

	/// <summary>
	/// Has no cancelAll and no panel fade, relying on case 4's ping-pong to bring the panel back.
	/// </summary>
	private IEnumerator Slide04BlendIn()
	{
		yield return new WaitForSeconds(0.2f);
		NextBtn.text = LangManager.instance.GetText("SoloTutoEndBtn");
		HandAnimator.SetTrigger("GoTo4");
		HandScript.Slide4In();
		Text01.alpha = 0;
		Text02.alpha = 0;
		Text01Txt.text = LangManager.instance.GetText("SoloTutoS4T1");
		Text01.transform.localPosition = new Vector3(0, 414, 0);
		if (curLang.Equals((int)LangIndex.VIE))
			Text02.transform.localPosition = new Vector3(0, 320, 0);
		else
			Text02.transform.localPosition = new Vector3(0, 325, 0);
		yield return new WaitForSeconds(0.6f);
		CanChange = true;
		LeanTween.alphaCanvas(Text01, 1f, 0.2f);
		// The second text and the hand's bomb step follow 1.4 s after the first text starts fading
		// in.
		yield return new WaitForSeconds(1.4f);
		HandScript.bombStep();
		Text02Txt.text = LangManager.instance.GetText("SoloTutoS4T2");
		LeanTween.alphaCanvas(Text02, 1f, 0.2f);
	}

	public void Slide3TxtIn()
	{
		Text02Txt.text = LangManager.instance.GetText("SoloTutoS3T2");
		LeanTween.alphaCanvas(Text02, 1f, 0.2f);
	}

	#region Language selection

	public void ChangeLangBtn(int flag)
	{
		// A press equal to the current language is ignored, and while CanChange is false every
		// press is ignored, so only one download or switch runs at a time.
		if (!CanChange || curLang.Equals(flag))
			return;
		CanChange = false;
		switch (flag)
		{
			case -2:
				if (LangPanelOut) CloseLangPanel();
				break;
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				AudioManager.Instance.AudioTouch();
				LangToLoad = flag;
				// DownloadedLangs needs at least 7 entries to be indexed by 0–6; otherwise the
				// choice is treated like a failed download.
				if (DataControl.Instance.DownloadedLangs == null ||
					DataControl.Instance.DownloadedLangs.Length < 7 ||
					LangToLoad < 0 ||
					LangToLoad > 6
				)
					BundleDownloadResult(false);
				else
				{
					if (!DataControl.Instance.DownloadedLangs[LangToLoad])
					{
						// Bundle is downloading, must wait until done.
						LangSelectPanel.ChangeLangState(flag, (int)BundleState.DOWNLOADING);
						// BundleDownloadResult is the completion callback and decides whether the
						// language switch goes ahead.
						DataControl.Instance.StartBundleDownload(LangToLoad, BundleDownloadResult);
					}
					else
					{
						LangSelectPanel.ChangeLangState(LangToLoad, (int)BundleState.CHANGING_LANG);
						StartCoroutine(LoadLangAndRestart());
					}
				}
				break;
		}
	}

	private void BundleDownloadResult(bool success)
	{
		// Success marks the entry done and switches; failure marks it as an error and reopens the
		// gate so the player can pick again.
		if (success)
		{
			LangSelectPanel.ChangeLangState(LangToLoad, (int)BundleState.DONE);
			StartCoroutine(LoadLangAndRestart());
		}
		else
		{
			LangSelectPanel.ChangeLangState(LangToLoad, (int)BundleState.ERROR);
			CanChange = true;
		}
	}

	private void CloseLangPanel()
	{
		CanChange = true;
	}

	private IEnumerator LoadLangAndRestart()
	{
		yield return new WaitForSeconds(0.25f);
		// Shows the dots and fades the picker out before the language switch starts.
		Dots.SetActive(true);
		LeanTween.alphaCanvas(LangSelectCanvas, 0f, 0.2f);
		yield return new WaitForSeconds(0.25f);
		// Setting TutoLang to 1 makes the reloaded scene's Start skip the picker and call
		// StartTutorial.
		PlayerPrefs.SetInt("TutoLang", 1);
		DataControl.Instance.ChangeLang(LangToLoad);
		// Gives ChangeLang a frame before the loading flags are polled every 0.1 s.
		yield return null;
		while (LangManager.Loading || DataControl.Instance.StackingWordLoads)
			yield return new WaitForSeconds(0.1f);
		SceneManager.LoadScene("Tutorial");
	}
	#endregion
}
