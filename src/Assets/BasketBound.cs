/*
 * After a touch, turns off both walls and the floor 0.1 s later, then turns them back on 2 s after
 * that.
 */
using UnityEngine;

public class BasketBound : MonoBehaviour {
    public GameObject Wall1, Wall2, Floor;
    
    public void Touched()
    {
        Invoke("Deactivate", 0.1f);
    }

    void Deactivate()
    {
        Invoke("Reactivate", 2f);
        Wall1.SetActive(false);
        Wall2.SetActive(false);
        Floor.SetActive(false);
    }

    void Reactivate()
    {
        Wall1.SetActive(true);
        Wall2.SetActive(true);
        Floor.SetActive(true);
    }



}
