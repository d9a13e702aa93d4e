using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Makes the title object act as a back control. A press on it scales it up, and a release over it
/// leads back to the "titlescreen" scene.
/// </summary>
public class TitleTouch : MonoBehaviour {

	public static bool disableTouches;
	bool Touched; // On actual click
	bool Pressable; // CD between clicks
	bool CheckingPress; // Check if a button is pressed on release
	public AudioClip TitleTouchAudio;
	int ActualScene;

	// Use this for initialization
	void Start () {
		Pressable = true;
	}

	// Update is called once per frame
	void Update () {
		// All input is ignored while the daily reward or cloud canvas is out, or while
		// disableTouches is set.
		if (!CanTouch() || disableTouches)
			return;
		
		// OnClic
		if (Input.GetMouseButtonDown(0)){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;

			// Only a press that hits this object's own collider counts. Touched records it so the
			// release can confirm the click.
			if (Physics.Raycast (ray, out hit) && hit.transform.gameObject == this.gameObject) {
				// In the versus menu (index 2), the press only registers while the title is
				// visible.
				if (DataControl.Instance.GetCurSceneIndex().Equals(2)){ // If touching the title in the versus menu
					if (Camera.main.GetComponent<VersusMenuManager>().TitleVisible()){
						AudioManager.Instance.PlaySingle (TitleTouchAudio);
						Touched = true;
						LeanTween.scale(this.gameObject, new Vector3(1.05f,1.05f,1.05f), 0.1f);
					}
				}
				else{
					AudioManager.Instance.PlaySingle (TitleTouchAudio);
					Touched = true;
					LeanTween.scale(this.gameObject, new Vector3(1.05f,1.05f,1.05f), 0.1f);
				}
			}
			
		} else if (Input.GetMouseButtonUp(0)){ // Release
			if(Touched){
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				
				if (Physics.Raycast (ray, out hit)) {
					if (hit.transform.gameObject == this.gameObject) { //If the mouse position on release belongs to the image collider ==> GOT CLICK :)
						LeanTween.scale(this.gameObject, Vector3.one, 0.1f);
						HandleSceneAnimOut(false);
					} else { // If released outside the collider of the object ==> Descale and Nothing happens
						LeanTween.scale(this.gameObject, Vector3.one, 0.1f);
					}
				}else{ // It doesn't hit ==> Release outside the Ray ==> Nothing happens
					LeanTween.scale(this.gameObject, Vector3.one, 0.1f);
				}
				// Cleared on every release after a valid press, whether or not the release hit the
				// object.
				Touched = false;
			}else{ // If pressed outside the collider of the object
				LeanTween.scale(this.gameObject, Vector3.one, 0.1f);
			}
		}
	}

	void HandleSceneAnimOut(bool androidBack){
		int sceneIdx = DataControl.Instance.GetCurSceneIndex();

		// Pressable stays false from the start of an exit until it is reset, so repeated taps
		// cannot start a second exit.
		if (Pressable && !DailyRewardManager.dailyOut) { // Animation to TITLE SCENE
			if (sceneIdx.Equals(1)) {
				// Returns before Pressable is cleared, so the main menu never locks this control.
				Camera.main.GetComponent<MainMenuHandler> ().BackOnMainMenu(false);
				return; // Because things are different for MainMenu
			} else if (sceneIdx.Equals(2)){
				if (!Camera.main.GetComponent<VersusMenuManager>().CanGoBack(androidBack)){
					// The exit was refused, so the Android back button is released again.
					AndroidBackBtn.Blocked = false;
					return;
				}
			}
            Pressable = false; // Disable Spam
            // Picks the delay in loadTitleScreen. It stays 0 for index 5 and any unlisted index,
            // which gives 0.8s.
            int scene = 0; // Selects the wait time before loading the title screen
			if (sceneIdx.Equals(4)) { // SETTINGS
				if (SettingsPopup.IsOut){
					Camera.main.GetComponent<settingsAnimationHandler> ().SettingsPopOut ();
					// An open popup is closed instead of leaving the scene. Pressable comes back
					// after the close animation.
					Invoke("PressableAgain", 0.2f);
					return;
				}else{
					Camera.main.GetComponent<settingsAnimationHandler> ().AnimOut ();
					scene = 1;
				}
			} else if (sceneIdx.Equals(3)) { // SCORES, must check if leaderboards are up to animate scores too
				if (ScoresHandler.ShowingLeaderboards){
					Camera.main.GetComponent<ScoresHandler> ().ShowLeaderboards(false);
					Invoke("PressableAgain", 0.51f);
					return;
				}else{
					Camera.main.GetComponent<ScoresHandler> ().AnimOut ();
					scene = 3;
				}
			}else if (sceneIdx.Equals(5)){
				// No scene exit animation here
			}else if (sceneIdx.Equals(2)) { // ModesMenu
				Camera.main.GetComponent<VersusMenuManager> ().AnimSceneOut ();
				scene = 2;
			} else if (sceneIdx.Equals(9)){
				Camera.main.GetComponent<StoreManager>().SceneAnimOut();
				scene = 9;
			}

			Camera.main.GetComponent<PhraseAnimationController>().AnimateOut();
			StartCoroutine(loadTitleScreen (scene)); // Load scene in 0.5 - 0.9 seconds
		}
	}

	// Enable pressable when an animation is cancelled (preferences, scores)
	void PressableAgain(){
		Pressable = true;
		AndroidBackBtn.Blocked = false;
	}

	// Coroutine for load titlescreen
	IEnumerator loadTitleScreen(int from){
		if (from == 1) {
			yield return new WaitForSeconds (0.9f); // Wait until animations had finished
		} else if (from.Equals (2)) {
			yield return new WaitForSeconds (0.6f); 
		} else if (from.Equals(3)) { // From scores
			yield return new WaitForSeconds(0.6f);
		} else if (from.Equals(9)) {
			yield return new WaitForSeconds(0.5f); 
		} else {
			yield return new WaitForSeconds (0.8f); // Wait until animations had finished
		}
		MainMenuHandler.FromMenu = true;
		// Load TITLE SCENE
		SceneManager.LoadScene ("titlescreen");
		yield return new WaitForSeconds(0.5f);
		// Set 0.5s after LoadScene is called.
		Pressable = true; // Scene fully loaded ==> Pressable again
	}

	// Animation out when clicked on android Back BTn
	public void OutFromAndroidBackBtn(){
		HandleSceneAnimOut(true);
	}

	bool CanTouch(){
		return !DailyRewardManager.dailyOut && !CloudSelect.CloudCanvasOut;
	}
}
