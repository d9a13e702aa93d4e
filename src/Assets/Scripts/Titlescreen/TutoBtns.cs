using UnityEngine;

public class TutoBtns : MonoBehaviour {

	TutorialControl TutControl;

	// Use this for initialization
	void Start () {
		// Needs a TutorialControl on the main camera; otherwise this stays null.
		TutControl = Camera.main.GetComponent<TutorialControl> ();
	}
}
