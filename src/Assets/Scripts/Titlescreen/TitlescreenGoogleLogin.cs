/*
 * Drives a link/unlink button for the player's sign-in. Start shows the unlink or connect label
 * from the current authentication state. A release signs out, or shows a waiting label and starts
 * sign-in, which reports back through UpdateButon to set the label and color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TitlescreenGoogleLogin : MonoBehaviour {

	public TextMeshProUGUI MyTxt;
	Image MyImg;
	bool clicked;
	bool clickable = true;
	Color32 ColorOn = new Color32(166,190,111,255);

	// Use this for initialization
	void Start () {
		MyImg = GetComponent<Image> ();
		if (MultiplayerController.Instance.IsAuthenticated()) {
			MyTxt.text = LangManager.instance.GetText ("SettingsUnlinkBtn");
			MyImg.color = ColorOn;
		} else
			MyTxt.text = LangManager.instance.GetText ("SettingsConnectBtn");
	}

	public void OnPointerDown(){
		clicked = true;
	}

	public void OnPointerUp(){
		AudioManager.Instance.AudioTouch();
		// A release counts only if the press began here and the pointer did not leave first;
		// ReClickable ends the 0.5 s lockout.
		if (clicked && clickable){
			clickable = false;
			Invoke("ReClickable", 0.5f);
			if (MultiplayerController.Instance.IsAuthenticated()){
				MultiplayerController.Instance.GoogleSignOut();
				MyTxt.text = LangManager.instance.GetText ("SettingsConnectBtn");
				MyImg.color = Color.gray;
			}else{
				// This label stays until SocialSignIn calls UpdateButon with the result.
				MyTxt.text = LangManager.instance.GetText ("SettingsWaitingBtn");
				MultiplayerController.Instance.SocialSignIn(UpdateButon);
			}
		}
	}

	public void OnPointerExit(){
		clicked = false;
	}

	void ReClickable(){
		clickable = true;
	}

	public void UpdateButon(bool signed){
		MyTxt.text = signed ? LangManager.instance.GetText ("SettingsUnlinkBtn") : LangManager.instance.GetText ("SettingsConnectBtn");
		MyImg.color = signed ? ColorOn : Color.gray; 
	}
	
}
