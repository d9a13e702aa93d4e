/*
 * Shows a looping swipe hint: a hand presses, slides right, releases and slides back, inside a
 * canvas group that fades in and out. AnimIn resets the hand and fades in, and when the fade
 * completes the HandAnim coroutine starts. The coroutine restarts itself through AnimLoopIn each
 * time the hand returns, until AnimOut cancels the hand tweens, stops the coroutine and fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InteractiveSwipeTutoScript : MonoBehaviour
{
    public RectTransform Hand;
    public TextMeshProUGUI SwipeTxt;

    private CanvasGroup myCanvasGroup;
    private int alphaTweenId;

    private bool set;

    public void AnimIn()
    {
        // Setup runs on the first AnimIn only; before that myCanvasGroup is null and AnimOut fades
        // nothing.
        if (!set)
        {
            myCanvasGroup = GetComponent<CanvasGroup>();
            SwipeTxt.text = LangManager.instance.GetText("SwipeTutoFirstGameTxt");
            gameObject.SetActive(true);
            set = true;
        }

        Hand.anchoredPosition = new Vector2(-255, 0f);
        Hand.rotation = Quaternion.Euler(0f, 0f, 15f);
        Hand.localScale = Vector3.one;
        if (LeanTween.isTweening(alphaTweenId))
        {
            LeanTween.cancel(alphaTweenId);
        }

        if (myCanvasGroup != null)
        {
            alphaTweenId = LeanTween.alphaCanvas(myCanvasGroup, 1f, 0.15f).setOnComplete(AnimLoopIn).id;
        }
    }

    public void AnimOut(bool destroy = false)
    {
        // Cancelling the hand's tweens also drops the return move whose completion would restart
        // the loop.
        LeanTween.cancel(Hand.gameObject);
        // Stopping by name works because AnimLoopIn starts HandAnim by name.
        StopCoroutine("HandAnim");
        if (LeanTween.isTweening(alphaTweenId))
        {
            LeanTween.cancel(alphaTweenId);
        }

        if (myCanvasGroup != null)
        {
            alphaTweenId = LeanTween.alphaCanvas(myCanvasGroup, 0f, 0.15f).setOnComplete(() =>
            {
                if (destroy)
                {
                    Destroy(gameObject);
                }
            }).id;
        }
    }

    private void AnimLoopIn()
    {
        StartCoroutine("HandAnim");
    }

    private IEnumerator HandAnim()
    {
        yield return new WaitForSeconds(0.1f);

        LeanTween.scale(Hand, Vector3.one * 0.8f, 0.2f).setEase(LeanTweenType.easeInCubic);
        yield return new WaitForSeconds(0.2f);
        LeanTween.moveX(Hand, 255, 0.5f).setEase(LeanTweenType.easeInOutCubic);
        // The hand tilts 30 degrees while sliding right and tilts back on the return, so each loop
        // ends in the pose it began in.
        LeanTween.rotateAroundLocal(Hand, Vector3.forward, -30f, 0.5f).setEase(LeanTweenType.easeInOutQuint);
        yield return new WaitForSeconds(0.5f);
        LeanTween.scale(Hand, Vector3.one, 0.2f).setEase(LeanTweenType.easeInCubic);
        yield return new WaitForSeconds(0.6f);
        // One cycle takes 1.9 s: the 0.1, 0.2, 0.5 and 0.6 s waits plus the 0.5 s return.
        LeanTween.moveX(Hand, -255, 0.5f).setOnComplete(AnimLoopIn).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.rotateAroundLocal(Hand, Vector3.forward, 30f, 0.5f).setEase(LeanTweenType.easeInOutQuint);
    }
}
