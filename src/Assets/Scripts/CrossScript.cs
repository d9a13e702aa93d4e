/*
 * Plays the Animator's Incorrect state when AnimOut is called, then deactivates the object 0.4
 * seconds later so the exit animation can finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrossScript : MonoBehaviour
{
    Animator Anim;
    int IncorrectHash = Animator.StringToHash("Incorrect"); 

    void Start()
    {
        Anim = GetComponent<Animator>();
    }

    public void AnimOut()
    {
        Anim.SetBool(IncorrectHash, true);

        StartCoroutine("TurnOff");
    }

    IEnumerator TurnOff()
    {
        yield return new WaitForSeconds(0.4f);
        gameObject.SetActive(false);
    }
}
