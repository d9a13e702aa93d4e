/*
 * Holds a touchController field, but Start, OnTouchDown and OnSwipe have empty bodies.
 */
using UnityEngine;

public class swipeArea : MonoBehaviour {

    private touchController touchControllerScript;

    // Use this for initialization
    void Start () {
	
	}

    void OnTouchDown()
    {

    }

    void OnSwipe()
    {

    }
}
