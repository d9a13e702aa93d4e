using UnityEngine;

public class scaleTo0 : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Starts hidden by collapsing the scale to zero.
		this.gameObject.GetComponent<RectTransform> ().localScale = new Vector3 (0, 0, 0);	
	}
}
