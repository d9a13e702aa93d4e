/*
 * Shows and hides a "faster" arrow sign. Turning it on while inactive places the arrow off-screen
 * left and activates the object. OnEnable then slides the arrow to the center and replays the
 * animator every 1.2 s. Turning it off only flags the exit, so the next tick slides the arrow
 * right, stops the repeats and deactivates the object.
 */
using UnityEngine;

public class FasterSignHandler : MonoBehaviour
{
    public RectTransform BigArrow;
    private bool AnimOut;
    private Animator MyAnimator;

    private void Start()
    {
        MyAnimator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        LeanTween.moveX(BigArrow, 0f, 0.2f).setEase(LeanTweenType.easeOutQuad);
        InvokeRepeating("LoopAnim", 1.2f, 1.2f);
    }

    public void FasterSignal(bool on)
    {
        if (on && !gameObject.activeSelf)
        {
            BigArrow.localPosition = new Vector3(-1000f, 0f, 0f);
            gameObject.SetActive(true);
        }
        else if (!on && gameObject.activeSelf)
            AnimOut = true;
        else if (on)
            AnimOut = false;
    }

    private void LoopAnim()
    {
        if (AnimOut)
        {
            LeanTween.moveX(BigArrow, 1000f, 0.2f).setEase(LeanTweenType.easeInQuad).setOnComplete(EndAnimOut);
            CancelInvoke();
        }
        else
            MyAnimator.Play(0);
    }

    private void EndAnimOut()
    {
        gameObject.SetActive(false);
        AnimOut = false;
    }
}
