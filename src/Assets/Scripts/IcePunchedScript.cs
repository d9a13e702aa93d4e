/*
 * Destroys its own GameObject 0.56 seconds after Start, through a coroutine started by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IcePunchedScript : MonoBehaviour
{
    void Start() {
        StartCoroutine("Kill");
    }

    IEnumerator Kill() {
        yield return new WaitForSeconds(0.56f);
        Destroy(gameObject);
    }
}
