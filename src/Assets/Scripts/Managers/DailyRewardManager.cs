/*
 * Runs a daily reward popup of three face-down cards whose coin values are rolled in Start. The
 * first tap flips a card, credits its value through DataControl and turns the other two cards into
 * pulsing ad buttons. A finished rewarded video flips one more card and shrinks away the last
 * button. CanInteract gates taps and is reopened by tweens or timed invokes, while FirstCard,
 * AdCard, ShownAd and CardFlipped carry progress between CardPressed, the ad callback and the flip
 * coroutine. Closing only hides a panel with no flipped card; otherwise it saves and destroys the
 * object, or leaves that to a pending ad callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DailyRewardManager : MonoBehaviour
{
    public RectTransform BlackPanel, Popup, Card01Ad, Card02Ad, Card03Ad, Button;
    public Image Card01, Card01B, Card02, Card02B, Card03, Card03B, TopBanner; 
    /// <summary>
    /// Image components of the three ad rects; each shows the ad or premium button sprite until its
    /// card flips, then that card's coin tier icon.
    /// </summary>
    private Image Card01AdImg, Card02AdImg, Card03AdImg;
    public TextMeshProUGUI Baikoins, Card01Txt, Card02Txt, Card03Txt, TopTitle;
    public Sprite OpenCard, BronzeCoin, SilverCoin, GoldCoin, RedBanner;
    public AdBtnLinesAnim AdLines01, AdLines02, AdLines03;
    public AudioSource AudioCandy;
    public GameObject ConfetiObj;
    public MainMenuHandler MenuHandler;
    public AudioClip Swipe, PopIn, PopOut, Drums, Happy, Splash;

    /// <summary>
    /// FirstCard is the free card picked (1 to 3, 0 before any pick); AdCard is the card waiting on
    /// a video result, 0 when none; reward01 to reward03 are the hidden values.
    /// </summary>
    private int reward01, reward02, reward03, AdCard, AnimId, FirstCard;
    /// <summary>
    /// CanInteract gates all taps; ShownAd marks a finished video; CardFlipped ends the drum swell
    /// and tells AnimOutEnd to save and destroy; EndLineAnim stops the pulse chain; OnTransitionOut
    /// is set while sliding out.
    /// </summary>
    private bool CanInteract, ShownAd, CardFlipped, CheckingAdReady, StartedAdAnim, EndLineAnim, OnTransitionOut;
    public static DailyRewardManager Instance;
    Vector3 ScaleUp = new Vector3(1.05f, 1.05f, 1.05f);
    /// <summary>
    /// True from ShowDailyPanelInstance until the slide-out tween finishes.
    /// </summary>
    public static bool dailyOut = false;

    /// <summary>
    /// Opens the popup: fades the backdrop to 0.4 alpha and slides the panel to y -160 over 0.4 s,
    /// refreshes the coin total, and sets up audio and the close button pulse.
    /// </summary>
    public void ShowDailyPanelInstance()
    {
        // Ignored while a tween or the post-tap lockout holds CanInteract false; Start sets it
        // true before its own call so the first show passes.
        if (!CanInteract)
            return;

        gameObject.SetActive(true);
        // Re-enabled by UnlockUI once the popup finishes sliding in, so taps during the 0.4 s
        // entrance are dropped.
        CanInteract = false;
        dailyOut = true;
        // Cleared so a reopened panel lets ad results flip cards and PutAdBtns run again.
        OnTransitionOut = false;
        LeanTween.alpha(BlackPanel, 0.4f, 0.3f);
        LeanTween.moveY(Popup, -160f, 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(UnlockUI);
        // Restores the close button to its resting scale before the pulse loop below starts
        // scaling it again.
        Button.localScale = Vector3.one;
        Baikoins.text = DataControl.Instance.TotalScore.ToString();

        // Premium users see the premium sprite on all three ad rects instead of the ad button art.
        if (AppodealManager.instance.UserIsPremium())
        {
            Card01AdImg.sprite = AppodealManager.instance.PremiumButton;
            Card02AdImg.sprite = AppodealManager.instance.PremiumButton;
            Card03AdImg.sprite = AppodealManager.instance.PremiumButton;
        }

        // Language indices 5 and 6 widen the top banner to 865 and 800 units; other languages keep
        // the layout size.
        switch (DataControl.Instance.GetLang())
        {
            case 5:
                TopBanner.GetComponent<RectTransform>().sizeDelta = new Vector2(865f, 160f);
                break;
            case 6:
                TopBanner.GetComponent<RectTransform>().sizeDelta = new Vector2(800f, 160f);
                break;
            default:
                break;
        }

        // sfxMode defaults to 1 (on); only then do the pop sound and drum swell play, otherwise
        // the drum source is stopped and muted.
        if (PlayerPrefs.GetInt("sfxMode", 1).Equals(1))
        {
            AudioManager.Instance.PlayEffect3(PopIn);
            StartCoroutine(StartDrumming());
        }          
        else
        {
            AudioCandy.Stop();
            AudioCandy.mute = true;
        }

        // Pulses the close button every 2.3 s, starting 2.3 s after opening; BottomBtnPress
        // cancels it.
        InvokeRepeating("AnimButtonLoop", 2.3f, 2.3f);
    }

    void Start()
    {
        // The first manager becomes the singleton; any later copy destroys itself and skips all
        // setup.
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }

        // Binds the canvas to the main camera at distance 8 on the Confeti sorting layer.
        Canvas Canva = GetComponent<Canvas>();
        Canva.worldCamera = Camera.main;
        Canva.planeDistance = 8f;
        Canva.sortingLayerName = "Confeti";

        // Rewards are rolled once per manager, so hiding and reshowing an unflipped panel keeps
        // the same hidden values.
        reward01 = RandReward();
        reward02 = RandReward();
        reward03 = RandReward();

        Card01AdImg = Card01Ad.GetComponent<Image>();
        Card02AdImg = Card02Ad.GetComponent<Image>();
        Card03AdImg = Card03Ad.GetComponent<Image>();

        // Must be set before the call below, whose guard would otherwise return immediately.
        CanInteract = true;
        ShowDailyPanelInstance();
    }

    void DebugCallCloudCanvas()
    {
        // Loads the CloudCanvas prefab from Resources and keeps it across scene loads; both sides
        // of the selection get default dates and the current tier and score, and any choice logs
        // the button index and adds 17 coins.
        var panel = Instantiate(Resources.Load("CloudCanvas", typeof(GameObject))) as GameObject;
        DontDestroyOnLoad(panel);
        panel.GetComponent<CloudSelect>().SetCloudSelectPanel(default(System.DateTime), default(System.DateTime), DataControl.Instance.Tier, DataControl.Instance.Tier, DataControl.Instance.TotalScore, DataControl.Instance.TotalScore, delegate (int BtnSelected)
        {
            Debug.Log("Selected data " + BtnSelected);
            DataControl.Instance.AddBaikoins(17);
        });
    }

    private void UnlockUI()
    {
        CanInteract = true;
    }

    /// <summary>
    /// Handles a tap on card 1, 2 or 3.
    /// </summary>
    public void CardPressed(int card)
    {
        if (!CanInteract)
            return;
        CanInteract = false;
        // The 0.3 s lockout blocks double taps; it runs even when the press ends up doing nothing.
        Invoke("UnlockUI", 0.3f);

        // FirstCard of 0 or less means no card has been picked yet, so this press is the free
        // flip.
        if (FirstCard <= 0)
        {
            FirstCard = card; 
            StartCoroutine(FlipCard(card));
            MenuHandler.DailyRewardGiven();
        }  
        else if (!ShownAd && AppodealManager.instance.IsVideoReady())
        {
            // A later press only starts a video when none has been watched yet and one is ready;
            // AdCard remembers which card the callback should reveal.
            DataControl.Instance.LogAdView(6);
            AdCard = card;
            AppodealManager.instance.TryShowVideo(AdFinished);
        }

        Bugsnag.LeaveBreadcrumb("Daily reward card pressed");
    }

    /// <summary>
    /// Handles the rewarded video result. Only Finished grants anything; skipped and failed videos
    /// leave ShownAd false, so another card press can start a new video.
    /// </summary>
    private void AdFinished(VideoResult result)
    {
        switch (result)
        {
            case VideoResult.Finished:
                // Set first so the FlipCard started below takes its second-flip branch and hides
                // the remaining ad button.
                ShownAd = true;
                if (gameObject.activeInHierarchy && !OnTransitionOut)
                    StartCoroutine(FlipCard(AdCard));
                else
                {
                    // With the panel hidden or sliding out, the reward is credited and saved
                    // directly without any animation.
                    switch (AdCard)
                    {
                        case 1:
                            DataControl.Instance.AddBaikoins(reward01);
                            break;
                        case 2:
                            DataControl.Instance.AddBaikoins(reward02);
                            break;
                        case 3:
                            DataControl.Instance.AddBaikoins(reward03);
                            break;
                    }
                    DataControl.Instance.SaveData();
                }
                // Cleared so AnimOutEnd knows no video is pending.
                AdCard = 0;
                break;
            case VideoResult.Skipped:
                break;
            case VideoResult.Failed:
                break;
            default:
                break;
        }

        // After AnimOutEnd has released the singleton and kept this object alive for the pending
        // video, this callback is what destroys it.
        if (this != Instance)
            Destroy(gameObject);
    }

    /// <summary>
    /// Reveals one card: credits its reward at once, turns the card edge-on, swaps the art at the
    /// midpoint, then turns it face-up. Setting CardFlipped ends the drum swell; a card value
    /// outside 1 to 3 only plays the sounds.
    /// </summary>
    IEnumerator FlipCard(int card)
    {
        yield return new WaitForSeconds(0.1f);
        CardFlipped = true;
        AudioCandy.Stop();
        AudioManager.Instance.PlaySingle(Happy);
        AudioManager.Instance.PlayEffect2(Splash);

        switch (card)
        {
            default:
                break;
            case 1:
                // The reward is credited before the half-turn, so the counter refreshed after the
                // wait already includes it.
                DataControl.Instance.AddBaikoins(reward01);
                LeanTween.rotateY(Card01.gameObject, 90f, 0.15f).setEase(LeanTweenType.easeInQuad);
                LeanTween.scale(Card01.rectTransform, ScaleUp, 0.15f);
                // The wait matches the 0.15 s quarter turn, so the sprite swap happens while the
                // card is edge-on at 90 degrees and can't be seen.
                yield return new WaitForSeconds(0.15f);                
                StartCoroutine(PutConfeti(Card01.transform.position));
                Baikoins.text = DataControl.Instance.TotalScore.ToString();
                Card01Txt.text = reward01.ToString();
                Card01Txt.gameObject.SetActive(true);
                Card01.sprite = OpenCard;
                Card01B.sprite = OpenCard;
                // Turning off raycasts on both card faces stops a revealed card from being pressed
                // again.
                Card01.raycastTarget = false;
                Card01B.raycastTarget = false;

                // Coin tier by value: 50 and 100 give gold, 20 silver, 10 bronze; e.g. a reward of
                // 20 fails > 45 and passes > 15. The ad rect is reused as this coin icon.
                if (reward01 > 45)
                    Card01AdImg.sprite = GoldCoin;
                else if (reward01 > 15)
                    Card01AdImg.sprite = SilverCoin;
                else
                    Card01AdImg.sprite = BronzeCoin;
                // Resizes the rect to the coin sprite's own pixel size, since the tier sprites and
                // the ad button art can differ.
                Card01AdImg.SetNativeSize();

                // On the first flip the coin icon is shown at full scale and the other two cards
                // get ad buttons; on the ad flip the last ad button is removed instead.
                if (!ShownAd)
                {
                    Card01Ad.localScale = Vector3.one;
                    Card01Ad.gameObject.SetActive(true);
                    PutAdBtns();
                }  
                else
                    HideAdBtns(card);

                // The second quarter turn to 180 completes the flip and settles the 1.05 pop back
                // to normal scale.
                LeanTween.rotateY(Card01.gameObject, 180f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.scale(Card01.rectTransform, Vector3.one, 0.15f);
                break;
            case 2:
                // Same sequence as card 1, using the second card's fields and reward.
                DataControl.Instance.AddBaikoins(reward02);
                LeanTween.rotateY(Card02.gameObject, 90f, 0.15f).setEase(LeanTweenType.easeInQuad);
                LeanTween.scale(Card02.rectTransform, ScaleUp, 0.15f);
                yield return new WaitForSeconds(0.15f);
                StartCoroutine(PutConfeti(Card02.transform.position));
                Baikoins.text = DataControl.Instance.TotalScore.ToString();
                Card02Txt.text = reward02.ToString();
                Card02Txt.gameObject.SetActive(true);
                Card02.sprite = OpenCard;
                Card02B.sprite = OpenCard;
                Card02.raycastTarget = false;
                Card02B.raycastTarget = false;

                if (reward02 > 45)
                    Card02AdImg.sprite = GoldCoin;
                else if (reward02 > 15)
                    Card02AdImg.sprite = SilverCoin;
                else
                    Card02AdImg.sprite = BronzeCoin;
                Card02AdImg.SetNativeSize();

                if (!ShownAd)
                {
                    Card02Ad.localScale = Vector3.one;
                    Card02Ad.gameObject.SetActive(true);
                    PutAdBtns();
                }
                else
                    HideAdBtns(card);

                LeanTween.rotateY(Card02.gameObject, 180f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.scale(Card02.rectTransform, Vector3.one, 0.15f);
                break;
            case 3:
                // Same sequence as card 1, using the third card's fields and reward.
                DataControl.Instance.AddBaikoins(reward03);
                LeanTween.rotateY(Card03.gameObject, 90f, 0.15f).setEase(LeanTweenType.easeInQuad);
                LeanTween.scale(Card03.rectTransform, ScaleUp, 0.15f);
                yield return new WaitForSeconds(0.15f);
                StartCoroutine(PutConfeti(Card03.transform.position));
                Baikoins.text = DataControl.Instance.TotalScore.ToString();
                Card03Txt.text = reward03.ToString();
                Card03Txt.gameObject.SetActive(true);
                Card03.sprite = OpenCard;
                Card03B.sprite = OpenCard;
                Card03.raycastTarget = false;
                Card03B.raycastTarget = false;

                if (reward03 > 45)
                    Card03AdImg.sprite = GoldCoin;
                else if (reward03 > 15)
                    Card03AdImg.sprite = SilverCoin;
                else
                    Card03AdImg.sprite = BronzeCoin;
                Card03AdImg.SetNativeSize();

                if (!ShownAd)
                {
                    Card03Ad.localScale = Vector3.one;
                    Card03Ad.gameObject.SetActive(true);
                    PutAdBtns();
                } 
                else
                    HideAdBtns(card);

                LeanTween.rotateY(Card03.gameObject, 180f, 0.15f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.scale(Card03.rectTransform, Vector3.one, 0.15f);
                break;
        }
    }

    /// <summary>
    /// Refreshes only the coin counter.
    /// </summary>
    public void UpdateDailyCanvas()
    {
        Baikoins.text = DataControl.Instance.TotalScore.ToString();
    }

    /// <summary>
    /// Wrapper so PutAdBtns can start the pulse coroutine.
    /// </summary>
    private void AnimAdBtns()
    {
        StartCoroutine(AnimAdBtnsCo());
    }

    /// <summary>
    /// Self-restarting pulse over the ad buttons of the cards not yet flipped. The first pass
    /// places and shows the line effects and waits 1 s; each pass then scales the buttons to 1.1
    /// and back and plays the lines. EndLineAnim is checked after every wait because HideAdBtns can
    /// set it at any time.
    /// </summary>
    IEnumerator AnimAdBtnsCo()
    {
        if (EndLineAnim == true)
            yield break;

        switch (FirstCard)
        {
            // The x offsets -303, 0 and 303 are the three card columns; this branch covers all
            // three cards.
            case -1:
                if (!StartedAdAnim)
                {
                    StartedAdAnim = true;
                    AdLines01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-303f, -20);
                    AdLines02.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -20f);
                    AdLines03.GetComponent<RectTransform>().anchoredPosition = new Vector2(303f, -20f);
                    AdLines01.gameObject.SetActive(true);
                    AdLines02.gameObject.SetActive(true);
                    AdLines03.gameObject.SetActive(true);

                    yield return new WaitForSeconds(1f);
                }

                if (EndLineAnim == true)
                    yield break;

                LeanTween.scale(Card01Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card02Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card03Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                yield return new WaitForSeconds(0.15f);

                if (EndLineAnim == true)
                    yield break;

                AdLines01.AnimateLines();
                AdLines02.AnimateLines();
                AdLines03.AnimateLines();
                LeanTween.scale(Card01Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card02Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card03Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                break;
            // Card 1 was revealed, so the two line effects go to columns 0 and 303 for cards 2 and
            // 3, and the third line is hidden.
            case 1:
                if (!StartedAdAnim)
                {
                    StartedAdAnim = true;
                    AdLines01.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -20f);
                    AdLines02.GetComponent<RectTransform>().anchoredPosition = new Vector2(303f, -20f);
                    AdLines01.gameObject.SetActive(true);
                    AdLines02.gameObject.SetActive(true);
                    if (AdLines03.gameObject.activeSelf)
                        AdLines03.gameObject.SetActive(false);

                    yield return new WaitForSeconds(1f);
                }

                if (EndLineAnim == true)
                    yield break;

                LeanTween.scale(Card02Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card03Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                yield return new WaitForSeconds(0.15f);

                if (EndLineAnim == true)
                    yield break;

                AdLines01.AnimateLines();
                AdLines02.AnimateLines();
                LeanTween.scale(Card02Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card03Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                break;
            // Card 2 revealed: lines at -303 and 303, over cards 1 and 3.
            case 2:
                if (!StartedAdAnim)
                {
                    StartedAdAnim = true;
                    AdLines01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-303f, -20f);
                    AdLines02.GetComponent<RectTransform>().anchoredPosition = new Vector2(303f, -20f);
                    AdLines01.gameObject.SetActive(true);
                    AdLines02.gameObject.SetActive(true);
                    if (AdLines03.gameObject.activeSelf)
                        AdLines03.gameObject.SetActive(false);

                    yield return new WaitForSeconds(1f);
                }

                if (EndLineAnim == true)
                    yield break;

                LeanTween.scale(Card01Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card03Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                yield return new WaitForSeconds(0.15f);

                if (EndLineAnim == true)
                    yield break;

                AdLines01.AnimateLines();
                AdLines02.AnimateLines();
                LeanTween.scale(Card01Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card03Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                break;
            // Card 3 revealed: lines at -303 and 0, over cards 1 and 2.
            case 3:
                if (!StartedAdAnim)
                {
                    StartedAdAnim = true;
                    AdLines01.GetComponent<RectTransform>().anchoredPosition = new Vector2(-303f, -20f);
                    AdLines02.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -20f);
                    AdLines01.gameObject.SetActive(true);
                    AdLines02.gameObject.SetActive(true);
                    if (AdLines03.gameObject.activeSelf)
                        AdLines03.gameObject.SetActive(false);

                    yield return new WaitForSeconds(1f);
                }

                if (EndLineAnim == true)
                    yield break;

                LeanTween.scale(Card01Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card02Ad, new Vector3(1.1f, 1.1f, 1.1f), 0.15f).setEase(LeanTweenType.easeOutCubic);
                yield return new WaitForSeconds(0.15f);

                if (EndLineAnim == true)
                    yield break;

                AdLines01.AnimateLines();
                AdLines02.AnimateLines();
                LeanTween.scale(Card01Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(Card02Ad, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutCubic);
                break;
            // Any other FirstCard animates nothing but still keeps the loop going.
            default:
                break;
        }

        // Gap before the next pass; with the 0.15 s pulse a pass lasts 1 s, and the first one 2 s
        // because of the extra setup wait.
        yield return new WaitForSeconds(0.85f);

        // Each pass starts a fresh coroutine rather than looping in place; the flag test is what
        // ends the chain.
        if (EndLineAnim == false)
            StartCoroutine(AnimAdBtnsCo());
    }

    /// <summary>
    /// Called after the ad flip with the card just revealed. Stops the pulse chain, hides the two
    /// line effects, shows that card's coin icon at full scale and shrinks away the button of the
    /// card picked neither first nor by ad; e.g. FirstCard 2 and btn 1 shrinks card 3's button.
    /// </summary>
    private void HideAdBtns(int btn)
    {
        EndLineAnim = true;
        AdLines01.gameObject.SetActive(false);
        AdLines02.gameObject.SetActive(false);

        switch (btn)
        {
            case 1:
                Card01Ad.localScale = Vector3.one;
                Card01Ad.gameObject.SetActive(true);
                if (FirstCard.Equals(2))
                    LeanTween.scale(Card03Ad, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                if (FirstCard.Equals(3))
                    LeanTween.scale(Card02Ad, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                break;
            case 2:
                Card02Ad.localScale = Vector3.one;
                Card02Ad.gameObject.SetActive(true);
                if (FirstCard.Equals(1))
                    LeanTween.scale(Card03Ad, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                if (FirstCard.Equals(3))
                    LeanTween.scale(Card01Ad, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                break;
            case 3:
                Card03Ad.localScale = Vector3.one;
                Card03Ad.gameObject.SetActive(true);
                if (FirstCard.Equals(1))
                    LeanTween.scale(Card02Ad, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                if (FirstCard.Equals(2))
                    LeanTween.scale(Card01Ad, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
                break;
        }
    }

    /// <summary>
    /// Spawns a confetti copy 0.5 units below the card and 0.1 back along z, and removes it after 1
    /// s.
    /// </summary>
    IEnumerator PutConfeti(Vector3 pos)
    {
        GameObject ConfetiInstance = null;
        ConfetiInstance = Instantiate(ConfetiObj, pos + new Vector3(0, -0.5f, -0.1f), Quaternion.identity);
        ConfetiInstance.SetActive(true);
        yield return new WaitForSeconds(1f);
        Destroy(ConfetiInstance);
    }

    /// <summary>
    /// Raises the drum volume by 0.005 every 0.1 s while it is under 0.5, until a card flips; from
    /// silence the cap is reached after 100 steps, about 10 s.
    /// </summary>
    IEnumerator StartDrumming()
    {
        while (!CardFlipped)
        {
            AudioCandy.volume += AudioCandy.volume < 0.5f ? 0.005f : 0f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Close button handler: fades the backdrop and slides the popup down to -1650, finishing in
    /// AnimOutEnd.
    /// </summary>
    public void BottomBtnPress()
    {
        if (!CanInteract)
            return;
        CanInteract = false;
        LeanTween.alpha(BlackPanel, 0f, 0.3f);
        LeanTween.moveY(Popup, -1650f, 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(AnimOutEnd);
        CancelInvoke("AnimButtonLoop");
        // From here on a finished video credits coins directly instead of flipping, and PutAdBtns
        // no longer starts.
        OnTransitionOut = true;
        AudioManager.Instance.PlayEffect3(PopOut);

        // When a video has already been watched, AppodealManager is told to drop the pending
        // callback.
        if (ShownAd)
            AppodealManager.instance.CancelAdCallback();

        Bugsnag.LeaveBreadcrumb("Closing daily reward canvas");
    }

    /// <summary>
    /// Runs when the slide-out tween ends.
    /// </summary>
    private void AnimOutEnd()
    {
        dailyOut = false;
        // Re-allowed so a hidden panel can be reopened through ShowDailyPanelInstance.
        CanInteract = true;

        // With no card revealed, the panel is only hidden and keeps its rolled rewards for the
        // next show.
        if (!CardFlipped)
            gameObject.SetActive(false);
        else
        {
            DataControl.Instance.SaveData();
            // Releases the singleton so a new manager can register; while a video is pending
            // (AdCard 1 to 3) the object stays so AdFinished can credit the reward and then
            // destroy it.
            Instance = null;
            if (AdCard < 1)
                Destroy(gameObject);
        }        
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so 0 to 100 gives 101 outcomes: 100 pays
    /// 100 (1 in 101), 90-99 pay 50 (10), 30-89 pay 20 (60), 0-29 pay 10 (30). E.g. a roll of 45
    /// returns 20.
    /// </summary>
    private int RandReward()
    {
        int initialRand = Random.Range(0, 101);
        if (initialRand > 99)
            return 100;
        else if (initialRand > 89)
            return 50;
        else if (initialRand > 29)
            return 20;
        else
            return 10;
    }

    /// <summary>
    /// Shows ad buttons on the two cards still face down, pops them to full scale and starts the
    /// pulse loop. StartedAdAnim, set on the loop's first pass, stops a second call from starting
    /// another chain.
    /// </summary>
    void PutAdBtns()
    {
        if (OnTransitionOut || StartedAdAnim)
            return;

        switch (FirstCard)
        {
            case -1:
                Card01Ad.gameObject.SetActive(true);
                Card02Ad.gameObject.SetActive(true);
                Card03Ad.gameObject.SetActive(true);

                LeanTween.scale(Card01Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                LeanTween.scale(Card02Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                LeanTween.scale(Card03Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                AnimAdBtns();
                break;
            case 1:
                Card02Ad.gameObject.SetActive(true);
                Card03Ad.gameObject.SetActive(true);

                LeanTween.scale(Card02Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                LeanTween.scale(Card03Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                AnimAdBtns();
                break;
            case 2:
                Card01Ad.gameObject.SetActive(true);
                Card03Ad.gameObject.SetActive(true);

                LeanTween.scale(Card01Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                LeanTween.scale(Card03Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                AnimAdBtns();
                break;
            case 3:
                Card01Ad.gameObject.SetActive(true);
                Card02Ad.gameObject.SetActive(true);

                LeanTween.scale(Card01Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                LeanTween.scale(Card02Ad, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                AnimAdBtns();
                break;
        }
    }

    /// <summary>
    /// Grows the close button to 1.2 over 0.26 s, then ButtonAnimBack returns it to 1 over 0.3 s,
    /// so each 2.3 s cycle has about 1.7 s of rest.
    /// </summary>
    void AnimButtonLoop()
    {
        AnimId = LeanTween.scale(Button, new Vector3(1.2f, 1.2f, 1.2f), 0.26f).setEase(LeanTweenType.easeOutQuart).setOnComplete(ButtonAnimBack).id;
    }

    void ButtonAnimBack()
    {
        AnimId = LeanTween.scale(Button, Vector3.one, 0.3f).setEase(LeanTweenType.easeInOutQuart).id;
    }
}
