/*
 * Slides a menu banner into view and restyles it when the menu section changes. Start records the
 * resting Y, and in build scene 1 fills the text (a fixed phrase on first run, a random one
 * otherwise) before easing the banner to local Y 0. Each To...Select call clears CanChange and
 * starts BannerSelectCo. That coroutine retracts the banner, waits, restyles it for the target
 * section and slides it back, and only the completed slide-in sets CanChange again. TweenId tracks
 * the latest tween so it can be cancelled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class PhraseAnimationController : MonoBehaviour
{
    public GameObject PhraseHolder;
    public Sprite TutoSprite, SoloSprite;
    Image Banner;
    TextMeshProUGUI BannerTxt;
    /// <summary>
    /// Delay is 0.1 s by default and becomes 1.5 s in scene 1 when the scene was not entered from
    /// the menu.
    /// </summary>
    float OriginalPosY, Delay = .1f;
    int TweenId;
    bool CanChange;

    // Start is called before the first frame update
    void Start()
    {
        // The starting local Y, which every retract animation returns to.
        OriginalPosY = PhraseHolder.transform.localPosition.y;

        if (SceneManager.GetActiveScene().buildIndex.Equals(1))
        {
            //only main screen has phraseAnim script in it :s

            if (!MainMenuHandler.FromMenu)
            {
                Delay = 1.5f;
            }

            // The first Image and the first text found under PhraseHolder. They are assigned only
            // in scene 1.
            Banner = PhraseHolder.GetComponentInChildren<Image>();
            BannerTxt = PhraseHolder.GetComponentInChildren<TextMeshProUGUI>();

            // A missing FirstRun key counts as 1, so a fresh install shows the fixed phrase.
            if(PlayerPrefs.GetInt("FirstRun", 1).Equals(1))
            {
                BannerTxt.text = LangManager.instance.GetText("MenuPhrase02");
            }
            else
            {
                PutRandomPhrase();
            }
        }



        // Eases to Y 0 over 0.4 s after Delay. CanAnimate runs only when this tween completes.
        TweenId = LeanTween.moveLocalY(PhraseHolder, 0, .4f).setEase(LeanTweenType.easeOutBack).setDelay(Delay).setOnComplete(CanAnimate).id;
    }
    void CanAnimate()
    {
        CanChange = true;
    }
    public void AnimateOut()
    {
        // The final false tells LeanTween not to run the on-complete callback, so cancelling the
        // slide-in does not set CanChange.
        LeanTween.cancel(PhraseHolder, TweenId, false);
        LeanTween.moveLocalY(PhraseHolder, OriginalPosY, .2f).setEase(LeanTweenType.easeOutQuad).setDelay(0.1f);
    }
    public void ToSoloSelect()
    {
        CanChange = false;
        StartCoroutine(BannerSelectCo(1));
    }
    public void ToTutoSelect()
    {
        CanChange = false;
        StartCoroutine(BannerSelectCo(2));
    }
    public void ToMainSelect()
    {
        CanChange = false;
        StartCoroutine(BannerSelectCo(0));
    }
    public void ToTrapsSelect()
    {
        CanChange = false;
        StartCoroutine(BannerSelectCo(3));
    }
    public void ToChallengeSelect()
    {
        CanChange = false;
        StartCoroutine(BannerSelectCo(4));
    }

    IEnumerator BannerSelectCo(int to)
    {
        if (LeanTween.isTweening(TweenId))
            LeanTween.cancel(TweenId);

        // The retract takes 0.3 s including its delay. The 0.6 s wait below lets it finish before
        // the content is swapped.
        TweenId = LeanTween.moveLocalY(PhraseHolder, OriginalPosY, .2f).setEase(LeanTweenType.easeOutQuad).setDelay(0.1f).id;

        yield return new WaitForSeconds(0.6f);

        // Main (0) uses a black, wider banner with a random phrase and keeps the current sprite.
        // Sections 1 to 4 use a white 660-wide banner; solo has its own sprite, and the other
        // three share TutoSprite and differ only in text.
        if (to.Equals(0))
        {
            Banner.color = Color.black;
            Banner.rectTransform.sizeDelta = new Vector2(770, 124); //width
            PutRandomPhrase();
        }
        else if(to.Equals(1))
        {
                Banner.color = Color.white;
                Banner.sprite = SoloSprite; //doesnt break after instantiation
                Banner.rectTransform.sizeDelta = new Vector2(660, 124);
                BannerTxt.text = LangManager.instance.GetText("MenuPhraseSolo");
        }
        else if (to.Equals(2))
        { 
                Banner.color = Color.white;
                Banner.sprite = TutoSprite; //doesnt break after instantiation
                Banner.rectTransform.sizeDelta = new Vector2(660,124);
                BannerTxt.text = LangManager.instance.GetText("MenuPhraseTuto");
        }
        else if(to.Equals(3))
        {
                Banner.color = Color.white;
                Banner.sprite = TutoSprite; //doesnt break after instantiation
                Banner.rectTransform.sizeDelta = new Vector2(660, 124);
                BannerTxt.text = LangManager.instance.GetText("MenuPhraseTraps");
        }
        else if (to.Equals(4))
        {
                Banner.color = Color.white;
                Banner.sprite = TutoSprite; //doesnt break after instantiation
                Banner.rectTransform.sizeDelta = new Vector2(660, 124);
                BannerTxt.text = LangManager.instance.GetText("ChallengeMenuBannerTxt");
        }

        
        // This slide-in has no delay, unlike the one in Start.
        TweenId = LeanTween.moveLocalY(PhraseHolder, 0, .4f).setEase(LeanTweenType.easeOutBack).setOnComplete(CanAnimate).id;
    }

    void PutRandomPhrase()
    {
        // The integer Random.Range excludes its upper bound, so this yields 1 to 6 and every value
        // has a case below.
        int rndPhrase = Random.Range(1, 7);

        switch(rndPhrase)
        {
            case 1:
                BannerTxt.text = LangManager.instance.GetText("MenuPhrase01");
                break;

            case 2:
                BannerTxt.text = LangManager.instance.GetText("MenuPhrase02");
                break;

            case 3:
                BannerTxt.text = LangManager.instance.GetText("MenuPhrase03");
                break;

            case 4:
                BannerTxt.text = LangManager.instance.GetText("MenuPhrase04");
                break;

            case 5:
                BannerTxt.text = LangManager.instance.GetText("MenuPhrase05");
                break;

            case 6:
                BannerTxt.text = LangManager.instance.GetText("MenuPhrase06");
                break;
        }
    }
}
