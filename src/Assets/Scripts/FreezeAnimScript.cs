using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreezeAnimScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("KillAnim");
    }

    IEnumerator KillAnim()
    {
        // The object removes itself 0.8 seconds after Start, whatever it is doing at that point.
        yield return new WaitForSeconds(0.8f);
        Destroy(gameObject);
    }
}
