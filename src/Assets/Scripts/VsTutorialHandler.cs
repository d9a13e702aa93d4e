/*
 * Runs a four-slide versus tutorial. BtnPressed fades FadePanel to opaque, and on completion
 * SlideSwap changes text, sprites, covers and the pause button for the target slide. It then fades
 * back, and SwapEnd re-enables input, so CanChangeSlide blocks presses for the whole fade cycle.
 * Pressing next on slide 4 leaves the tutorial, loading scene 2 while VsTuto is 1 and scene 1
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class VsTutorialHandler : MonoBehaviour {

	public Sprite Slide01, Slide02, Slide03, Slide04;
	public Image TutoImg, ExtraCoverTop, ExtraCoverBottom;
	public RectTransform FadePanel;
	public TextMeshProUGUI Prev, Next, TopTxt, BottomTxt;

	private RectTransform TopTxtRect;

	public GameObject pauseBtn;

	private int CurSlide;
	private bool CanChangeSlide, isNext;

	void Start () {

		LeanTween.alpha (FadePanel, 0, 0.6f);

		CanChangeSlide = true;

		CurSlide = 1;

		TopTxtRect = TopTxt.GetComponent<RectTransform> ();

		// VsTuto stays 1 until the tutorial is finished once, when SlideSwap sets it to 2.
		if (!PlayerPrefs.HasKey ("VsTuto")) {
			PlayerPrefs.SetInt ("VsTuto", 1);
		}

		// Language 0 keeps the text already on TopTxt; any other language loads the localized
		// first-slide text.
		if (!DataControl.Instance.GetLang().Equals(0)) {
			TopTxt.text = LangManager.instance.GetText ("VsTutoSlide1Top");
		}
	}

	public void BtnPressed (bool n) {

		if (!CanChangeSlide) {
			return;
		}

		// Going back does nothing on the first slide.
		if (CurSlide.Equals (1) && !n) {
			return;
		}

		isNext = n;
		CanChangeSlide = false;
		LeanTween.alpha (FadePanel, 1, 0.2f).setOnComplete (SlideSwap);
	}

	void SlideSwap () {

		if (isNext && CurSlide.Equals (4)) {
			if (PlayerPrefs.GetInt ("VsTuto", 1).Equals (1)) {
				PlayerPrefs.SetInt ("VsTuto", 2);
				SceneManager.LoadScene (2);
			} else {
				SceneManager.LoadScene (1);
			}
			return;
		}

		//Change Texts and Images
		switch (CurSlide) {
		case 1:
			if (isNext) {
				TopTxt.text = LangManager.instance.GetText ("VsTutoSlide2Top");
				TutoImg.sprite = Slide02;
				TopTxtRect.anchoredPosition = new Vector2(0f, 335f);
			}
			break;
		case 2:
			if (isNext) {
				TopTxt.text = LangManager.instance.GetText ("VsTutoSlide3Top");
				TutoImg.sprite = Slide03;
			} else {
				TopTxt.text = LangManager.instance.GetText ("VsTutoSlide1Top");
				TutoImg.sprite = Slide01;
				TopTxtRect.anchoredPosition = new Vector2(0f, 293f);
			}
			break;
		case 3:
			if (isNext) {
				TopTxt.text = LangManager.instance.GetText ("VsTutoSlide4Top");
				BottomTxt.text = LangManager.instance.GetText ("VsTutoSlide4Down");
				ExtraCoverTop.color = new Color32 (45, 45, 45, 255);
				ExtraCoverBottom.color = new Color32 (45, 45, 45, 255);
				pauseBtn.SetActive (false);
				TopTxtRect.anchoredPosition = new Vector2 (0f, 588f);
			} else {
				TopTxt.text = LangManager.instance.GetText ("VsTutoSlide2Top");
				TutoImg.sprite = Slide02;
				TopTxtRect.anchoredPosition = new Vector2(0f, 335f);
			}
			break;
		case 4:
			if (isNext) {
				
			} else {
				TopTxt.text = LangManager.instance.GetText ("VsTutoSlide3Top");
				ExtraCoverTop.color = new Color32 (35, 35, 35, 255);
				ExtraCoverBottom.color = new Color32 (35, 35, 35, 255);
				pauseBtn.SetActive (true);
				TopTxtRect.anchoredPosition = new Vector2(0f, 335f);
			}
			break;
		}

		//Enable Buttons
		if (isNext) {
			CurSlide++;
			if (CurSlide.Equals (2)) {
				Prev.gameObject.SetActive (true);
			} else if (CurSlide.Equals (4)) {
				Next.text = LangManager.instance.GetText ("SoloTutoEndBtn");
				BottomTxt.gameObject.SetActive (true);
				TutoImg.sprite = Slide04;
			}
		} else {
			CurSlide--;
			if (CurSlide.Equals (1)) {
				Prev.gameObject.SetActive (false);
			} else if (CurSlide.Equals (3)) {
				Next.text = LangManager.instance.GetText ("SoloTutoNextBtn");
				BottomTxt.gameObject.SetActive (false);
				TutoImg.sprite = Slide03;
			}
		}

		LeanTween.alpha (FadePanel, 0, 0.2f).setOnComplete (SwapEnd);
	}

	void SwapEnd () {
		CanChangeSlide = true;
	}
}
