/*
 * Applies the Clear theme to a versus-select screen: when the saved themeMode preference is 1, it
 * swaps both buttons and the popup to the Clear sprites and tints their texts and dots dark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VersusSelectTheme : MonoBehaviour {

	private int theme;

	public Image Btn1, Btn2, Pop;
	public Text Btn1Txt, Btn2Txt, PopTxt, Dot1, Dot2, Dot3, PopBtn;
	public Sprite BtnClear, PressBtnClear, PopBgClear;
	/// <summary>
	/// Near-black tint used for every text and dot in the Clear theme.
	/// </summary>
	private Color Dark = new Color (0.1f, 0.1f, 0.1f);

	void Start () {
		theme = PlayerPrefs.GetInt ("themeMode", 0);
		if (theme == 1) {
			StartCoroutine ("PutClear");
		}
	}

	IEnumerator PutClear () {
		yield return null;
		Btn1.sprite = BtnClear;
		Btn2.sprite = BtnClear;
		Pop.sprite = PopBgClear;

		Btn1Txt.color = Dark;
		Btn2Txt.color = Dark;
		PopTxt.color = Dark;

		Dot1.color = Dark;
		Dot2.color = Dark;
		Dot3.color = Dark;

		PopBtn.color = Dark;
	}
}
