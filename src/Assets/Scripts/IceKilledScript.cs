/*
 * Destroys its own GameObject 0.54 seconds after Start, through a coroutine started by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceKilledScript : MonoBehaviour
{
    void Start() {
        StartCoroutine("Kill");
    }

    IEnumerator Kill() {
        yield return new WaitForSeconds(0.54f);
        Destroy(gameObject);
    }
}
