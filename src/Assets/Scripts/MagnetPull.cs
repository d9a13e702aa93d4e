/*
 * After StartMagnetPull's delay, sets z to -0.5 and copies the world x and y into localPosition.
 */
using UnityEngine;

public class MagnetPull : MonoBehaviour
{       
    public void StartMagnetPull(float f)
    {       
        Invoke("ReturnZ", f);
    }

    void ReturnZ()
    {                             
      transform.localPosition = new Vector3(this.transform.position.x, this.transform.position.y, -.5f);
    }
}
