/*
 * Animates a tank's entrance and exit. Start records the cannons' resting local positions, mutes
 * sound if the saved setting is off and hides the object. AnimateIn grows the turret and slides
 * the cannons out from the origin back to those positions, switching from the entrance clip to the
 * motor clip and then showing the bullet image. AnimateOut pulls the cannons back to the origin
 * after a second, and TankFireAudio plays the shot clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TankAnimation : MonoBehaviour {

	public GameObject Turret;
	public GameObject Cannon1;
	public GameObject Cannon2;
	public GameObject MuzzleFlash;
	public Image ShowBullet;

	/// <summary>
	/// Captured in Start because AnimateIn zeroes the cannon positions before tweening back to
	/// these.
	/// </summary>
	private Vector3 C1Pos;
	private Vector3 C2Pos;

	public AudioSource TankAudioFx;
	public AudioClip TankIn;
	public AudioClip TankFire;
	public AudioClip Motor;

	void Start () {
		C1Pos = Cannon1.transform.localPosition;
		C2Pos = Cannon2.transform.localPosition;

		// A missing sfxMode key reads as 1, so the sound stays on.
		if (PlayerPrefs.GetInt ("sfxMode", 1) == 0)
			TankAudioFx.mute = true;
		
		// StartCoroutine needs an active object, so the tank must be activated before AnimateIn is
		// called.
		gameObject.SetActive(false);
	}

	public void AnimateIn(){
		TankAudioFx.clip = TankIn;
		TankAudioFx.Play ();

		Turret.transform.localScale = Vector3.zero;
		Cannon1.transform.localPosition = Vector3.zero;
		Cannon2.transform.localPosition = Vector3.zero;
		Cannon1.transform.localScale = Vector3.zero;
		Cannon2.transform.localScale = Vector3.zero;
		StartCoroutine ("CannonsIn");
		LeanTween.scale (Turret, Vector3.one, 0.3f).setDelay (0.4f).setEase(LeanTweenType.easeOutBack);
	}

	/// <summary>
	/// The delays count from one frame in: the turret grows over 0.4–0.7 s. The cannons move at 0.7
	/// and 0.9 s but stay scaled to zero until 0.8 s, when the motor clip starts. The bullet image
	/// appears at 1.0 s and slides to y -240.
	/// </summary>
	IEnumerator CannonsIn(){
		yield return null;
		LeanTween.moveLocal (Cannon1, C1Pos, 0.2f).setDelay (0.7f).setEase (LeanTweenType.easeOutBack);
		LeanTween.moveLocal (Cannon2, C2Pos, 0.2f).setDelay (0.9f).setEase (LeanTweenType.easeOutBack);
		yield return new WaitForSeconds (0.8f);

		TankAudioFx.clip = Motor;
		TankAudioFx.Play ();
		Cannon1.transform.localScale = Vector3.one;
		Cannon2.transform.localScale = Vector3.one;
		yield return new WaitForSeconds (0.2f);

		ShowBullet.color = Color.white;
		LeanTween.moveLocalY (ShowBullet.gameObject, -240, 0.2f);
	}
	public void AnimateOut(){
		// Skips the coroutine when inactive, since it could not start there.
		if(gameObject.activeSelf)
			StartCoroutine ("CannonsOut");
	}
	IEnumerator CannonsOut(){
		yield return new WaitForSeconds (1.0f);
		LeanTween.moveLocal (Cannon1, Vector3.zero, 0.2f).setDelay (0.2f);
		LeanTween.moveLocal (Cannon2, Vector3.zero, 0.3f).setDelay (0.1f);
	}

	public void UpdateTankAudioMute(bool M){
		TankAudioFx.mute = M;
	}
	public void TankFireAudio(){
		TankAudioFx.clip = TankFire;
		TankAudioFx.Play ();
	}
}
