/*
 * Raises its object to local y 5 over two seconds, easing in, when StartAscent is called, then
 * destroys it.
 */
using UnityEngine;

public class SummonBasicScript : MonoBehaviour
{
    public void StartAscent()
    {
        LeanTween.moveLocalY(this.gameObject, 5f, 2f).setEase(LeanTweenType.easeInCubic).setOnComplete(Finish);
    }

    void Finish()
    {
        Destroy(gameObject);
    }
}
