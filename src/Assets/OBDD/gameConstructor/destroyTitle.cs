/*
 * On start, in the singleplayerGame scene it destroys any objects named Title or TitlePrefab, and
 * in every scene it resets persistentTitle.started to false.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class destroyTitle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(SceneManager.GetActiveScene().name.Equals("singleplayerGame")){
			GameObject title = GameObject.Find("Title");
			if(title != null){
				Destroy(title);
			}
			title = GameObject.Find("TitlePrefab");
			if(title != null){
				Destroy(title);
			}
		}
		if(persistentTitle.started){
			persistentTitle.started = false;
		}
	}
}
