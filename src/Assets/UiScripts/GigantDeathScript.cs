/*
 * Destroys its own GameObject 0.6 seconds after Start, using a coroutine started by its name.
 */
using System.Collections;
using UnityEngine;

public class GigantDeathScript : MonoBehaviour {
    void Start() {
        StartCoroutine("DeathToDeath");
    }
    IEnumerator DeathToDeath() {
        yield return new WaitForSeconds(0.6f);

        Destroy(this.gameObject);
    }
}
