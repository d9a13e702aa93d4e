using UnityEngine;

public class FlipperBehavior : MonoBehaviour
{
	//--------------------- Initializing 

	private float RotateF;
	private float RotateO;
	private float RotateCol;
	private float OriginF;

	//Flipper sub components

	public GameObject FlipCol;
	private GameObject FlipColChild;

	//SfX elements

	public AudioSource FlipperAudioSource;
	public AudioClip FlipperAuduioFx;

	//logics

	private bool Pressed;

	//------- Start is called before the first frame update

	private void Start()
	{
		//Sub-elements

		FlipColChild = FlipCol.transform.GetChild(0).gameObject;

		// Only an object named exactly "FlipperR" gets these angles. Every other name is set up as
		// the left flipper.
		if (name == "FlipperR")
		{
			// These are the left flipper's values with the signs mirrored: pressed -25 and rest 20
			// for the flipper, pressed -20 and rest 23 for the collider.
			RotateF = -25f;
			OriginF = 20f;
			RotateO = 23f;
			RotateCol = -20f;
		}
		else
		{
			RotateF = 25f;
			OriginF = -20f;
			RotateO = -23f;
			RotateCol = 20f;
		}
		//access the audiosource clip and setup appropriateAuduioFx
		FlipperAudioSource.clip = FlipperAuduioFx;

		//Getting Info if user od muted sfx
		//evaluate call if muted
		if (PlayerPrefs.GetInt("sfxMode", 1).Equals(0))
		{
			UpdateFlipperMute(true);
		}
	}

	//------------- Touch Events

	//capture on mouse press
	public void Tdown()
	{
		//flipper logic
		FlipColChild.GetComponent<FlipperCollider>().Pressed = true;
		LeanTween.rotateZ(gameObject, RotateF, 0.1f);
		LeanTween.rotateZ(FlipCol, RotateCol, 0.1f);
		FlipperAudioSource.Play();
		Pressed = true;
	}

	//capture on mouse press release
	public void Tup()
	{
		// This guard lets a release after an exit, or an exit after a release, do nothing instead
		// of replaying the sound and the tweens.
		if (Pressed)
		{
			FlipColChild.GetComponent<FlipperCollider>().Pressed = false;
			LeanTween.rotateZ(gameObject, OriginF, 0.1f);
			LeanTween.rotateZ(FlipCol, RotateO, 0.1f);
			FlipperAudioSource.Play();
			Pressed = false;
		}
	}

	//capture on mouse exit
	public void Exit()
	{
		if (Pressed)
		{
			FlipColChild.GetComponent<FlipperCollider>().Pressed = false;
			LeanTween.rotateZ(gameObject, OriginF, 0.1f);
			LeanTween.rotateZ(FlipCol, RotateO, 0.1f);
			FlipperAudioSource.Play();
			Pressed = false;
		}
	}

	/*----------------- UPDATE mute event received Communication from public environment */
	public void UpdateFlipperMute(bool M)
	{
		FlipperAudioSource.mute = M;
	}
}
