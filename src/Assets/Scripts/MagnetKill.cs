/*
 * Destroys its own GameObject 0.36 seconds after Start, using a coroutine started by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagnetKill : MonoBehaviour{

    public void Start(){
        StartCoroutine("Kill");
    }

    IEnumerator Kill(){
        yield return new WaitForSeconds(0.36f);
        Destroy(this.gameObject);
    }

}
