/*
 * Cross-fades two ray images forever. After 1.5s, Ray1 fades out while Ray2 fades in over 0.8s,
 * then the fades reverse. Each finished Ray1 tween starts the next half.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaysAnimation : MonoBehaviour
{
    public GameObject Ray1, Ray2;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("AnimateAlpha", 1.5f);
    }

    private void AnimateAlpha()
    {
        LeanTween.alpha(Ray1, 0, 0.8f).setOnComplete(DeanimateAlpha);
        LeanTween.alpha(Ray2, 1, 0.8f);
    }

    private void DeanimateAlpha()
    {
        LeanTween.alpha(Ray1, 1, 0.8f).setOnComplete(AnimateAlpha);
        LeanTween.alpha(Ray2, 0, 0.8f);
    }
}
