using UnityEngine;

public class OptimizeInput : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
