/*
 * When persistentTitle.started is false, spawns TitlePrefab after 0.2 s and clears
 * gameConstructor.IsMultiplayer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PutTitleAfterMpGame : MonoBehaviour
{
    public GameObject TitlePrefab;

    void Start()
    {
       if(!persistentTitle.started)
        {
            // The string passed here must match the name of the PutTitle coroutine.
            StartCoroutine("PutTitle");
            if (gameConstructor.IsMultiplayer)
            {
                gameConstructor.IsMultiplayer = false;
            }
        }
    }
    

    IEnumerator PutTitle()
    {
        yield return new WaitForSeconds(.2f);
        Instantiate(TitlePrefab);
    }

}
