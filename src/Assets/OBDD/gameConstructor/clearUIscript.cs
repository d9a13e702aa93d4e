/*
 * Drives a clear button that empties the current word. Pressing shows the pressed sprite and arms
 * gotoNext. Releasing restores the sprite and plays the erase sound; only when still armed and in
 * the scene at build index 6 does it reset every selected tile and badge and clear the static word
 * lists. Leaving the button disarms it, so dragging off cancels the clear. CleanSelecteds does the
 * same reset with no scene check, sound or tutorial step.
 */
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class clearUIscript : MonoBehaviour {
	private selectedController selectedControllerScript;

	public Sprite swapingSprite;
	public Sprite firstSprite;

	public Sprite PressedC;
	public Sprite UnpressedC;

	private gameConstructor GameConstructorScript;
	private bool gotoNext;
	public AudioClip Erase;

	private List<string> fakeList = new List<string>();
	private Image MySprite;

	// Use this for initialization
	void Start () {
		selectedControllerScript = GameObject.Find("Main Camera").GetComponent<selectedController>();
		GameConstructorScript = Camera.main.GetComponent<gameConstructor>();
		MySprite = GetComponent<Image>();
	}

	/// <summary>
	/// Replaces the released/pressed sprite pair with the C variants and shows the released one at
	/// once.
	/// </summary>
	public void ChangeTheme(){
		MySprite.sprite = UnpressedC;
		firstSprite = UnpressedC;
		swapingSprite = PressedC;
	}

	public void OnButtonDown(){
		gotoNext = true;
		MySprite.sprite = swapingSprite;
	}
	public void OnButtonUp(){
		MySprite.sprite = firstSprite;
		AudioManager.Instance.PlaySingle(Erase);
		if(gotoNext){
			if(SceneManager.GetActiveScene().buildIndex.Equals(6)){
				for(int i=0; i<touchController.wordFormedObjects.Count; i++){
					// The bool cast uses Unity's object test, which is false when the component is
					// absent.
					if((bool)touchController.wordFormedObjects[i].GetComponent<touchController>()){
						touchController.wordFormedObjects[i].GetComponent<touchController>().clickable = true;
						touchController.wordFormedObjects[i].GetComponent<touchController>().revertSprite();
                    }
					else if((bool)touchController.wordFormedObjects[i].GetComponent<badgeSelectionController>()){
                        GameConstructorScript.WildOnWord = false;
						touchController.wordFormedObjects[i].GetComponent<badgeSelectionController>().WildOnWordPressed();
					}
				}
				// Both static lists are cleared after the loop, because the loop iterates
				// wordFormedObjects.
				touchController.wordFormed.Clear();
				touchController.wordFormedObjects.Clear();

				selectedControllerScript.rePositionSelecteds(false);

				if(GameConstructorScript.OnSkillbarTuto){
					GameConstructorScript.CheckSwipeAnimOnTuto(false);
				}
			}
		}
		gotoNext = false;
	}

	public void OnButtonExit(){
		gotoNext = false;
		MySprite.sprite = firstSprite;
	}

	public void CleanSelecteds(){
		foreach(GameObject o in touchController.wordFormedObjects){
			if(o.GetComponent<touchController>() != null){
				o.GetComponent<touchController>().clickable = true;
				o.GetComponent<touchController>().revertSprite();
			}
			else if(o.GetComponent<badgeSelectionController>() != null){
				GameConstructorScript.WildOnWord = false;
				o.GetComponent<badgeSelectionController>().WildOnWordPressed();
			}
		}
		touchController.wordFormed.Clear();
		touchController.wordFormedObjects.Clear();
		
		selectedControllerScript.rePositionSelecteds(false);
	}
}
