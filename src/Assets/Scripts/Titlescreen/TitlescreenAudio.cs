using UnityEngine;

public class TitlescreenAudio : MonoBehaviour {

	public AudioClip welcome;

	// Use this for initialization
	void Start () {
		// Plays the welcome clip once, when this object starts.
		AudioManager.Instance.PlaySingle (welcome);
	}
}
