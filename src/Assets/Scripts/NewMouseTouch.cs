/*
 * Turns raw touches into taps, tile drags, word-letter swaps and swipe gestures for the word
 * board. Update tracks up to two fingers in the finger1 and finger2 slots, where a fingerID of -1
 * marks a free slot. On Began it calls ProcessTouchDown, which raycasts to find the pressed
 * object. On Ended it calls ProcessTouchUp, which raycasts again and decides between a tap, a swap
 * or a swipe. While exactly one finger is down on a draggable letter, ProcessDrag shows a
 * translucent copy that follows the finger after a 0.3 s hold. All these steps share CanDrag,
 * IsDragging and the delay flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NewMouseTouch : MonoBehaviour {

	public GameObject DraggedObj;
	public GameObject DraggedLetter;
	public GameObject SimpleTile;
	public GameObject SimpleLetter;
	public LayerMask TouchesMask;

	/// <summary>
	/// Distance in world units below which a press and release on the same object counts as a tap.
	/// </summary>
	private float MinDrag = 0.4F;

	private selectedController selectedControllerScript;
	private gameConstructor GameConstructorScript;
	private TilesetManager tilesetManager;

	private bool CanDrag;
	private bool IsDragging;
	private bool DelayPassed;
	private bool DelayStarted;
	public static bool Paused;
	private RaycastHit hitDown;
	private RaycastHit HitUp;

	private Ray rayDown;
	private Ray rayUp;
	private TilesController tilesController;

	void Start(){
		Paused = false;
		selectedControllerScript = Camera.main.GetComponent<selectedController> ();
		GameConstructorScript = Camera.main.GetComponent<gameConstructor> ();
		tilesetManager = Camera.main.GetComponent<TilesetManager> ();
		tilesController = Camera.main.GetComponent<TilesController> ();
		finger1 = new TouchData ();
		finger2 = new TouchData ();
	}

	private class TouchData{
		public bool DownIsBig;
		public Vector3 DownPos;
		public Vector3 UpPos;
		public float timeAtTouchDown;
		public int fingerID;
		public Touch touchObj;
		public GameObject touchDownObj;
		public GameObject touchUpObj;

		public TouchData(){
			fingerID = -1;
		}
	}

	TouchData finger1;
	TouchData finger2;


	void Update () {

		// Pausing clears CanDrag so no drag carries on after the pause ends. Touches during the
		// pause are ignored and leave the slots as they were.
		if(Paused){
			if(CanDrag){
				CanDrag = false;
			}
			return;
		}

		if(gameConstructor.OnContinuePanel){
			return;
		}

		if(Input.touchCount > 0){
			Touch[] touches = Input.touches;
			for (int i = 0; i < touches.Length; i++) {

				if (touches[i].phase == TouchPhase.Began) {
					// A third simultaneous finger finds both slots taken and is ignored.
					if(finger1.fingerID < 0){
						finger1.fingerID = touches[i].fingerId;
						finger1.touchObj = touches[i];
						ProcessTouchDown (0);
					} else if(finger2.fingerID < 0){
						finger2.fingerID = touches[i].fingerId;
						finger2.touchObj = touches[i];
						ProcessTouchDown (1);
					}
				} else if (touches[i].phase == TouchPhase.Ended) {
					if(touches[i].fingerId.Equals(finger1.fingerID)){
						finger1.fingerID = -1;
						finger1.touchObj = touches[i];
						ProcessTouchUp (0);
					} else if(touches[i].fingerId.Equals(finger2.fingerID)){
						finger2.fingerID = -1;
						finger2.touchObj = touches[i];
						ProcessTouchUp (1);
					}
				} else if (touches[i].phase == TouchPhase.Canceled) {
					if(touches[i].fingerId.Equals(finger1.fingerID)){
						finger1.fingerID = -1;
					} else if(touches[i].fingerId.Equals(finger2.fingerID)){
						finger2.fingerID = -1;
					}
				}
			}
		} else {
			if(finger1.fingerID > -1){
				finger1.fingerID = -1;
			}
			if(finger2.fingerID > -1){
				finger2.fingerID = -1;
			}
		}

		// Dragging needs exactly one finger. Any other count, or a cleared CanDrag, destroys the
		// floating copy and ends the drag.
		if(CanDrag && Input.touchCount.Equals(1)){
			ProcessDrag ();
		} else {
			if(DraggedObj != null){
				Destroy (DraggedObj);
			}
			if(IsDragging){
				IsDragging = false;
			}
		}

	}

	IEnumerator DelayToMoveDragged(){
		
		yield return new WaitForSeconds(0.3F);
		DelayPassed = true;
	}



	void ProcessTouchDown(int fingerNum){
		if (fingerNum.Equals (0)) {
			rayDown = Camera.main.ScreenPointToRay (finger1.touchObj.position);
			finger1.DownPos = Camera.main.ScreenToWorldPoint (finger1.touchObj.position);
			// Down and up positions both get z = 1, so the distance measured in ProcessTouchUp
			// reflects only screen movement.
			finger1.DownPos.z = 1f;
			finger1.timeAtTouchDown = Time.time;
			finger1.touchUpObj = null;
			// CanDrag is shared by both fingers, so any new press first clears it and only a press
			// on a small letter sets it again.
			CanDrag = false;
			finger1.DownIsBig = false;
			if (Physics.Raycast (rayDown, out hitDown, 10.0f, (int)TouchesMask)) {
				finger1.touchDownObj = hitDown.transform.gameObject;

				// For these two layers the method returns before the delay flags are reset and
				// with CanDrag still false.
				if (finger1.touchDownObj.layer.Equals (23) || finger1.touchDownObj.layer.Equals (29)) {
					return;
				}

				letterProperties letterProps = finger1.touchDownObj.GetComponent<letterProperties> ();
				if (letterProps != null) {
					if (letterProps.IsBig) {
						finger1.DownIsBig = true;
					} else {
						CanDrag = true;
					}
				}
				DelayPassed = false;
				DelayStarted = false;
			} else {
				finger1.touchDownObj = null;
			}
		} else if (fingerNum.Equals (1)) {
			rayDown = Camera.main.ScreenPointToRay (finger2.touchObj.position);
			finger2.DownPos = Camera.main.ScreenToWorldPoint (finger2.touchObj.position);
			finger2.DownPos.z = 1f;
			finger2.timeAtTouchDown = Time.time;
			finger2.touchUpObj = null;
			CanDrag = false;
			finger2.DownIsBig = false;
			if (Physics.Raycast (rayDown, out hitDown, 10.0f, (int)TouchesMask)) {
				finger2.touchDownObj = hitDown.transform.gameObject;

				if (finger2.touchDownObj.layer.Equals (23) || finger2.touchDownObj.layer.Equals (29)) {
					return;
				}

				letterProperties letterProps = finger2.touchDownObj.GetComponent<letterProperties> ();
				if (letterProps != null) {
					if (letterProps.IsBig) {
						finger2.DownIsBig = true;
					} else {
						CanDrag = true;
					}
				}
				DelayPassed = false;
				DelayStarted = false;
			} else {
				finger2.touchDownObj = null;
			}
		}
	}

	void ProcessTouchUp(int fingerNum){
		if (fingerNum.Equals (0)) {
			finger1.touchUpObj = null;
			CanDrag = false;
			// StopAllCoroutines cancels a pending DelayToMoveDragged, along with any other
			// coroutine on this component.
			StopAllCoroutines ();
			bool isOtherPress = false;
			finger1.UpPos = Camera.main.ScreenToWorldPoint (finger1.touchObj.position);
			rayUp = Camera.main.ScreenPointToRay (finger1.touchObj.position);
			finger1.UpPos.z = 1f;
			float distance = Vector3.Distance (finger1.DownPos, finger1.UpPos);
			float timeDelta = Time.time - finger1.timeAtTouchDown;
			if (Physics.Raycast (rayUp, out HitUp, 10.0f, (int)TouchesMask)) {
				finger1.touchUpObj = HitUp.transform.gameObject;

				if (finger1.touchUpObj.layer.Equals (23)) {//Bradius
					finger1.touchUpObj.GetComponent<BRadiusScript> ().Touched ();
					return;
				} else if (finger1.touchUpObj.layer.Equals (29)) {
					return;
				}

				// A tap means the finger was released on the object it pressed and moved less than
				// MinDrag.
				if(finger1.touchDownObj == finger1.touchUpObj && (distance < MinDrag)){
					//is touch
					finger1.touchUpObj.GetComponent<touchController> ().OnTouchUp ();
				}else if(finger1.touchUpObj != null && finger1.touchDownObj != null && 
				         finger1.touchUpObj.tag.Equals("selected") && finger1.touchDownObj.tag.Equals("Untagged")) 
				{
					//Swapping
					letterProperties IntactLetter = finger1.touchDownObj.GetComponent<letterProperties>();
					//dragged object (untagged) is intact and not bomb
					if(finger1.DownIsBig || (IntactLetter != null && IntactLetter.Bomb == 1)){
						return;
					}
					// Swapping puts the pressed letter into the word slot of the selected object
					// it was dropped on. Presses on a big letter or a bomb letter are refused.
					int touchObj = selectedControllerScript.selectedObjectsList.IndexOf(finger1.touchUpObj);
					if(touchObj > -1 && touchObj < touchController.wordFormedObjects.Count){
						

						//check if swapping with wild card
						touchController touchUpObjController = finger1.touchDownObj.GetComponent<touchController>();
						// A clickable pressed object is not yet in the word. It takes over the
						// slot, and the replaced object is made clickable again, or if it was a
						// wild card the wild-on-word state is cleared.
						if(touchUpObjController != null && touchUpObjController.clickable){
							touchUpObjController.reDrawSprite();
							touchUpObjController.clickable = false;

							GameObject otherObj = touchController.wordFormedObjects[touchObj];
							if(touchController.wordFormed[touchObj].Equals("W")){
								GameConstructorScript.WildOnWord = false;
								otherObj.GetComponent<badgeSelectionController>().WildOnWordPressed();
							} else {
								otherObj.GetComponent<touchController>().clickable = true;
								otherObj.GetComponent<touchController>().revertSprite();
							}
							touchController.wordFormed[touchObj] = finger1.touchDownObj.name;
							touchController.wordFormedObjects[touchObj] = finger1.touchDownObj;

						} else {
							//nothing like wild card
							int otherTouched = touchController.wordFormedObjects.IndexOf(finger1.touchDownObj);

							//swapping possible
							if(otherTouched > -1 && otherTouched < touchController.wordFormedObjects.Count){
								GameObject otherObj = touchController.wordFormedObjects[touchObj];
								if(touchController.wordFormed[touchObj].Equals("W")){
									touchController.wordFormed[otherTouched] = "W";
								} else{
									touchController.wordFormed[otherTouched] = otherObj.name;
								}
								
								touchController.wordFormedObjects[otherTouched] = otherObj;

								touchController.wordFormed[touchObj] = finger1.touchDownObj.name;
								touchController.wordFormedObjects[touchObj] = finger1.touchDownObj;
							}
						}

						if(gameConstructor.onChallenge && gameConstructor.curChallengeType.Equals(ChallengeType.BaikohSaysOnlyWords)){
							tilesController.CheckForChallengeMatch();
						}
					}
					// The selected objects are repositioned on every swap attempt, even when the
					// index checks fail.
					selectedControllerScript.rePositionSelecteds (true);
				} else {
					isOtherPress = true;
				}
			} else {
				isOtherPress = true;
			}

			finger1.touchDownObj = null;

			// The swipe check needs a move over 0.7 units at more than 0.09 units per second,
			// starting below y = 4, with no drag and at least two letters in the word. For
			// example, 1.0 unit in 0.5 s gives a speed of 2, which passes.
			if(distance > 0.7F && (distance/timeDelta) > 0.09F && !IsDragging && isOtherPress && !finger1.DownIsBig && finger1.DownPos.y < 4F && touchController.wordFormedObjects.Count > 1){
				tilesController.CheckForMatch ();
			}
				


		} else if (fingerNum.Equals (1)) {
			// The second finger only resolves taps and the two special layers. It never swaps
			// letters or triggers a swipe.
			finger2.touchUpObj = null;
			CanDrag = false;
			StopAllCoroutines ();

			finger2.UpPos = Camera.main.ScreenToWorldPoint (finger2.touchObj.position);
			rayUp = Camera.main.ScreenPointToRay (finger2.touchObj.position);
			finger2.UpPos.z = 1f;
			float distance = Vector3.Distance (finger2.DownPos, finger2.UpPos);
			if (Physics.Raycast (rayUp, out HitUp, 10.0f, (int)TouchesMask)) {
				finger2.touchUpObj = HitUp.transform.gameObject;

				if (finger2.touchUpObj.layer.Equals (23)) {//Bradius
					finger2.touchUpObj.GetComponent<BRadiusScript> ().Touched ();
					return;
				} else if (finger2.touchUpObj.layer.Equals (29)) {
					return;
				}

				if(finger2.touchDownObj == finger2.touchUpObj && (distance < MinDrag)){
					//is touch
					finger2.touchUpObj.GetComponent<touchController> ().OnTouchUp ();
				} 

			} 

			finger2.touchDownObj = null;
		}
	}

	void ProcessDrag(){

			//if has not delayed yet
			if(!DelayStarted){
				// The delay coroutine starts once per press, because DelayStarted stays true until
				// the next touch-down resets it.
				StartCoroutine("DelayToMoveDragged",null);
				DelayStarted = true;
			}

			if(DelayPassed){
				//if is not dragging, drag it
				if(!IsDragging && finger1.touchDownObj != null){//now is drag
					//make copy and move
					DraggedObj = (GameObject)Instantiate(SimpleTile, 
					                                     new Vector3(finger1.touchDownObj.transform.position.x, 
																	finger1.touchDownObj.transform.position.y, -2.5f), Quaternion.identity);
					changeTileset changeTilesetScript = finger1.touchDownObj.GetComponent<changeTileset>();
					//in case if dragging word item (no tilesetScript)
					if(changeTilesetScript != null){
						DraggedObj.GetComponent<SpriteRenderer> ().sprite = changeTilesetScript.GetLetterSprite ();
					}

					//if normal tile dont do anyting (simple tile is normal tile)

					//only if traps, imitate trap
					letterProperties letterProps = finger1.touchDownObj.GetComponent<letterProperties>();
					// A trap letter gets an overlay child. Ice is checked first, then magnet, then
					// bomb, so only one overlay sprite is chosen.
					if(letterProps != null && letterProps.Normal != 1){
						SpriteRenderer newLetter = Instantiate(SimpleLetter, DraggedObj.transform).GetComponent<SpriteRenderer>();
						//imitate trap

						if(letterProps.Ice > 0){
							newLetter.sprite = tilesetManager.GetTrapLetter(finger1.touchDownObj.name, TrapType.Ice);      
						} else if(letterProps.IsMagnet){
							newLetter.sprite = tilesetManager.GetTrapLetter(finger1.touchDownObj.name, TrapType.Mag);  
						} else if(letterProps.Bomb > 0){
							newLetter.sprite = tilesetManager.GetTrapLetter(finger1.touchDownObj.name, TrapType.Bomb); 
						}
					}
					DraggedObj.GetComponent<SpriteRenderer> ().color = new Color(1,1,1,0.6F);

					IsDragging = true;
				} else if(IsDragging) {


					// The copy follows the first active touch, converted to world space, and is
					// kept at the same z as when it was created.
					Vector3 pos = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
					pos.z = -2.5f;
					DraggedObj.transform.position = pos;
				}
			}
	}
}
