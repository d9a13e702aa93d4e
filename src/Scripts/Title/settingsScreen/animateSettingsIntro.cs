/*
 * Slides a settings button in from x -1120 at startup and back out on exit, with a delay picked
 * from the object's name so the buttons move in a staggered cascade.
 */
using UnityEngine;
using System.Collections;

public class animateSettingsIntro : MonoBehaviour 
{
	bool IsVibrate = false;
	float delay;

	public AudioClip SetIntroSound;
	public AudioClip SetOutroSound;
	private float posY;

	// Use this for initialization
	void Start () 
	{
		posY = this.gameObject.GetComponent<RectTransform>().localPosition.y;
		// Keeps the current y and places the button off-screen at x -1120.
		this.gameObject.GetComponent<RectTransform> ().localPosition = new Vector3 (-1120, posY, 0);
		// Each listed name is 0.1 s later than the one before, and any other name keeps a delay of
		// 0.
		switch (this.gameObject.name) 
		{
		case "tilesButton":
			delay = 0;
			StartCoroutine ("PlayAudio", 1);
			break;
		case "audioButton":
			delay = .1f;
			break;
		case "vibrationBtn":
			delay = .2f;
			IsVibrate = true;
			break;
		case "accountsBtn":
			delay = .3f;
			break;
		case "privacyBtn":
			delay = .4f;
			break;
		case "ResetBtn":
			delay = .5f;
			break;
		}
       
           
     
        // The vibration button comes to rest at x 2, and every other button at x 0.
        LeanTween.moveLocalX (this.gameObject, IsVibrate ? 2: 0, .3f).setDelay(delay).setEase (LeanTweenType.easeOutBack);

	}
	
	public void AnimateForExit()
	{
		// The exit uses the same delay, so the buttons leave in the same staggered order as they
		// entered.
		LeanTween.moveLocalX (this.gameObject, -1120, .3f).setDelay(delay).setEase (LeanTweenType.easeInBack);
		if (this.gameObject.name.Equals ("ResetBtn"))
		{
			// Only the reset button closes its popup, and only when that popup is showing.
			if (this.GetComponent<SettingsPanelCall> ().PopupBlock.gameObject.activeSelf)
			{
				this.GetComponent<SettingsPanelCall> ().PopupBlock.GetComponent<SettingsPopupBlocker> ().AndroidBack ();
			}
		}
	}

	private IEnumerator PlayAudio(int i)
	{

		yield break;
	}
}
