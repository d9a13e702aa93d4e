/*
 * Switches between two badge pages. Each call places the hidden page 1000 units to one side,
 * slides both pages by 1000 units in 0.15 s, swaps the bullet sprites and plays a swipe sound.
 * HideSlide then deactivates the page that left and re-allows dragging through
 * BadgeSlideBg.CanMove. Slide holds the page now in view, 1 or 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BadgesDragHandler : MonoBehaviour {

    Vector3 RightPos = new Vector3(1000f, 0f, 0f);
    Vector3 LeftPos = new Vector3(-1000f, 0f, 0f);
    int Slide;
    public Sprite BulletOn, BulletOff;
    public RectTransform Slide1, Slide2;
    public Image Bullet1, Bullet2;
    public AudioClip SwipeAfx;

	void Start ()
    {
        // Page 1 is treated as the visible page at start.
        Slide = 1;
	}

    /// <summary>
    /// The incoming page enters from the right while the current one leaves to the left; on page 1,
    /// for example, page 2 starts at x 1000 and page 1 ends at x -1000.
    /// </summary>
    public void PrevSlide()
    {
        switch (Slide)
        {
            case 1:
                Slide2.localPosition = RightPos;
                Slide2.gameObject.SetActive(true);
                LeanTween.moveX(Slide1, -1000f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.moveX(Slide2, 0f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                StartCoroutine("HideSlide", 1);
                Bullet1.sprite = BulletOff;
                Bullet2.sprite = BulletOn;
                Slide = 2;
                break;
            case 2:
                Slide1.localPosition = RightPos;
                Slide1.gameObject.SetActive(true);
                LeanTween.moveX(Slide2, -1000f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.moveX(Slide1, 0f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                StartCoroutine("HideSlide", 2);
                Bullet1.sprite = BulletOn;
                Bullet2.sprite = BulletOff;
                Slide = 1;
                break;
        }
        AudioManager.Instance.PlayEffect2(SwipeAfx);
    }

    /// <summary>
    /// Mirror of PrevSlide: the incoming page enters from the left and the current one leaves to
    /// the right.
    /// </summary>
    public void NextSlide()
    {
        switch (Slide)
        {
            case 1:
                Slide2.localPosition = LeftPos;
                Slide2.gameObject.SetActive(true);
                LeanTween.moveX(Slide1, 1000f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.moveX(Slide2, 0f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                StartCoroutine("HideSlide", 1);
                Bullet1.sprite = BulletOff;
                Bullet2.sprite = BulletOn;
                Slide = 2;
                break;
            case 2:
                Slide1.localPosition = LeftPos;
                Slide1.gameObject.SetActive(true);
                LeanTween.moveX(Slide2, 1000f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.moveX(Slide1, 0f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                StartCoroutine("HideSlide", 2);
                Bullet1.sprite = BulletOn;
                Bullet2.sprite = BulletOff;
                Slide = 1;
                break;
        }
        AudioManager.Instance.PlayEffect2(SwipeAfx);
    }

    /// <summary>
    /// Passes 0, which hides no page and only re-enables dragging after the delay.
    /// </summary>
    public void ReturnSlide()
    {
        StartCoroutine("HideSlide", 0);
    }

    IEnumerator HideSlide( int slide)
    {

        // Waits 0.21 s, longer than the 0.15 s tweens, so the page is deactivated only after it
        // has left the view.
        yield return new WaitForSeconds(0.21f);
        switch(slide)
        {
            case 1:
                Slide1.gameObject.SetActive(false);
                break;
            case 2:
                Slide2.gameObject.SetActive(false);
                break;
        }
        BadgeSlideBg.CanMove = true;
    }

}
