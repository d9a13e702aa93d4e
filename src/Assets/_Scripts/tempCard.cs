/*
 * Shows a given sprite on myimg, resized to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class tempCard : MonoBehaviour {

	public Image myimg;

	public void DisplayImg(Sprite s) {
		myimg.sprite = s;
		myimg.SetNativeSize ();
	}


}
