/*
 * Toggles a slide-out back panel on a completed tap (down then up without leaving): it either
 * slides backBg and this object left with a half turn to open, or slides them back and rotates to
 * 0 to close.
 */
using UnityEngine;

public class backSpriteScript : MonoBehaviour
{
    public bool backOpen = false;
    bool trigger;
    public GameObject backMask, backBg;
    public void PressedDown()
    {
        trigger = true;
    }
    public void PressedUp()
    {
        if (trigger == true)
        {
            if (backOpen == true)
            {
                LeanTween.moveLocalX(backBg, 279f, 0.2f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.moveLocalX(gameObject, 0, 0.2f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.rotateZ(gameObject, 0, 0.2f).setEase(LeanTweenType.easeOutCubic);
                backMask.GetComponent<CanvasGroup>().blocksRaycasts = false;
                backOpen = false;
            }
            else
            {
                // backOpen and the mask's raycast blocking switch on only when this tween
                // completes, so a tap during the tween starts the opening again.
                LeanTween.moveLocalX(backBg, -2f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(activateTouchableBack);
                LeanTween.moveLocalX(gameObject, -256, 0.2f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.rotateZ(gameObject, 180, 0.2f).setEase(LeanTweenType.easeOutCubic);
            }
        }
    }
    void activateTouchableBack()
    {
        backOpen = true;
        backMask.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    public void PressedOut()
    {
        trigger = false;
    }
}
