/*
 * Each instance destroys its own GameObject 0.33 seconds of scaled game time after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TilePopScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		StartCoroutine("KillPop");
	}

	IEnumerator KillPop()
	{
		yield return new WaitForSeconds(0.33f);
		Destroy(this.gameObject);
	}
}
