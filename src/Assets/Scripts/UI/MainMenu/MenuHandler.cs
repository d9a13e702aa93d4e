/*
 * Runs the main menu scene: it slides groups of big buttons on and off screen with LeanTween,
 * routes each button press by its MenuBtn index, and loads the next scene once the last exit tween
 * completes. A single CanChange flag gates input. Each handler clears it on entry, and a tween
 * completion callback or a delayed InteractOn sets it again, so a second press is ignored until
 * the current animation chain ends. IsOnMainMenu and OnSection record which menu is showing, and
 * BackOnMainMenu reads them to undo the right submenu. Alongside this, the class runs the
 * daily-reward countdown, a social-reward popup whose states persist in PlayerPrefs, a language
 * switcher that reloads the title scene, and the trap tier selector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity calls Start once when the scene loads. Most other methods run as LeanTween completion
/// callbacks, as string-named Invoke targets, or from UI buttons, so renaming a method breaks its
/// Invoke call without a compile error.
/// </summary>
public class MainMenuHandler : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads. When true, Start slides the main buttons
    /// in with no initial delay; otherwise the first button waits 0.6 s.
    /// </summary>
    public static bool FromMenu;

    /// <summary>
    /// Taken from persistentTitle.Instance in Start and used only by SetBackBtnOnTitle and
    /// AnimOutTitleTiles.
    /// </summary>
    persistentTitle titleReference;

    /// <summary>
    /// HiddenPos is the off-screen x of every sliding button. AboutOutPos and SocialIcoOutPos are
    /// the on-screen y values; hidden y is 472 and 173 lower, so About hides at -1150 and
    /// SocialIcon at -90.
    /// </summary>
    float AnimTime = 0.3f, HiddenPos = -1120f, AboutOutPos = -678f, SocialIcoOutPos = 83f;

    public GameObject SocialBtns;
    public GameObject SoonTutoTag;

    public GameObject TierUpBtn, TierDownBtn;
    public Image PinTierImg;
    public TMPro.TextMeshProUGUI PinTierTxt;

    public TMPro.TextMeshProUGUI DailyBtnCountdownTxt;
    public RectTransform DailyCountdownRect, DailyNotificationIcon;
    public Image DailyBtnIconImg;

    //BIG MENU BUTTONS

    public RectTransform Coin, Play, Solo, Granny, Versus, Scores, Settings, Tutos, About, EveryplayRecBtn, SocialIcon, FeedbackRect;

    public RectTransform SoloTuto, VsTuto, Store, TrapsTuto;
    public RectTransform IceTuto, BigTuto, EyeTuto, MagTuto, SpyTuto, BombTuto, WhatsNewBtn, challengeMenuBtn, dailyRewardMenuBtn;
    public RectTransform BaikohSaysBtn, DictationBtn, WordListBtn, NoRepeatBtn, BombChallengeBtn;

    public RectTransform WhatsNewTitle2, WhatsNewDesc2, WhatsNewTitle3, WhatsNewDesc3;

    public ChompLoading ChompLoad;
    public TextBlobScript TxtBlob;
    public QuitCanvasScript QuitCanvas;
    public MoreBadgeInfoHandler TrapsInfoCanvas;

    public CanvasGroup WhatsNewCanvas, WhatsNewTxt, AboutTxt;

    CanvasGroup LangSelectCanvas;

    MenuCoinScript menuCoinScript;

    public AudioClip SocialMoveIn, SocialMoveOut, CheerShort;

    public Sprite EnFlag, EsFlag, RuFlag, BrFlag, FrFlag, DeFlag, ItFlag, PinnedSprite, UnpinnedSprite;
    public Image MenuLangFlag;

    public TMPro.TextMeshProUGUI LangChangeWait;

    public TMPro.TextMeshProUGUI DebugQuickTierUpTxt;

    /// <summary>
    /// SocialRewardOut is true while the reward popup is visible. CanUseSocialPanel gates its
    /// buttons. GivingReward stops a second "+N" animation from starting while one is running.
    /// </summary>
    bool SocialRewardOut, CanUseSocialPanel, GivingReward;

    /// <summary>
    /// LangFlagTransform slides between x -116 (shown) and 116 (hidden).
    /// </summary>
    RectTransform LangFlagTransform, PinTierTxtRect;

    /// <summary>
    /// totalGamesAndChallenges is read once in Start and paces how often the social popup
    /// reappears. PinnedTierTxtTween holds the id of the last pin-text tween so it can be
    /// cancelled.
    /// </summary>
    int totalGamesAndChallenges, PinnedTierTxtTween;

    /// <summary>
    /// Last app version whose what's-new page was opened. It defaults to "-", so it differs from
    /// any real version until NewCanvasOut stores one.
    /// </summary>
    string WhatsNewVerShown;
    /// <summary>
    /// CanChange is the shared input gate described above. lastRewardPanelWasMNP decides which of
    /// the two popup variants is due next. SocialPanelMNPmode records which variant is open now.
    /// </summary>
    bool CanChange, IsOnMainMenu, lastRewardPanelWasMNP, SocialPanelMNPmode;

    /// <summary>
    /// These values are the ints the UI buttons pass to BtnSelected, so order matters: NONE is 0,
    /// PLAY 1, SOLO 2, ZEN 3, and the range checks treat ICETUTO(13) to BOMBTUTO(18) and
    /// BAIKOHSAYS(21) to BOMBCHALLENGE(25) as blocks. Inserting a value shifts every later index.
    /// </summary>
    enum MenuBtn
    {
        NONE, PLAY, SOLO, ZEN, VERSUS, SCORES, SETTINGS, TUTORIALS, ABOUT,
        SOLOTUTO, VERSUSTUTO, STORE, TRAPSTUTO, ICETUTO, BIGTUTO, EYETUTO, MAGTUTO, SPYTUTO, BOMBTUTO, WHATSNEW,
        CHALLENGE, BAIKOHSAYS, DICTATION, WORDLIST, NOREPEAT, BOMBCHALLENGE, DAILYREWARD
    }

    PhraseAnimationController Banner;
    /// <summary>
    /// MenuBtn value of the submenu on screen (SOLO, TUTORIALS, TRAPSTUTO or CHALLENGE); it is NONE
    /// on the main menu. Nothing resets it on the direct challenge path in Start, where
    /// ChallengeBtnsIn sets it.
    /// </summary>
    int OnSection;

    public LangSelectScript LangSelectPanel;
    /// <summary>
    /// Language index 0 to 6, matching the ChangeLangMenu parameter. Index 2 also switches several
    /// texts to alternative fonts.
    /// </summary>
    int Lang;
    /// <summary>
    /// Static cache for TryOpenFBApp: -1 not yet checked, 1 app found, 0 not found. Being static,
    /// it survives menu reloads, so the package scan runs at most once per process.
    /// </summary>
    private static int FacebookAppInstalled = -1;

    //SOCIAL REWARD PUPUP

    public RectTransform SocialRewardsBackPanel, SocialRewardsPopup, baikoinsPlus, SocialRewardsBanner;
    public Image SocialRewardsFacebookBtn, SocialRewardsTwitterBtn, SocialRewardFacebookIcon, SocialRewardTwitterIcon;
    public Sprite TumblrIconSprite;
    public GameObject MNPmodeExtraObjs;

    public TMPro.TextMeshProUGUI SocialRewardsBaikoins, SocialRewardTitle, SocialRewardDesc, SocialRewardsBtn2Txt, BaikoinsPlusTxt;

    /// <summary>
    /// Reward states as stored in PlayerPrefs: -1 popup never answered, 0 "maybe later", -2 "no
    /// thanks", 1 link opened but reward not yet paid, 2 reward paid. The in-memory -3 only exists
    /// until CheckSocialReward loads the stored values.
    /// </summary>
    int FacebookRewardState = -3, TwitterRewardState = -3, MNPFacebookRewardState = -3, MNPPollRewardState = -3;

    void Start()
    {
        // Gets the persistentTitle component from the instance object; the title tiles and back
        // skull are driven through this reference.
        titleReference = persistentTitle.Instance.GetComponent<persistentTitle>();

        // The banner animation controller sits on the main camera, so each section change
        // (ToSoloSelect, ToTutoSelect and so on) goes through it.
        Banner = Camera.main.GetComponent<PhraseAnimationController>();
        menuCoinScript = Coin.GetComponent<MenuCoinScript>();

        //We place the big menu buttons outside the screen
        Play.anchoredPosition = new Vector2(HiddenPos, Play.anchoredPosition.y);
        Versus.anchoredPosition = new Vector2(HiddenPos, Versus.anchoredPosition.y);
        Scores.anchoredPosition = new Vector2(HiddenPos, Scores.anchoredPosition.y);
        Store.anchoredPosition = new Vector2(HiddenPos, Store.anchoredPosition.y);
        Settings.anchoredPosition = new Vector2(HiddenPos, Settings.anchoredPosition.y);
        Tutos.anchoredPosition = new Vector2(HiddenPos, Tutos.anchoredPosition.y);

        // While the stored version differs from the running one, the NewIco badge on the
        // what's-new button stays on until NewCanvasOut records the current version.
        WhatsNewVerShown = PlayerPrefs.GetString("whatsNew", "-");
        if (WhatsNewVerShown != Application.version)
        {
            WhatsNewBtn.transform.Find("NewIco").gameObject.SetActive(true);
        }

        // Games plus challenges played. CheckSocialReward compares it with LastMaybeLaterCheck + 4
        // to space out popups.
        totalGamesAndChallenges = DataControl.Instance.TotalG + PlayerPrefs.GetInt("challengesPlayed", 0);

        // Parks About and SocialIcon at the same hidden offsets HideMain uses, so the slide-in
        // tweens below and in ShowMain start from off screen.
        About.anchoredPosition = new Vector2(About.anchoredPosition.x, AboutOutPos - 472f);
        SocialIcon.anchoredPosition = new Vector2(SocialIcon.anchoredPosition.x, SocialIcoOutPos - 173f);

        // With a connection already up, the daily check runs now; otherwise WaitForServerStamp
        // polls and starts it later.
        if (DataControl.Instance.GotConnection)
        {
            StartCoroutine(CheckDailyReward());
        }
        else
        {
            StartCoroutine(WaitForServerStamp());
        }
        // Activated before the slide-in branch so that the activeSelf check further down tweens it
        // onto the screen.
        challengeMenuBtn.gameObject.SetActive(true);

        //Get Fb highscore to add to total
        if (FacebookManager.instance != null)
        {
            FacebookManager.instance.GetFbHighscoreAtStart();
        }

        Lang = DataControl.Instance.GetLang();
        LangSelectPanel.InitPanel(true, Lang);
        LangFlagTransform = MenuLangFlag.GetComponent<RectTransform>();
        LangSelectCanvas = LangSelectPanel.GetComponent<CanvasGroup>();
        // Language 0 keeps whatever flag sprite the scene already has; SetLangFlag only handles 1
        // to 6.
        if (!Lang.Equals(0)) { SetLangFlag(); }

        FeedbackRect.GetComponent<TMPro.TextMeshProUGUI>().text = LangManager.instance.GetText("FeedbackMainMenuBottomTxt");

        // gameConstructor.onChallenge is still set when coming back from a challenge game. In that
        // case the menu opens straight on the challenge list after 0.8 s, and the flag is cleared
        // so the next menu load shows the main buttons. IsOnMainMenu stays false on this path.
        if (gameConstructor.onChallenge)
        {
            Banner.ToChallengeSelect();
            SetBackBtnOnTitle(true);

            Invoke("ChallengeBtnsIn", 0.8f);
            gameConstructor.onChallenge = false;
        }
        else
        {
            // Staggered entry: from a fresh start the delays are Play 0.6, Versus 0.7, Scores 0.8,
            // Store 0.9, Settings 1.0 and Tutos 1.1. About then follows at 1.4 and SocialIcon at
            // 1.5, each animation lasting AnimTime.
            float YieldTime = FromMenu ? 0.0f : 0.6f;

            LeanTween.moveX(Play, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
            YieldTime += 0.1f;
            LeanTween.moveX(Versus, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
            YieldTime += 0.1f;
            LeanTween.moveX(Scores, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
            YieldTime += 0.1f;
            LeanTween.moveX(Store, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
            YieldTime += 0.1f;
            LeanTween.moveX(Settings, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
            YieldTime += 0.1f;
            // Tutos is the last main button to land, so its completion (StartFinished) is what
            // first opens input.
            LeanTween.moveX(Tutos, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime).setOnComplete(StartFinished);
            LeanTween.moveY(About, AboutOutPos, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime + 0.3f);
            LeanTween.moveY(SocialIcon, SocialIcoOutPos, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime + 0.4f);
            LeanTween.scale(WhatsNewBtn, Vector3.one, AnimTime).setEase(LeanTweenType.easeOutCubic).setDelay(YieldTime + 0.3f);
            LeanTween.moveX(LangFlagTransform, -116f, AnimTime).setEase(LeanTweenType.easeOutCubic).setDelay(YieldTime + 0.3f);
            if (challengeMenuBtn.gameObject.activeSelf)
            {
                LeanTween.moveX(challengeMenuBtn, 158f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
            }
            // Set at once, although CanChange stays false until StartFinished runs.
            IsOnMainMenu = true;
        }

        TrapsInfoCanvas.GenerateAssets();

        // Checks after a delay whether a social reward popup is due.
        StartCoroutine(CheckSocialReward());

        Bugsnag.LeaveBreadcrumb("Started menu scene");

        // maxTier is the highest unlocked tier. tempSelectedTier is the tier shown on the coin,
        // and ChangeSelectedTier may move it above maxTier.
        maxTier = DataControl.Instance.GetTier();
        tempSelectedTier = DataControl.selectedTier;
        PinTierTxtRect = PinTierTxt.GetComponent<RectTransform>();
        menuCoinScript.SetNewCoinTier(DataControl.selectedTier);

        // With fewer than two tiers the pin has nothing to choose between, so the pin UI is hidden
        // and any stored lock is cleared.
        if(maxTier < 2)
        {
            HideLockedTier();
            DataControl.lockTierChange = false;
        }

        // Tier 0 only: no arrows. Otherwise the pin image and text are brought in line with the
        // stored lock.
        if (maxTier < 1)
        {
            TierUpBtn.SetActive(false);
            TierDownBtn.SetActive(false);
        }
        else
        {
            SetTierLocked(DataControl.lockTierChange);
            // For language 2 the arrow fonts are swapped a tenth of a second later through
            // SetQuicksandTierArrows.
            if (DataControl.Instance.GetLang().Equals(2)) { Invoke("SetQuicksandTierArrows", 0.1f); }
        }

        if(DebugQuickTierUpTxt != null)
        {
            DebugQuickTierUpTxt.text = "Quick tier\nup: " + (DataControl.Instance.debugQuickTierUp ? "yes" : "no");
        }
    }

    /// <summary>
    /// Gives both tier arrow labels the QuicksandRegular font; it is only scheduled when the
    /// language index is 2.
    /// </summary>
    void SetQuicksandTierArrows()
    {
        TierUpBtn.GetComponent<TMPro.TextMeshProUGUI>().font = LangManager.instance.QuicksandRegular;
        TierDownBtn.GetComponent<TMPro.TextMeshProUGUI>().font = LangManager.instance.QuicksandRegular;
    }

    /// <summary>
    /// Runs when the first slide-in ends. If the word list failed to load, it opens the language
    /// panel in dictionary-error mode instead of enabling input; OpenLangComplete then sets
    /// CanChange.
    /// </summary>
    void StartFinished()
    {
        if (DataControl.Instance.WordListFailedToLoad())
        {
            ChangeLangMenu(-5); //Show lang selection and no-internet overlay
        }
        else
        {
            CanChange = true;
        }
    }

    /// <summary>
    /// Polls for a connection with growing waits: tries rises 0.2 per pass and each wait is 1 +
    /// tries seconds (1.2, 1.4, 1.6 and so on). It gives up once tries passes 30, after roughly 150
    /// passes and about 2400 s in total.
    /// </summary>
    IEnumerator WaitForServerStamp()
    {
        float tries = 0f;
        while (!DataControl.Instance.GotConnection)
        {
            tries += 0.2f;
            if (tries > 30f)
            {
                yield break;
            }
            yield return new WaitForSeconds(1f + tries);
        }
        if (DataControl.Instance.GotConnection)
        {
            StartCoroutine(CheckDailyReward());

            // If the challenge button is inactive here, it is activated. It only slides in when
            // the main menu is up and idle; otherwise the next ShowMain call will move it in.
            if (!challengeMenuBtn.gameObject.activeSelf)
            {
                challengeMenuBtn.gameObject.SetActive(true);
                if (IsOnMainMenu && CanChange)
                {
                    LeanTween.moveX(challengeMenuBtn, 158f, AnimTime).setEase(LeanTweenType.easeOutBack);
                }
            }
        }
    }

    /// <summary>
    /// The usual string-named Invoke target for reopening input after a fixed delay.
    /// </summary>
    void InteractOn()
    {
        CanChange = true;
    }

    /// <summary>
    /// Entry point for menu buttons, keyed by MenuBtn int. CanChange is cleared first, and every
    /// branch must end in something that sets it again (a tween callback, InteractOn or
    /// NewCanvasOut). Branches that lead to a scene change leave it false. Values matching no
    /// branch still consume CanChange.
    /// </summary>
    public void BtnSelected(int btn)
    {
        if (!CanChange) { return; }
        CanChange = false;

        // PLAY opens the solo submenu: HideMain(SOLO) ends by calling SoloModesIn.
        if (btn.Equals((int)MenuBtn.PLAY)) //Open Solo select
        {
            HideMain((int)MenuBtn.SOLO);
            Banner.ToSoloSelect();
            SetBackBtnOnTitle(true);
        }
        else if (btn.Equals((int)MenuBtn.SOLO)) //Go to endless
        {
            // Both solo modes go straight to a game: SoloModesOut stores the target in ToScene and
            // ends in ChangeSceneNow.
            SoloModesOut((int)MenuBtn.SOLO);
        }
        else if (btn.Equals((int)MenuBtn.ZEN)) //Go to granny
        {
            SoloModesOut((int)MenuBtn.ZEN);
        }
        else if (btn.Equals((int)MenuBtn.VERSUS))
        {
            // HideMain(NONE) ends in ChangeSceneNow, which reads ToScene. The title tiles are only
            // animated out when the "VsTuto" key is missing, which is the case where
            // ChangeSceneNow loads the versus tutorial.
            ToScene = btn;
            HideMain((int)MenuBtn.NONE);
            Banner.AnimateOut();
            if (!PlayerPrefs.HasKey("VsTuto")) { AnimOutTitleTiles(); }
        }
        else if (btn.Equals((int)MenuBtn.SCORES) || btn.Equals((int)MenuBtn.SETTINGS))
        {
            ToScene = btn;
            HideMain((int)MenuBtn.NONE);
            Banner.AnimateOut();
        }
        else if (btn.Equals((int)MenuBtn.TUTORIALS)) //Open Tutorials menu
        {
            HideMain((int)MenuBtn.TUTORIALS);
            Banner.ToTutoSelect();
            SetBackBtnOnTitle(true);
        }
        else if (btn.Equals((int)MenuBtn.ABOUT)) //Open about the app page
        {
            // Mode 2 puts the about text into the shared what's-new canvas; no scene change
            // happens.
            ShowWhatsNewCanvas(2);
        }
        else if (btn.Equals((int)MenuBtn.SOLOTUTO) || btn.Equals((int)MenuBtn.VERSUSTUTO)) //Go to solo/versus tutorial
        {
            // SOLOTUTO (9) and VERSUSTUTO (10) are both above SOLO, so TutoBtnsOut takes its
            // scene-change branch.
            TutoBtnsOut(btn);
        }
        else if (btn.Equals((int)MenuBtn.TRAPSTUTO)) //Open traps menu
        {
            // CallTrapBtns sets OnSection to TRAPSTUTO and runs TutoBtnsOut(SOLO), where SOLO
            // means "open the trap list".
            Banner.ToTrapsSelect();
            CallTrapBtns();
            SetBackBtnOnTitle(true);
        }
        else if (btn.Equals((int)MenuBtn.WHATSNEW)) //Open what's new page
        {
            ShowWhatsNewCanvas(1);
        }
        else if (btn.Equals((int)MenuBtn.STORE)) //Open store page
        {
            ToScene = btn;
            HideMain((int)MenuBtn.NONE);
            Banner.AnimateOut();
        }
        else if (btn.Equals((int)MenuBtn.CHALLENGE)) //Open daily challenges menu
        {
            AudioManager.Instance.AudioTouch();
            Banner.ToChallengeSelect();
            SetBackBtnOnTitle(true);
            HideMain((int)MenuBtn.CHALLENGE);
        }
        else if (btn > (int)MenuBtn.TRAPSTUTO && btn < (int)MenuBtn.BOMBTUTO + 1) //Show more info about selected trap
        {
            // Shows the info card for one trap, ICETUTO (13) to BOMBTUTO (18). No animation chain
            // follows, so input reopens after 0.4 s.
            CallTrapInfo(btn);
            Invoke("InteractOn", 0.4f);
        }
        else if (btn > ((int)MenuBtn.CHALLENGE) && btn < ((int)MenuBtn.BOMBCHALLENGE + 1)) //Go to selected daily challenge
        {
            // Stores the challenge type in static gameConstructor state for the game scene.
            // ChangeSceneNow's CHALLENGE case leaves curChallengeType untouched, so this value
            // reaches the game.
            switch (btn)
            {
                case (int)MenuBtn.BAIKOHSAYS:
                    gameConstructor.curChallengeType = ChallengeType.BaikohSays;
                    break;
                case (int)MenuBtn.DICTATION:
                    gameConstructor.curChallengeType = ChallengeType.BaikohSaysOnlyWords;
                    break;
                case (int)MenuBtn.WORDLIST:
                    gameConstructor.curChallengeType = ChallengeType.WordList;
                    break;
                case (int)MenuBtn.NOREPEAT:
                    gameConstructor.curChallengeType = ChallengeType.NoRepeatFixedLetters;
                    break;
                case (int)MenuBtn.BOMBCHALLENGE:
                    gameConstructor.curChallengeType = ChallengeType.BombChallenge;
                    break;
            }
            AnimOutTitleTiles();
            Banner.AnimateOut();
            // false means "leave for a game": ChallengeBtnsOut sets ToScene to CHALLENGE and ends
            // in ChangeSceneNow.
            ChallengeBtnsOut(false);
        }
        else if (btn.Equals((int)MenuBtn.DAILYREWARD)) //Open daily reward panel
        {
            // No reward yet: input is restored and the method returns before the ForceHide call at
            // the end.
            if (!dailyRewardAvailable) { CanChange = true; return; }

            // Reuses a live DailyRewardManager if there is one. Otherwise it instantiates the
            // prefab and hands it a reference to this handler.
            if(DailyRewardManager.Instance != null)
            {
                DailyRewardManager.Instance.ShowDailyPanelInstance();
            }
            else
            {
                GameObject NewPanel = Instantiate<GameObject>(DailyPanelPrefab, Vector3.zero, Quaternion.identity);
                NewPanel.GetComponent<DailyRewardManager>().MenuHandler = this;
                if (Lang.Equals(2))
                {
                    // The true argument includes inactive children, so texts not yet shown also
                    // get the BloggerMedium font for language 2.
                    TMPro.TextMeshProUGUI[] TxtsToSetFont = NewPanel.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true);
                    for(int i = 0; i < TxtsToSetFont.Length; i++) { TxtsToSetFont[i].font = LangManager.instance.BloggerMedium; }
                }
            }
            Invoke("InteractOn", 0.4f);
            Bugsnag.LeaveBreadcrumb("Showing daily reward canvas");
        }

        // Runs for every accepted press except the early return above.
        TxtBlob.ForceHide();
    }

    /// <summary>
    /// True from ShowWhatsNewCanvas until HideWhatsNew; a second open during that time is ignored.
    /// </summary>
    bool whatsNewOut;

    /// <summary>
    /// The what's-new and about texts share one canvas and ScrollRect, so the scroll content is
    /// swapped to the chosen text. The canvas fades in over 0.2 s and the text starts fading after
    /// it. Only modes 1 and 2 attach NewCanvasOut, which is the call that reopens input.
    /// </summary>
    void ShowWhatsNewCanvas(int mode)
    {
        if (whatsNewOut) { return; }
        whatsNewOut = true;

        AudioManager.Instance.AudioTouch();

        WhatsNewCanvas.gameObject.SetActive(true);

        if (mode.Equals(1))
        {
            WhatsNewCanvas.GetComponent<ScrollRect>().content = WhatsNewTxt.GetComponent<RectTransform>();
            WhatsNewTxt.gameObject.SetActive(true);
            LeanTween.alphaCanvas(WhatsNewTxt, 1f, .2f).setDelay(0.2f).setOnComplete(NewCanvasOut);
        }
        else if (mode.Equals(2))
        {
            WhatsNewCanvas.GetComponent<ScrollRect>().content = AboutTxt.GetComponent<RectTransform>();
            AboutTxt.gameObject.SetActive(true);
            LeanTween.alphaCanvas(AboutTxt, 1f, .2f).setDelay(0.2f).setOnComplete(NewCanvasOut);
        }
        LeanTween.alphaCanvas(WhatsNewCanvas, 1f, .2f);
    }

    /// <summary>
    /// Runs after either mode finishes fading in, so opening the about page also records the
    /// version and clears the badge.
    /// </summary>
    void NewCanvasOut()
    {
        if (WhatsNewVerShown != Application.version)
        {
            PlayerPrefs.SetString("whatsNew", Application.version);
            WhatsNewBtn.transform.Find("NewIco").gameObject.SetActive(false);
        }

        CanChange = true;
    }

    /// <summary>
    /// Blocks a second close while the 0.4 s fade-out runs.
    /// </summary>
    bool hiding;

    public void HideWhatsNewCanvas() //Called from canvas back button
    {
        if (hiding) { return; }
        hiding = true;

        AudioManager.Instance.AudioTouch();
        // Only the text currently shown is at alpha 1, so an alpha above 0.5 tells which of the
        // two to fade out.
        if (WhatsNewTxt.alpha > 0.5f)
        {
            LeanTween.alphaCanvas(WhatsNewTxt, 0f, .2f);
        }
        else
        {
            LeanTween.alphaCanvas(AboutTxt, 0f, .2f);
        }
        LeanTween.alphaCanvas(WhatsNewCanvas, 0f, .2f).setDelay(0.2f).setOnComplete(HideWhatsNew);
    }

    void HideWhatsNew()
    {
        // Deactivates whichever text was open, then the canvas. Both whatsNewOut and hiding are
        // cleared so the canvas can open again.
        if (WhatsNewTxt.gameObject.activeSelf) { WhatsNewTxt.gameObject.SetActive(false); }
        if (AboutTxt.gameObject.activeSelf) { AboutTxt.gameObject.SetActive(false); }

        WhatsNewCanvas.gameObject.SetActive(false);

        whatsNewOut = false;

        CanChange = true;
        hiding = false;
    }

    /// <summary>
    /// MenuBtn value of the destination, read by ChangeSceneNow. It stays 0 (NONE) until a scene is
    /// chosen, and CheckDailyReward treats anything below 1 as "staying in the menu".
    /// </summary>
    int ToScene;

    /// <summary>
    /// Shared by the on-screen back buttons (fromBackBtn true) and other callers (false). Overlays
    /// are checked in a fixed order, and the first one that is open is the only one handled: cloud
    /// canvas, daily panel, what's-new canvas, language panel, trap info, quit canvas. After that
    /// comes the quit request on the main menu, and finally the step back out of a submenu.
    /// </summary>
    public void BackOnMainMenu(bool fromBackBtn)
    {
        if (!CanChange) { return; }
        CanChange = false;

        TxtBlob.ForceHide();

        // While the cloud canvas is open nothing here closes it; only input is restored after 0.4
        // s.
        if (CloudSelect.CloudCanvasOut)
        {
            Invoke("InteractOn", 0.4f);
        }
        else if (DailyRewardManager.dailyOut)
        {
            // Delegates closing the daily panel to DailyRewardManager.
            DailyRewardManager.Instance.BottomBtnPress();
            Invoke("InteractOn", 0.4f);
        }
        else if (whatsNewOut && fromBackBtn)
        {
            HideWhatsNewCanvas();
            Invoke("InteractOn", 0.4f);
        }
        else if (LangBarOut && fromBackBtn)
        {
            // CloseLangPanel restores input itself through CloseLangComplete, so no InteractOn is
            // scheduled here.
            CloseLangPanel();
        }
        else if (TrapsInfoCanvas.BadgeInfoOut)
        {
            Invoke("InteractOn", 0.3f);
            // When not called from a back button, input is restored but the trap card stays open.
            if (!fromBackBtn) { return; }
            TrapsInfoCanvas.DimissMoreInfo();
        }
        else if (QuitCanvas.IsPanelOut)
        {
            // Challenge info and info-mode panels close only on a back-button press. Any other
            // quit-canvas state is left open, and in every case input returns after 0.4 s.
            if (QuitCanvas.ChallengeInfo) { if (!fromBackBtn) { return; } QuitCanvas.DismissRequest(); }
            else if (QuitCanvas.InfoMode && fromBackBtn) { QuitCanvas.DismissRequest(); }
            Invoke("InteractOn", 0.4f);
        }
        else if (IsOnMainMenu && fromBackBtn)
        {
            // On the main menu a back press asks whether to quit instead of navigating.
            QuitCanvas.QuitRequest(fromBackBtn);
            Invoke("InteractOn", 0.5f);
        }
        else if (!IsOnMainMenu)
        {
            // From the trap list the back button returns to the tutorial list, not the main menu.
            // That is why the banner and title skull are only reset in the other branch.
            if (OnSection.Equals((int)MenuBtn.TRAPSTUTO))
            {
                TrapBtnsOut();
            }
            else
            {
                if (OnSection.Equals((int)MenuBtn.SOLO)) //Return from Solo Select
                {
                    // NONE tells each Out method to end in ShowMain and mark the main menu active.
                    SoloModesOut((int)MenuBtn.NONE);
                }
                else if (OnSection.Equals((int)MenuBtn.TUTORIALS)) //Return from Tutorials Menu
                {
                    TutoBtnsOut((int)MenuBtn.NONE);
                }
                else if (OnSection.Equals((int)MenuBtn.CHALLENGE)) //Return from Daily challenges menu
                {
                    ChallengeBtnsOut(true);
                }
                Banner.ToMainSelect();
                SetBackBtnOnTitle(false);
            }
        }
        else
        {
            // Reached on the main menu when the call did not come from a back button: only the
            // banner is reset.
            Banner.ToMainSelect();
            Invoke("InteractOn", 0.5f);
        }
    }

    /// <summary>
    /// Runs as the completion of the last exit tween. The solo, zen and challenge cases fill static
    /// gameConstructor fields, start the loading animation and hand off to GoToGame; the other
    /// cases load a scene directly. Zen and challenge both use GameMode 2, and onChallenge tells
    /// them apart. The challenge case keeps the board size and challenge type already set.
    /// </summary>
    void ChangeSceneNow()
    {
        // Set before any branch, so the flag is raised even when ToScene matches no case.
        AndroidBackBtn.Blocked = true;
        switch (ToScene)
        {
            case (int)MenuBtn.SOLO:
                gameConstructor.GameMode = 1;
                gameConstructor.IsMultiplayer = false;
                gameConstructor.onChallenge = false;
                gameConstructor.curChallengeType = ChallengeType.None;
                gameConstructor.boardSize.width = 8;
                ChompLoad.StartLoad(1);
                StartCoroutine(GoToGame());
                break;
            case (int)MenuBtn.ZEN:
                gameConstructor.GameMode = 2;
                gameConstructor.IsMultiplayer = false;
                gameConstructor.onChallenge = false;
                gameConstructor.curChallengeType = ChallengeType.None;
                gameConstructor.boardSize.width = 8;
                ChompLoad.StartLoad(2);
                StartCoroutine(GoToGame());
                break;
            case (int)MenuBtn.CHALLENGE:
                gameConstructor.GameMode = 2;
                gameConstructor.IsMultiplayer = false;
                gameConstructor.onChallenge = true;
                ChompLoad.StartLoad(2);
                StartCoroutine(GoToGame());
                break;
            case (int)MenuBtn.VERSUS:
                VersusMenuManager.versusMenuLogSent = false;
                // The "VsTuto" key decides whether the versus tutorial runs before the multiplayer
                // select screen.
                if (PlayerPrefs.HasKey("VsTuto"))
                {
                    SceneManager.LoadScene("multiplayerSelect");
                }
                else
                {
                    SceneManager.LoadScene("VsTutorial");
                }
                break;
            case (int)MenuBtn.SCORES:
                SceneManager.LoadScene("scores");
                break;
            case (int)MenuBtn.SETTINGS:
                SceneManager.LoadScene("settings");
                break;
            case (int)MenuBtn.ABOUT:
                StartCoroutine(ChangeSceneCo(ToScene));
                break;
            case (int)MenuBtn.SOLOTUTO:
                StartCoroutine(ChangeSceneCo(ToScene));
                break;
            case (int)MenuBtn.VERSUSTUTO:
                StartCoroutine(ChangeSceneCo(ToScene));
                break;
            case (int)MenuBtn.STORE:
                SceneManager.LoadScene("Store");
                break;
        }
    }

    /// <summary>
    /// Waits one frame, then 0.2 s for the about page or 0.4 s for either tutorial, before loading
    /// the scene.
    /// </summary>
    IEnumerator ChangeSceneCo(int btn)
    {
        yield return null;
        if (btn == (int)MenuBtn.ABOUT)
        {
            yield return new WaitForSeconds(0.2f);
            SceneManager.LoadScene("about");
        }
        else if (btn == (int)MenuBtn.SOLOTUTO)
        {
            yield return new WaitForSeconds(0.4f);
            SceneManager.LoadScene("Tutorial");
        }
        else if (btn == (int)MenuBtn.VERSUSTUTO)
        {
            yield return new WaitForSeconds(0.4f);
            SceneManager.LoadScene("VsTutorial");
        }
    }

    /// <summary>
    /// Polls every 0.2 s while words are still loading, adding up the wait in LoadTime. It then
    /// loads the game scene asynchronously with activation held back until at least 3 s have
    /// passed. Example: words ready after 5 polls, so LoadTime is 1.0 and the coroutine waits 2.0 s
    /// more; after 4 s of polling there is no extra wait.
    /// </summary>
    IEnumerator GoToGame()
    {
        float LoadTime = 0f;
        while (DataControl.Instance.LoadingWords || DataControl.Instance.StackingWordLoads)
        {
            LoadTime += 0.2f;
            yield return new WaitForSeconds(0.2f);
        }
        AsyncOperation Load = SceneManager.LoadSceneAsync("singleplayerGame");
        Load.allowSceneActivation = false;
        if (LoadTime < 3f) { yield return new WaitForSeconds(3f - LoadTime); }
        Load.allowSceneActivation = true;
    }

    /// <summary>
    /// Set by MoreInfoZen so that GrannyTutoEnd, reached after the info panel, does not start the
    /// mode.
    /// </summary>
    bool InfoZen;

    /// <summary>
    /// Only a successful end that did not come from the info panel leaves for zen. Any other call
    /// reopens input after 0.5 s and clears InfoZen.
    /// </summary>
    public void GrannyTutoEnd(bool success)
    {
        if (success && !InfoZen)
        {
            SoloModesOut((int)MenuBtn.ZEN);
            Banner.AnimateOut();
        }
        else
        {
            Invoke("InteractOn", 0.5f);
            InfoZen = false;
        }
    }

    /// <summary>
    /// Completion target when a submenu has finished sliding out. The first button of each submenu
    /// group stands for the whole group when deciding whether to deactivate it. The main buttons
    /// come back with the same 0.1 s stagger as in Start but no initial delay: Tutos starts at 0.5
    /// s and then calls InteractOn.
    /// </summary>
    void ShowMain()
    {
        float YieldTime = 0f;

        //When coming back from challenge selection, hide challenge submenu buttons
        if (BaikohSaysBtn.gameObject.activeSelf)
        {
            BaikohSaysBtn.gameObject.SetActive(false);
            DictationBtn.gameObject.SetActive(false);
            WordListBtn.gameObject.SetActive(false);
            NoRepeatBtn.gameObject.SetActive(false);
            BombChallengeBtn.gameObject.SetActive(false);
        }
        if (SoloTuto.gameObject.activeSelf)
        {
            SoloTuto.gameObject.SetActive(false);
            VsTuto.gameObject.SetActive(false);
            TrapsTuto.gameObject.SetActive(false);
        }

        LeanTween.moveX(Play, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Versus, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Scores, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Store, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Settings, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Tutos, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime).setOnComplete(InteractOn);
        LeanTween.moveY(About, AboutOutPos, AnimTime).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveY(SocialIcon, SocialIcoOutPos, AnimTime).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveX(LangFlagTransform, -116f, AnimTime).setEase(LeanTweenType.easeOutCubic);
        if (challengeMenuBtn.gameObject.activeSelf)
        {
            // The challenge button follows 0.1 s after Tutos starts (0.6 s).
            LeanTween.moveX(challengeMenuBtn, 158f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime + 0.1f);
        }
        if (dailyRewardMenuBtn.gameObject.activeSelf)
        {
            // The daily button is only brought back if it is parked; x below 150 means it was
            // moved to -64.
            if(dailyRewardMenuBtn.anchoredPosition.x < 150f)
            {
                LeanTween.moveX(dailyRewardMenuBtn, 158f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(YieldTime + 0.2f);
            }
        }
        LeanTween.scale(WhatsNewBtn, Vector3.one, AnimTime).setEase(LeanTweenType.easeOutCubic);
    }

    /// <summary>
    /// Slides the main buttons out with the same stagger. The target decides what runs when Tutos,
    /// the last one, finishes: NONE leads to ChangeSceneNow, SOLO to SoloModesIn, TUTORIALS to
    /// TutoBtnsIn and CHALLENGE to ChallengeBtnsIn.
    /// </summary>
    void HideMain(int to)
    {
        float YieldTime = 0f;
        LeanTween.moveX(Play, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Versus, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Scores, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Store, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        LeanTween.moveX(Settings, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime);
        YieldTime += 0.1f;
        switch (to)
        {
            case (int)MenuBtn.NONE:
                LeanTween.moveX(Tutos, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime).setOnComplete(ChangeSceneNow);
                break;
            case (int)MenuBtn.SOLO:
                LeanTween.moveX(Tutos, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime).setOnComplete(SoloModesIn);
                break;
            case (int)MenuBtn.TUTORIALS:
                LeanTween.moveX(Tutos, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime).setOnComplete(TutoBtnsIn);
                break;
            case (int)MenuBtn.CHALLENGE:
                LeanTween.moveX(Tutos, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(YieldTime).setOnComplete(ChallengeBtnsIn);
                break;
        }
        LeanTween.moveY(About, AboutOutPos - 472f, AnimTime).setEase(LeanTweenType.easeInBack);
        // A social-icon tween still running would fight this move, so it is cancelled first.
        if (movingSocial) { LeanTween.cancel(SocialTween); }
        // On completion FeedbackTxtPos puts the feedback text back at y 10, where
        // ShowSocialNetworks had moved it to -500.
        LeanTween.moveY(SocialIcon, SocialIcoOutPos - 173f, AnimTime).setEase(LeanTweenType.easeInBack).setOnComplete(FeedbackTxtPos);
        // Its completion runs CloseLangComplete, which deactivates the shared canvas and language
        // panel and also sets CanChange.
        LeanTween.moveX(LangFlagTransform, 116f, AnimTime).setEase(LeanTweenType.easeInCubic).setOnComplete(CloseLangComplete);
        if (challengeMenuBtn.gameObject.activeSelf)
        {
            LeanTween.moveX(challengeMenuBtn, -158f, AnimTime).setEase(LeanTweenType.easeInCubic);
        }
        if (dailyRewardMenuBtn.gameObject.activeSelf)
        {
            // The daily button stays visible in a submenu only while a reward is waiting; for a
            // scene change (to == 0) or with no reward it is parked at -64.
            if (to.Equals(0) || !dailyRewardAvailable)
            {
                LeanTween.moveX(dailyRewardMenuBtn, -64f, AnimTime).setEase(LeanTweenType.easeInCubic).setDelay(0.1f);
            }
        }
        LeanTween.scale(WhatsNewBtn, new Vector3(0f, 0f, 0f), AnimTime).setEase(LeanTweenType.easeInCubic);
    }

    void FeedbackTxtPos()
    {
        FeedbackRect.anchoredPosition = new Vector2(FeedbackRect.anchoredPosition.x, 10f);
    }

    /// <summary>
    /// Enters the solo submenu: coin, endless and zen buttons slide in 0.1 s apart, and input
    /// reopens when the last lands.
    /// </summary>
    void SoloModesIn()
    {
        IsOnMainMenu = false;
        OnSection = (int)MenuBtn.SOLO;
        LeanTween.moveX(Coin, 0f, AnimTime).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveX(Solo, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
        LeanTween.moveX(Granny, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.2f).setOnComplete(InteractOn);
    }

    /// <summary>
    /// With NONE it returns to the main menu through ShowMain. Otherwise it leaves for the game in
    /// `to` through ChangeSceneNow.
    /// </summary>
    void SoloModesOut(int to)
    {
        LeanTween.moveX(Coin, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack);
        LeanTween.moveX(Solo, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.1f);
        if (to.Equals((int)MenuBtn.NONE))
        {
            IsOnMainMenu = true;
            OnSection = (int)MenuBtn.NONE;
            LeanTween.moveX(Granny, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.2f).setOnComplete(ShowMain);
        }
        else
        {
            ToScene = to;
            LeanTween.moveX(Granny, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.2f).setOnComplete(ChangeSceneNow);
            // Any SOLO or ZEN target is above PLAY, so a visible daily button (x above 150) is
            // parked before the game loads.
            if (dailyRewardMenuBtn.gameObject.activeSelf && to > (int)MenuBtn.PLAY)
            {
                if(dailyRewardMenuBtn.anchoredPosition.x > 150f)
                {
                    LeanTween.moveX(dailyRewardMenuBtn, -64f, AnimTime).setEase(LeanTweenType.easeInCubic);
                }
            }
            AnimOutTitleTiles();
            Banner.AnimateOut();
        }
    }

    /// <summary>
    /// Reached from HideMain(TUTORIALS) and from TrapBtnsOut. Trap buttons still active from the
    /// trap list are switched off before the three tutorial buttons slide in.
    /// </summary>
    void TutoBtnsIn()
    {
        IsOnMainMenu = false;
        OnSection = (int)MenuBtn.TUTORIALS;

        //Hide trap buttons still active
        if (IceTuto.gameObject.activeSelf)
        {
            IceTuto.gameObject.SetActive(false);
            BigTuto.gameObject.SetActive(false);
            EyeTuto.gameObject.SetActive(false);
            MagTuto.gameObject.SetActive(false);
            SpyTuto.gameObject.SetActive(false);
            BombTuto.gameObject.SetActive(false);
        }
        SoloTuto.gameObject.SetActive(true);
        VsTuto.gameObject.SetActive(true);
        TrapsTuto.gameObject.SetActive(true);

        LeanTween.moveX(SoloTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveX(VsTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
        LeanTween.moveX(TrapsTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.2f).setOnComplete(InteractOn);
    }

    /// <summary>
    /// The target chooses the exit: SOLO opens the trap list, NONE goes back to the main menu, and
    /// anything else is a tutorial scene stored in ToScene.
    /// </summary>
    void TutoBtnsOut(int to)
    {
        LeanTween.moveX(SoloTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack);
        LeanTween.moveX(VsTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.1f);
        // Only a tutorial scene (SOLOTUTO or VERSUSTUTO, above SOLO) parks the daily button; the
        // trap list and going back keep it.
        if (dailyRewardMenuBtn.gameObject.activeSelf && to > (int)MenuBtn.SOLO)
        {
            if (dailyRewardMenuBtn.anchoredPosition.x > 150f)
            {
                LeanTween.moveX(dailyRewardMenuBtn, -64f, AnimTime).setEase(LeanTweenType.easeInCubic);
            }
        }
        if (to.Equals((int)MenuBtn.SOLO)) //Open Traps Menu
        {
            LeanTween.moveX(TrapsTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.2f).setOnComplete(TrapBtnsIn);
        }
        else if (to.Equals((int)MenuBtn.NONE)) //Return from Tutorials
        {
            IsOnMainMenu = true;
            OnSection = (int)MenuBtn.NONE;
            LeanTween.moveX(TrapsTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.2f).setOnComplete(ShowMain);
        }
        else //Change Scene to Tutorial/Vs Tutorial
        {
            ToScene = to;
            LeanTween.moveX(TrapsTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.2f).setOnComplete(ChangeSceneNow);
            AnimOutTitleTiles();
            Banner.AnimateOut();
        }
    }

    /// <summary>
    /// OnSection is set to TRAPSTUTO before the tutorial buttons leave, so BackOnMainMenu treats
    /// the next back press as "return to tutorials".
    /// </summary>
    void CallTrapBtns()
    {
        OnSection = (int)MenuBtn.TRAPSTUTO;
        TutoBtnsOut((int)MenuBtn.SOLO);
    }

    /// <summary>
    /// Activates the six trap buttons and slides them in 0.1 s apart. The last starts at 0.5 s and
    /// reopens input when it lands, about 0.8 s in.
    /// </summary>
    void TrapBtnsIn()
    {
        IceTuto.gameObject.SetActive(true);
        BigTuto.gameObject.SetActive(true);
        EyeTuto.gameObject.SetActive(true);
        MagTuto.gameObject.SetActive(true);
        SpyTuto.gameObject.SetActive(true);
        BombTuto.gameObject.SetActive(true);

        LeanTween.moveX(IceTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveX(BigTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
        LeanTween.moveX(EyeTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.2f);
        LeanTween.moveX(MagTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.3f);
        LeanTween.moveX(SpyTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.4f);
        LeanTween.moveX(BombTuto, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.5f).setOnComplete(InteractOn);
    }

    /// <summary>
    /// Switches the banner back to the tutorial title while the traps leave in the reverse cascade,
    /// which ends in TutoBtnsIn.
    /// </summary>
    void TrapBtnsOut()
    {
        Banner.ToTutoSelect();
        LeanTween.moveX(IceTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack);
        LeanTween.moveX(BigTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.1f);
        LeanTween.moveX(EyeTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.2f);
        LeanTween.moveX(MagTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.3f);
        LeanTween.moveX(SpyTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.4f);
        LeanTween.moveX(BombTuto, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.5f).setOnComplete(TutoBtnsIn);
    }

    /// <summary>
    /// Reached from HideMain(CHALLENGE) and from Start's delayed call after a challenge game. In
    /// both cases it marks the menu as being in the challenge section.
    /// </summary>
    void ChallengeBtnsIn()
    {
        IsOnMainMenu = false;
        OnSection = (int)MenuBtn.CHALLENGE;

        BaikohSaysBtn.gameObject.SetActive(true);
        DictationBtn.gameObject.SetActive(true);
        WordListBtn.gameObject.SetActive(true);
        NoRepeatBtn.gameObject.SetActive(true);
        BombChallengeBtn.gameObject.SetActive(true);

        LeanTween.moveX(BaikohSaysBtn, 0f, AnimTime).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveX(DictationBtn, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
        LeanTween.moveX(WordListBtn, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.2f);
        LeanTween.moveX(NoRepeatBtn, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.3f);
        LeanTween.moveX(BombChallengeBtn, 0f, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.4f).setOnComplete(InteractOn);
    }

    /// <summary>
    /// true returns to the main menu through ShowMain. false leaves for the selected challenge with
    /// ToScene set to CHALLENGE.
    /// </summary>
    void ChallengeBtnsOut(bool toMain)
    {
        LeanTween.moveX(BaikohSaysBtn, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack);
        LeanTween.moveX(DictationBtn, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.1f);
        LeanTween.moveX(WordListBtn, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.2f);
        LeanTween.moveX(NoRepeatBtn, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.3f);
        if (toMain)
        {
            IsOnMainMenu = true;
            OnSection = (int)MenuBtn.NONE;
            LeanTween.moveX(BombChallengeBtn, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.4f).setOnComplete(ShowMain);
        }
        else
        {
            ToScene = (int)MenuBtn.CHALLENGE;
            LeanTween.moveX(BombChallengeBtn, HiddenPos, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.4f).setOnComplete(ChangeSceneNow);
            if (dailyRewardMenuBtn.gameObject.activeSelf)
            {
                LeanTween.moveX(dailyRewardMenuBtn, -64f, AnimTime).setEase(LeanTweenType.easeInCubic);
            }
        }
    }

    /// <summary>
    /// Runs 1.4 s after Start. It only acts when the main menu is up, scene changes are not
    /// blocked, no cloud canvas is open and the network is reachable. Rewards already earned (state
    /// 1) reopen their popup with an automatic payout; the regular pair is checked before the MNP
    /// pair. Otherwise the two popup variants take turns, paced by games played.
    /// </summary>
    IEnumerator CheckSocialReward()
    {
        yield return new WaitForSeconds(1.4f);

        if (IsOnMainMenu && !AndroidBackBtn.Blocked && !CloudSelect.CloudCanvasOut && !DataControl.Instance.curReachability.Equals(NetworkReachability.NotReachable))
        {

            FacebookRewardState = PlayerPrefs.GetInt("FacebookRewardState", -1);
            TwitterRewardState = PlayerPrefs.GetInt("TwitterRewardState", -1);
            MNPFacebookRewardState = PlayerPrefs.GetInt("MNPFacebookRewardState", -1);
            MNPPollRewardState = PlayerPrefs.GetInt("MNPPollRewardState", -1);
            // The stored value is 2 after an MNP popup and 1 (the default) otherwise, so only 2
            // reads as true.
            lastRewardPanelWasMNP = PlayerPrefs.GetInt("lastRewardPanelWasMNP", 1).Equals(2);
            if (FacebookRewardState.Equals(1) || TwitterRewardState.Equals(1)) //auto reward
            {
                ShowSocialRewardPanel(true, false);
                yield break;
            }
            else if (MNPFacebookRewardState.Equals(1) || MNPPollRewardState.Equals(1))
            {
                ShowSocialRewardPanel(true, true);
                yield break;
            }
            else
            {
                // A declined variant gives its turn to the other one. If the regular pair was
                // declined, the flag flips so the MNP popup is picked again, and the reverse also
                // holds.
                if (lastRewardPanelWasMNP && (FacebookRewardState.Equals(-2) || TwitterRewardState.Equals(-2))) {
                    lastRewardPanelWasMNP = false;
                }
                else if (!lastRewardPanelWasMNP && (MNPFacebookRewardState.Equals(-2) || MNPPollRewardState.Equals(-2)))
                {
                    lastRewardPanelWasMNP = true;
                }

                int LastPend = PlayerPrefs.GetInt("LastMaybeLaterCheck", 0);
                if (!lastRewardPanelWasMNP)
                {
                    // The MNP popup first appears once more than 4 games and challenges have been
                    // played.
                    if (MNPFacebookRewardState.Equals(-1) || MNPPollRewardState.Equals(-1)) //show first time popup
                    {
                        if (totalGamesAndChallenges > 4) { ShowSocialRewardPanel(false, true); }
                    }
                    else if (MNPFacebookRewardState.Equals(0) || MNPPollRewardState.Equals(0)) //show popup again if has pressed "maybe later"
                    {
                        // After "maybe later" it waits for more than 4 further games: with
                        // LastMaybeLaterCheck 10 it shows again at a total of 15.
                        if (LastPend + 4 < totalGamesAndChallenges) { ShowSocialRewardPanel(false, true); }
                    }
                }
                else
                {
                    // The regular popup uses the same pacing for first showing and "maybe later".
                    // LastMaybeLaterCheck defaults to 0, so the first showing needs a total of at
                    // least 5.
                    if (FacebookRewardState.Equals(-1) || TwitterRewardState.Equals(-1) || FacebookRewardState.Equals(0) || TwitterRewardState.Equals(0))
                    {
                        if (LastPend + 4 < totalGamesAndChallenges)
                        {
                            ShowSocialRewardPanel(false, false);
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Uses the server day when DataControl has one and the device clock otherwise. On the very
    /// first run it only stores today and exits before the button is activated, so no reward is
    /// offered that day.
    /// </summary>
    IEnumerator CheckDailyReward()
    {
        CurDay = 0; CurYear = 0;

        yield return null; //Allow time for server stamp to be fetched

        if (!DataControl.Instance.GotDay)
        {
            CurDay = System.DateTime.Now.DayOfYear;
            CurYear = System.DateTime.Now.Year;
        }
        else
        {
            CurDay = DataControl.Instance.UpdateAndGetCurDay();
            CurYear = DataControl.Instance.CurYear;
        }

        int LastRewardDay = PlayerPrefs.GetInt("LastRewardDay", -1);
        int LastRewardYear = PlayerPrefs.GetInt("LastRewardYear", -1);

        if (LastRewardDay.Equals(-1) || LastRewardYear.Equals(-1))
        {
            //Maintain already activated button and just store current day and year
            PlayerPrefs.SetInt("LastRewardYear", CurYear);
            PlayerPrefs.SetInt("LastRewardDay", CurDay);
            yield break; //No need to recalculate daily countdown here
        }

        // A reward is due when the stored year is earlier, or the stored day number is earlier.
        // Example: last reward on day 200 and today is day 201.
        if (LastRewardYear < CurYear || LastRewardDay < CurDay)
        {
            // Waits, checking every 0.5 s with no limit, until AppodealManager reports a video
            // ready before marking the reward available.
            while (!AppodealManager.instance.IsVideoReady())
            {
                yield return new WaitForSeconds(0.5f);
            }
            dailyRewardAvailable = true;
        }
        else
        {
            // No reward yet: the icon is dimmed and the countdown to the next day starts.
            dailyRewardAvailable = false;
            DailyNotificationIcon.gameObject.SetActive(false);
            DailyCountdownRect.gameObject.SetActive(true);
            dailyRewardMenuBtn.GetComponent<Image>().color = new Color32(35, 35, 35, 255);
            DailyBtnIconImg.color = new Color32(145, 145, 145, 255);

            StartCountDownForNextDay();
        }

        // While the menu's own slide-in is still running, the button waits so it does not animate
        // in the middle of it.
        while (IsOnMainMenu && !CanChange)
        {
            yield return new WaitForSeconds(0.5f);
        }

        dailyRewardMenuBtn.gameObject.SetActive(true);

        // ToScene below 1 means no scene change is under way. An available reward slides the
        // button in anywhere; otherwise it only appears on the main menu.
        if (ToScene < 1)
        {
            if (dailyRewardAvailable || (!dailyRewardAvailable && IsOnMainMenu))
            {
                LeanTween.moveX(dailyRewardMenuBtn, 158f, AnimTime).setEase(LeanTweenType.easeOutBack);
            }
        }
    }

    #region Social Rewards

    /// <summary>
    /// Stores which variant is shown (2 MNP, 1 regular) for CheckSocialReward's turn-taking.
    /// Buttons whose reward is already paid (state 2) are dimmed and stop receiving clicks. With an
    /// automatic reward, CanUseSocialPanel stays false; GivePendingSocialReward runs 0.5 s later,
    /// and its animation's completion unlocks the panel.
    /// </summary>
    void ShowSocialRewardPanel(bool withAutoReward, bool MNPmode)
    {
        SocialPanelMNPmode = MNPmode;
        PlayerPrefs.SetInt("lastRewardPanelWasMNP", MNPmode ? 2 : 1);

        if (MNPmode)
        {
            SocialRewardTitle.text = "M U M   N O T   P R O U D";
            SocialRewardDesc.text = LangManager.instance.GetText("MNPFeedbackPanelDesc");
            SocialRewardTwitterIcon.sprite = TumblrIconSprite; SocialRewardTwitterIcon.SetNativeSize();
            MNPmodeExtraObjs.SetActive(true);
            SocialRewardsBtn2Txt.text = "+ <sprite=0> 200";
        }
        else
        {
            SocialRewardTitle.text = LangManager.instance.GetText("FeedbackPanelTitle");
            SocialRewardDesc.text = LangManager.instance.GetText("FeedbackPanelDesc");
            // Languages 3 and 5 get a wider banner; other languages keep its size from the scene.
            if (Lang.Equals(3)) { SocialRewardsBanner.sizeDelta = new Vector2(840f, 160f); } //BRT
            else if (Lang.Equals(5)) { SocialRewardsBanner.sizeDelta = new Vector2(810f, 160f); }
            SocialRewardsBtn2Txt.text = "+ <sprite=0> 100";
        }

        SocialRewardsBackPanel.parent.gameObject.SetActive(true);

        SocialRewardsBaikoins.text = "<sprite=0> " + DataControl.Instance.TotalScore;

        if((MNPmode && MNPFacebookRewardState.Equals(2)) || (!MNPmode && FacebookRewardState.Equals(2)))
        {
            SocialRewardsFacebookBtn.raycastTarget = false;
            SocialRewardsFacebookBtn.GetComponent<CanvasGroup>().alpha = 0.3f;
        }

        if ((MNPmode && MNPPollRewardState.Equals(2)) || (!MNPmode && TwitterRewardState.Equals(2)))
        {
            SocialRewardsTwitterBtn.raycastTarget = false;
            SocialRewardsTwitterBtn.GetComponent<CanvasGroup>().alpha = 0.3f;
        }

        LeanTween.alpha(SocialRewardsBackPanel, 0.6f, 0.3f);
        LeanTween.moveY(SocialRewardsPopup, -122f, 0.45f).setEase(LeanTweenType.easeOutCubic);

        AudioManager.Instance.PopupIn();
        SocialRewardOut = true;

        if (withAutoReward)
        {
            Invoke("GivePendingSocialReward", 0.5f);
            Bugsnag.LeaveBreadcrumb("Showing social reward canvas with auto reward");
        }
        else
        {
            CanUseSocialPanel = true;
            Bugsnag.LeaveBreadcrumb("Showing social reward canvas");
        }
    }

    /// <summary>
    /// Skipped if the popup has closed in the meantime. Both rewards of a variant can be pending;
    /// then both are paid, but only the first starts the "+N" animation because GivingReward is
    /// already set.
    /// </summary>
    void GivePendingSocialReward()
    {
        if (SocialRewardOut)
        {
            if (SocialPanelMNPmode)
            {
                if (MNPFacebookRewardState.Equals(1)) { GiveSocialReward(3); }
                if (MNPPollRewardState.Equals(1)) { GiveSocialReward(4); }
            }
            else
            {
                if (FacebookRewardState.Equals(1)) { GiveSocialReward(1); }
                if (TwitterRewardState.Equals(1)) { GiveSocialReward(2); }
            }
        }
    }

    /// <summary>
    /// The popup slides far below the screen, and its root is only deactivated once that move has
    /// finished.
    /// </summary>
    void HideSocialPanel()
    {
        SocialRewardOut = false;
        CanUseSocialPanel = false;

        LeanTween.alpha(SocialRewardsBackPanel, 0f, 0.3f);
        LeanTween.moveY(SocialRewardsPopup, -2100f, 0.45f).setEase(LeanTweenType.easeInCubic).setOnComplete(() =>
        {
            SocialRewardsBackPanel.parent.gameObject.SetActive(false);
        });

        AudioManager.Instance.PopupOut();

        Bugsnag.LeaveBreadcrumb("Closing social reward canvas");
    }

    /// <summary>
    /// Button handler for the popup. AudioTouch plays even while the panel is locked. "No thanks"
    /// writes -2 to both states of the open variant. "Maybe later" writes 0 to any state below 1
    /// and records the current game count. A platform button sets its state to 1 before opening the
    /// link; the coins are then paid by OnApplicationPause on return or by the next
    /// CheckSocialReward. The panel stays locked until a reward animation unlocks it.
    /// </summary>
    public void SocialRewardAction(int action) //-1 no thanks, 0 maybe later, 1 fb, 2 twitter, 3 fb mnp, 4 poll/twitter mnp
    {
        AudioManager.Instance.AudioTouch();

        if (!CanUseSocialPanel) { return; }
        CanUseSocialPanel = false;

        if (SocialPanelMNPmode && action > 0) { action += 2; } //3 fb mnp, 4 poll mnp

        switch (action)
        {
            case -1: //No thanks
                if (SocialPanelMNPmode)
                {
                    PlayerPrefs.SetInt("MNPFacebookRewardState", -2); PlayerPrefs.SetInt("MNPPollRewardState", -2);
                }
                else
                {
                    PlayerPrefs.SetInt("FacebookRewardState", -2); PlayerPrefs.SetInt("TwitterRewardState", -2);
                }
                HideSocialPanel();
                break;
            case 0: //Maybe later
                if (SocialPanelMNPmode)
                {
                    // The comparison uses the values loaded by CheckSocialReward, so a state
                    // already at 1 or 2 is never lowered to 0.
                    if (MNPFacebookRewardState < 1) { PlayerPrefs.SetInt("MNPFacebookRewardState", 0); }
                    if (MNPPollRewardState < 1) { PlayerPrefs.SetInt("MNPPollRewardState", 0); }
                }
                else
                {
                    if (FacebookRewardState < 1) { PlayerPrefs.SetInt("FacebookRewardState", 0); }
                    if (TwitterRewardState < 1) { PlayerPrefs.SetInt("TwitterRewardState", 0); }
                }
                PlayerPrefs.SetInt("LastMaybeLaterCheck", totalGamesAndChallenges);
                HideSocialPanel();
                break;
            case 1: //FB
                // Only raised from below 1, so a paid state 2 is never reset to pending.
                if (FacebookRewardState < 1)
                {
                    FacebookRewardState = 1; PlayerPrefs.SetInt("FacebookRewardState", 1);
                }
                OpenSocialNetwork(1);
                break;
            case 2: //Twitter
                if (TwitterRewardState < 1)
                {
                    TwitterRewardState = 1; PlayerPrefs.SetInt("TwitterRewardState", 1);
                }
                OpenSocialNetwork(2);
                break;
            case 3: //FB MNP
                if (MNPFacebookRewardState < 1)
                {
                    MNPFacebookRewardState = 1; PlayerPrefs.SetInt("MNPFacebookRewardState", 1);
                }
                OpenSocialNetwork(3);
                break;
            case 4: //POLL MNP
                if (MNPPollRewardState < 1)
                {
                    MNPPollRewardState = 1; PlayerPrefs.SetInt("MNPPollRewardState", 1);
                }
                OpenSocialNetwork(4);
                break;
        }
    }

    void UnlockSocialPanel()
    {
        CanUseSocialPanel = true;
    }

    /// <summary>
    /// Each platform adds its coins (100, or 200 for platform 4), writes state 2 to memory and
    /// PlayerPrefs, dims its button and saves the data. The "+N" slide plays only when none is
    /// running, and its completion unlocks the panel; HidePlusTxt follows 1.5 s later.
    /// </summary>
    void GiveSocialReward(int platform) //1 fb, 2 twitter, 3 fb mnp, 4 poll/twitter mnp
    {
        CanUseSocialPanel = false;
        if (platform.Equals(1))
        {
            DataControl.Instance.AddBaikoins(100);
            FacebookRewardState = 2; PlayerPrefs.SetInt("FacebookRewardState", 2);
            SocialRewardsFacebookBtn.raycastTarget = false;
            SocialRewardsFacebookBtn.GetComponent<CanvasGroup>().alpha = 0.3f;
            if (!GivingReward)
            {
                GivingReward = true;
                AudioManager.Instance.PlayEffect2(CheerShort);
                BaikoinsPlusTxt.text = "+100";
                LeanTween.moveY(baikoinsPlus, 0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(UnlockSocialPanel);
                Invoke("HidePlusTxt", 1.5f);
            }
            DataControl.Instance.SaveData();
        }
        else if (platform.Equals(2))
        {
            DataControl.Instance.AddBaikoins(100);
            TwitterRewardState = 2; PlayerPrefs.SetInt("TwitterRewardState", 2);
            SocialRewardsTwitterBtn.raycastTarget = false;
            SocialRewardsTwitterBtn.GetComponent<CanvasGroup>().alpha = 0.3f;
            if (!GivingReward)
            {
                GivingReward = true;
                AudioManager.Instance.PlayEffect2(CheerShort);
                BaikoinsPlusTxt.text = "+100";
                LeanTween.moveY(baikoinsPlus, 0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(UnlockSocialPanel);
                Invoke("HidePlusTxt", 1.5f);
            }
            DataControl.Instance.SaveData();
        }
        else if (platform.Equals(3)) //MNP
        {
            DataControl.Instance.AddBaikoins(100);
            MNPFacebookRewardState = 2; PlayerPrefs.SetInt("MNPFacebookRewardState", 2);
            SocialRewardsFacebookBtn.raycastTarget = false;
            SocialRewardsFacebookBtn.GetComponent<CanvasGroup>().alpha = 0.3f;
            if (!GivingReward)
            {
                GivingReward = true;
                AudioManager.Instance.PlayEffect2(CheerShort);
                BaikoinsPlusTxt.text = "+100";
                LeanTween.moveY(baikoinsPlus, 0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(UnlockSocialPanel);
                Invoke("HidePlusTxt", 1.5f);
            }
            DataControl.Instance.SaveData();
        }
        else if (platform.Equals(4)) //MNP
        {
            DataControl.Instance.AddBaikoins(200);
            MNPPollRewardState = 2; PlayerPrefs.SetInt("MNPPollRewardState", 2);
            SocialRewardsTwitterBtn.raycastTarget = false;
            SocialRewardsTwitterBtn.GetComponent<CanvasGroup>().alpha = 0.3f;
            if (!GivingReward)
            {
                GivingReward = true;
                AudioManager.Instance.PlayEffect2(CheerShort);
                BaikoinsPlusTxt.text = "+200";
                LeanTween.moveY(baikoinsPlus, 0f, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(UnlockSocialPanel);
                Invoke("HidePlusTxt", 1.5f);
            }
            DataControl.Instance.SaveData();
        }
    }

    /// <summary>
    /// Slides the "+N" label away and refreshes the coin total now that AddBaikoins has run.
    /// </summary>
    void HidePlusTxt()
    {
        LeanTween.moveX(baikoinsPlus, -150f, 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(UnlockGiveRewardAnim);
        SocialRewardsBaikoins.text = "<sprite=0> " + DataControl.Instance.TotalScore;
    }

    void UnlockGiveRewardAnim()
    {
        // Puts the label back at its start position (1, -95) so the next reward can slide it in
        // again.
        baikoinsPlus.anchoredPosition = new Vector2(1f, -95f);
        GivingReward = false;
        // The popup closes itself once both rewards of the open variant are paid.
        if (SocialPanelMNPmode)
        {
            if (MNPFacebookRewardState.Equals(2) && MNPPollRewardState.Equals(2)) { HideSocialPanel(); }
        }
        else
        {
            if (TwitterRewardState.Equals(2) && FacebookRewardState.Equals(2)) { HideSocialPanel(); }
        }
    }
    #endregion

    /// <summary>
    /// Maps the six trap buttons to IDs -1 (ICETUTO) to -6 (BOMBTUTO); any other value passes 0.
    /// </summary>
    void CallTrapInfo(int btn)
    {
        int TrapID = 0;
        if (btn.Equals((int)MenuBtn.ICETUTO))
        {
            TrapID = -1;
        }
        else if (btn.Equals((int)MenuBtn.BIGTUTO))
        {
            TrapID = -2;
        }
        else if (btn.Equals((int)MenuBtn.EYETUTO))
        {
            TrapID = -3;
        }
        else if (btn.Equals((int)MenuBtn.MAGTUTO))
        {
            TrapID = -4;
        }
        else if (btn.Equals((int)MenuBtn.SPYTUTO))
        {
            TrapID = -5;
        }
        else if (btn.Equals((int)MenuBtn.BOMBTUTO))
        {
            TrapID = -6;
        }
        TrapsInfoCanvas.ShowMoreInfo(TrapID, null, false, -1f, 0f);
    }

    /// <summary>
    /// For each trap not yet seen, its button stops receiving clicks and its label becomes "???".
    /// </summary>
    void CheckDiscoveredTraps()
    {
        Image TargetButton;

        if (!DataControl.Instance.SeenIce)
        {
            TargetButton = IceTuto.GetComponent<Image>();
            TargetButton.raycastTarget = false;
            TargetButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "???";
        }
        if (!DataControl.Instance.SeenBig)
        {
            TargetButton = BigTuto.GetComponent<Image>();
            TargetButton.raycastTarget = false;
            TargetButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "???";
        }
        if (!DataControl.Instance.SeenEye)
        {
            TargetButton = EyeTuto.GetComponent<Image>();
            TargetButton.raycastTarget = false;
            TargetButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "???";
        }
        if (!DataControl.Instance.SeenMag)
        {
            TargetButton = MagTuto.GetComponent<Image>();
            TargetButton.raycastTarget = false;
            TargetButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "???";
        }
        if (!DataControl.Instance.SeenSpy)
        {
            TargetButton = SpyTuto.GetComponent<Image>();
            TargetButton.raycastTarget = false;
            TargetButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "???";
        }
        if (!DataControl.Instance.SeenBomb)
        {
            TargetButton = BombTuto.GetComponent<Image>();
            TargetButton.raycastTarget = false;
            TargetButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = "???";
        }
    }

    /// <summary>
    /// Does not touch CanChange; InfoZen makes the following GrannyTutoEnd reopen input instead of
    /// starting zen.
    /// </summary>
    public void MoreInfoZen()
    {
        InfoZen = true;
        QuitCanvas.GrannyInfo();
    }

    /// <summary>
    /// Guarded like the menu buttons; input reopens 0.4 s after the challenge info is requested.
    /// </summary>
    public void MoreInfoChallenge(int challenge)
    {
        if (!CanChange) { return; }
        CanChange = false;

        QuitCanvas.Challengeinfo(challenge);
        Invoke("InteractOn", 0.4f);
    }

    /// <summary>
    /// movingSocial is true while the social icon tween runs, and SocialTween holds its id.
    /// SocialOut says whether the social buttons are currently open.
    /// </summary>
    bool movingSocial, SocialOut;
    int SocialTween;
    /// <summary>
    /// Toggles the social buttons. Opening activates them, moves the icon up to y 438 and pushes
    /// the feedback text down to -500. Closing reverses both moves, and the buttons are only
    /// deactivated when the icon tween finishes. It reads CanChange but does not clear it.
    /// </summary>
    public void ShowSocialNetworks() //Called by social icon button
    {
        if (!CanChange) { return; }

        // A toggle during a running move cancels it, so the new tween starts from wherever the
        // icon currently is.
        if (movingSocial) { LeanTween.cancel(SocialTween); }
        movingSocial = true;
        if (SocialOut)
        {
            SocialOut = false;
            SocialTween = LeanTween.moveY(SocialIcon, SocialIcoOutPos, AnimTime).setEase(LeanTweenType.easeOutBack).setOnComplete(SocialTweenEnd).id;
            LeanTween.moveY(FeedbackRect, 10f, AnimTime).setEase(LeanTweenType.easeOutBack);
            AudioManager.Instance.PlaySingle(SocialMoveOut);
        }
        else
        {
            SocialOut = true;
            SocialBtns.SetActive(true);
            LeanTween.moveY(FeedbackRect, -500f, AnimTime).setEase(LeanTweenType.easeOutBack);
            SocialTween = LeanTween.moveY(SocialIcon, 438f, AnimTime).setEase(LeanTweenType.easeOutBack).setOnComplete(SocialTweenEnd).id;
            AudioManager.Instance.PlaySingle(SocialMoveIn);
        }
    }

    /// <summary>
    /// Completion of the icon tween: it clears movingSocial and hides the buttons only if the panel
    /// ended closed.
    /// </summary>
    void SocialTweenEnd()
    {
        movingSocial = false;
        if (!SocialOut)
        {
            SocialBtns.SetActive(false);
        }
    }

    /// <summary>
    /// Codes match the popup actions: 1 and 3 go through the Facebook app check, while 2 and 4 open
    /// a web link directly.
    /// </summary>
    public void OpenSocialNetwork(int net) //1 fb, 2 twitter, 3 mnp fb, 4 mnp poll
    {
        switch (net)
        {
            case 1:
                TryOpenFBApp();
                break;
            case 2:
                Application.OpenURL(@"https://twitter.com/example_account/");
                break;
            case 3:
                TryOpenFBApp(true);
                break;
            case 4:
                Application.OpenURL(@"https://blog.example");
                break;
        }
    }

    void TryOpenFBApp(bool toMNP = false)
    {
        switch (FacebookAppInstalled)
        {
            case 1:
                Application.OpenURL(toMNP ? "fb://page/MNP_PAGE_ID" : "fb://page/GAME_PAGE_ID");
                break;
            case 0:
                Application.OpenURL(toMNP ? "https://www.facebook.com/MNP_PAGE_ID" : "https://www.facebook.com/GAME_PAGE_ID");
                break;
            case -1:
                if (checkFbAppInstalled())
                {
                    FacebookAppInstalled = 1;
                    Application.OpenURL(toMNP ? "fb://page/MNP_PAGE_ID" : "fb://page/GAME_PAGE_ID");
                }
                else
                {
                    FacebookAppInstalled = 0;
                    Application.OpenURL(toMNP ? "https://www.facebook.com/MNP_PAGE_ID" : "https://www.facebook.com/GAME_PAGE_ID");
                }
                break;
        }
    }

    /// <summary>
    /// Goes through the Android Java bridge: it gets the current activity's PackageManager, lists
    /// installed packages with flags 0 and compares each packageName with the Facebook app's. It
    /// needs the Android player to run.
    /// </summary>
    bool checkFbAppInstalled()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = installedPackages.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject appInfo = installedPackages.Call<AndroidJavaObject>("get", i);
            string packageName = appInfo.Get<string>("packageName");
            if (packageName.CompareTo("com.facebook.katana") == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only indices 1 to 6 change the sprite; 0 or any other value leaves it as it is.
    /// </summary>
    void SetLangFlag()
    {
        switch (Lang)
        {
            case 1:
                MenuLangFlag.sprite = EsFlag;
                break;
            case 2:
                MenuLangFlag.sprite = RuFlag;
                break;
            case 3:
                MenuLangFlag.sprite = BrFlag;
                break;
            case 4:
                MenuLangFlag.sprite = FrFlag;
                break;
            case 5:
                MenuLangFlag.sprite = DeFlag;
                break;
            case 6:
                MenuLangFlag.sprite = ItFlag;
                break;
        }
    }

    /// <summary>
    /// LangBarOut is true from OpenLangPanel until CloseLangComplete. closingLang stops a second
    /// close from starting during the 0.4 s fade.
    /// </summary>
    bool LangBarOut, closingLang;

    /// <param name="flag">0 Eng, 1 Spa, 2 Rus, 3 Bra, 4 Fr, 5 De, 6 It, -1 open lang panel, -2 close lang panel, -5 Dict sound download error</param>
    public void ChangeLangMenu(int flag)
    {
        // -5 is handled before the CanChange check so it works while input is blocked, as when
        // StartFinished calls it. It then returns at the check, and OpenLangComplete reopens
        // input.
        if (flag.Equals(-5)) //Show canvas in case of big dictionary failing to download
        {
            OpenLangPanel();
            LangSelectPanel.DictCorruptedMode();
        }
        if (!CanChange) { return; }
        CanChange = false;

        AudioManager.Instance.AudioTouch();
        switch (flag)
        {
            case -2: //Close lang change
                if (LangBarOut)
                {
                    CloseLangPanel();
                }
                break;
            case -1: //Open lang change
                if (!LangBarOut)
                {
                    OpenLangPanel();
                }
                break;
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6: //Change lang
                // Choosing the current language does nothing unless its word list failed to load,
                // in which case it is loaded again.
                if (Lang.Equals(flag) && !DataControl.Instance.WordListFailedToLoad()) { CanChange = true; return; }
                LangToLoad = flag;
                // A missing or too short DownloadedLangs array is reported as a failed download. A
                // language not yet downloaded starts a bundle download whose callback is
                // BundleDownloadResult; a downloaded one restarts at once.
                if(DataControl.Instance.DownloadedLangs == null || DataControl.Instance.DownloadedLangs.Length < LangToLoad) 
                {
                    BundleDownloadResult(false);
                }
                else if (!DataControl.Instance.DownloadedLangs[LangToLoad])
                {
                    LangSelectPanel.ChangeLangState(flag, (int)BundleState.DOWNLOADING);
                    DataControl.Instance.StartBundleDownload(LangToLoad, BundleDownloadResult);
                }
                else
                {
                    LangSelectPanel.ChangeLangState(LangToLoad, (int)BundleState.CHANGING_LANG);
                    NewLangRestart();
                }
                break;
        }
    }

    /// <summary>
    /// Used both as the download callback and directly. On failure the language is marked with an
    /// error and input reopens; on success the restart continues.
    /// </summary>
    void BundleDownloadResult(bool success)
    {
        if (success)
        {
            LangSelectPanel.ChangeLangState(LangToLoad, (int)BundleState.DONE);
            NewLangRestart();
        }
        else
        {
            LangSelectPanel.ChangeLangState(LangToLoad, (int)BundleState.ERROR);
            CanChange = true;
        }
    }

    /// <summary>
    /// Uses the what's-new canvas as its backdrop, which is why CloseLangComplete and HideWhatsNew
    /// both deactivate that canvas.
    /// </summary>
    void OpenLangPanel()
    {
        LangBarOut = true;
        WhatsNewCanvas.gameObject.SetActive(true);
        LangSelectPanel.gameObject.SetActive(true);

        LeanTween.alphaCanvas(WhatsNewCanvas, 1f, .2f);
        LeanTween.alphaCanvas(LangSelectCanvas, 1f, .2f).setDelay(0.2f).setOnComplete(OpenLangComplete);
    }

    void OpenLangComplete()
    {
        CanChange = true;
    }

    /// <summary>
    /// Fades the panel first and the backdrop 0.2 s later; CloseLangComplete runs at the end.
    /// </summary>
    void CloseLangPanel()
    {
        if (closingLang) { return; }
        closingLang = true;

        LeanTween.alphaCanvas(LangSelectCanvas, 0f, .2f);
        LeanTween.alphaCanvas(WhatsNewCanvas, 0f, .2f).setDelay(0.2f).setOnComplete(CloseLangComplete);
    }

    void CloseLangComplete()
    {
        WhatsNewCanvas.gameObject.SetActive(false);
        LangSelectPanel.gameObject.SetActive(false);

        LangBarOut = false;
        closingLang = false;

        CanChange = true;
    }

    void NewLangRestart()
    {
        // The panel fades out after 0.4 s, then LoadAndRestart begins the reload.
        LeanTween.alphaCanvas(LangSelectCanvas, 0f, .2f).setDelay(0.4f).setOnComplete(LoadAndRestart);
    }

    int LangToLoad;

    /// <summary>
    /// Shows the wait text, destroys the persistent title and clears persistentTitle.started, then
    /// asks DataControl to switch to LangToLoad before waiting for the reload.
    /// </summary>
    void LoadAndRestart()
    {
        LangChangeWait.gameObject.SetActive(true);

        Destroy(persistentTitle.Instance);
        persistentTitle.started = false;
        DataControl.Instance.ChangeLang(LangToLoad);

        StartCoroutine(WaitForSceneRestart());
    }

    IEnumerator WaitForSceneRestart()
    {
        // Checks every 0.15 s until LangManager has finished loading and DataControl allows the
        // reload, then returns to the title scene.
        while (LangManager.Loading || !DataControl.Instance.CanReloadMenu()) { yield return new WaitForSeconds(0.15f); }
        SceneManager.LoadScene("titlescreen");
    }

    public void OpenPrivacyStatement()
    {
        DataControl.Instance.OpenPrivacyStatementInBrowser();
    }

    void SetBackBtnOnTitle(bool set)
    {
        titleReference.SingleSelectSkullTile(set);
    }

    void AnimOutTitleTiles()
    {
        titleReference.AnimOutTitleTiles();
    }

    /// <summary>
    /// On resume only (paused false), after 0.3 s it resyncs the daily countdown if one is running.
    /// It then pays every social reward left at state 1 in either variant while the popup is open,
    /// which is how opening a social link and coming back earns the coins.
    /// </summary>
    IEnumerator OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            yield return new WaitForSeconds(0.3f);

            if (countingDownForDaily) { RecalcCountdown(); }

            if (SocialRewardOut) //Force give socoal reward if pressed and hadn't finished
            {
                if (FacebookRewardState.Equals(1)) { GiveSocialReward(1); }
                if (TwitterRewardState.Equals(1)) { GiveSocialReward(2); }
                if (MNPFacebookRewardState.Equals(1)) { GiveSocialReward(3); }
                if (MNPPollRewardState.Equals(1)) { GiveSocialReward(4); }
            }
        }
    }

    #region Trap Tier select

    /// <summary>
    /// tempSelectedTier is the tier shown on the coin and cycles from 1 to maxTierLim. maxTier is
    /// the highest tier unlocked.
    /// </summary>
    int tempSelectedTier, maxTier;

    /// <summary>
    /// Cycles with wrap-around: down from 1 goes to maxTierLim, and up from maxTierLim goes to 1. A
    /// tier above maxTier is shown on the coin, but DataControl.selectedTier is held at maxTier and
    /// the skill is not reset. Example: maxTierLim 5, maxTier 3, shown 3 and pressing up gives a
    /// coin of 4 with the selected tier still 3. Any change removes a pin.
    /// </summary>
    public void ChangeSelectedTier(bool lowerTier)
    {
        if (lowerTier)
        {
            if (tempSelectedTier < 2) { tempSelectedTier = DataControl.Instance.maxTierLim; }
            else { tempSelectedTier--; }

            if (tempSelectedTier <= maxTier)
            {
                DataControl.selectedTier = tempSelectedTier;
                DataControl.Instance.SetSkill(0f);
            }
            else
            {
                DataControl.selectedTier = maxTier;
            }
            menuCoinScript.SetNewCoinTier(tempSelectedTier);
        }
        else
        {
            if (tempSelectedTier >= DataControl.Instance.maxTierLim) { tempSelectedTier = 1; }
            else { tempSelectedTier++; }

            if (tempSelectedTier <= maxTier)
            {
                DataControl.selectedTier = tempSelectedTier;
                DataControl.Instance.SetSkill(0f);
            }
            else
            {
                DataControl.selectedTier = maxTier;
            }
            menuCoinScript.SetNewCoinTier(tempSelectedTier);
        }

        if(DataControl.lockTierChange) { SetTierLocked(false); }
    }

    /// <summary>
    /// Pinning is refused while a locked tier is shown or when fewer than two tiers exist.
    /// </summary>
    public void ChangeTierLock()
    {
        if (tempSelectedTier > maxTier || maxTier < 2) { return; }
        SetTierLocked(!DataControl.lockTierChange);
    }

    /// <summary>
    /// Stores the pin in static DataControl state and swaps the sprite. The label only moves when
    /// its visibility differs from the new state: unpinning slides it to y -340 and then
    /// deactivates it, while pinning activates it and slides it to -249. A tween still running is
    /// cancelled first.
    /// </summary>
    void SetTierLocked(bool pinned)
    {
        DataControl.lockTierChange = pinned;
        PinTierImg.sprite = pinned ? PinnedSprite : UnpinnedSprite;
        PinTierImg.SetNativeSize();
        AudioManager.Instance.AudioTouch();

        if (PinTierTxtRect.gameObject.activeSelf)
        {
            if (!pinned)
            {
                if(LeanTween.isTweening(PinnedTierTxtTween)) { LeanTween.cancel(PinnedTierTxtTween); }
                PinnedTierTxtTween = LeanTween.moveY(PinTierTxtRect, -340f, 0.1f).setEase(LeanTweenType.easeInCubic).setOnComplete(DeactivatePinnedTxt).id;
            }
        }
        else
        {
            if (pinned)
            {
                if (LeanTween.isTweening(PinnedTierTxtTween)) { LeanTween.cancel(PinnedTierTxtTween); }
                PinTierTxtRect.gameObject.SetActive(true);
                PinTierTxt.text = LangManager.instance.GetText("TierPinnedTxt");
                PinnedTierTxtTween = LeanTween.moveY(PinTierTxtRect, -249f, 0.1f).setEase(LeanTweenType.easeOutCubic).id;
            }
        }
    }

    /// <summary>
    /// Called when the unpin slide ends; the text is cleared before the label is switched off.
    /// </summary>
    void DeactivatePinnedTxt()
    {
        PinTierTxt.text = string.Empty;
        PinTierTxtRect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Used when fewer than two tiers are unlocked: the pin image and its text are switched off.
    /// </summary>
    void HideLockedTier()
    {
        PinTierImg.gameObject.SetActive(false);
        PinTierTxt.gameObject.SetActive(false);
    }

    #endregion

    #region Dev Functions

    /// <summary>
    /// Developer helpers; each one forwards to DataControl and several reload the title scene.
    /// </summary>
    public void PrintTempChickenData()
    {
        DataControl.Instance.PrintTempChickenData();
    }

    public void AddOneTempChicken()
    {
        DataControl.Instance.AddToTempChicken();
    }

    public void ToggleForceReconnection()
    {
        DataControl.Instance.forceReconnection = !DataControl.Instance.forceReconnection;
        Debug.Log("Force reconnect: " + (DataControl.Instance.forceReconnection ? "true" : "false"));
    }

    public void ResetProgression()
    {
        DataControl.Instance.FlushPlayerProgression();
        SceneManager.LoadScene("titlescreen");
    }

    /// <summary>
    /// Calls SetMaxTier and reloads the title scene.
    /// </summary>
    public void ToggleQuickTierUp()
    {
        DataControl.Instance.SetMaxTier();
        SceneManager.LoadScene("titlescreen");
    }

    /// <summary>
    /// Deletes every social-reward key, so the next check reads the defaults again (-1 for the
    /// states, 0 for LastMaybeLaterCheck, 1 for the last variant) and the popups start over.
    /// </summary>
    public void ResetSocialRewards()
    {
        PlayerPrefs.DeleteKey("FacebookRewardState");
        PlayerPrefs.DeleteKey("TwitterRewardState");
        PlayerPrefs.DeleteKey("LastMaybeLaterCheck");
        PlayerPrefs.DeleteKey("MNPFacebookRewardState");
        PlayerPrefs.DeleteKey("MNPPollRewardState");
        PlayerPrefs.DeleteKey("lastRewardPanelWasMNP");
        PlayerPrefs.Save();
        SceneManager.LoadScene("titlescreen");
    }

    #endregion

    #region Daily Reward

    /// <summary>
    /// Instantiated by BtnSelected only when no DailyRewardManager instance exists.
    /// </summary>
    public GameObject DailyPanelPrefab;

    /// <summary>
    /// Time left until the next day, kept as a DateTime built from the span's ticks so Hour, Minute
    /// and Second give hh:mm:ss; whole days are not shown. CurDay and CurYear are the day checked
    /// by CheckDailyReward and stored by DailyRewardGiven.
    /// </summary>
    System.DateTime spanUntilNextDay;
    bool dailyRewardAvailable, countingDownForDaily;
    int CurDay, CurYear;

    /// <summary>
    /// Starts at most once; nothing shown here clears countingDownForDaily. It ticks every second
    /// after a 1 s delay. The first label is written at once with zero padding: 5 h 3 m 9 s reads
    /// "05:03:09".
    /// </summary>
    void StartCountDownForNextDay()
    {
        if (countingDownForDaily) { return; }
        countingDownForDaily = true;

        spanUntilNextDay = new System.DateTime(DataControl.Instance.GetSpanForNextDay().Ticks);

        InvokeRepeating("CountSpanDown", 1f, 1f);
        
        formated = string.Format("{0}:{1}:{2}",
            spanUntilNextDay.Hour > 9f ? spanUntilNextDay.Hour.ToString() : "0" + spanUntilNextDay.Hour.ToString(),
            spanUntilNextDay.Minute > 9f ? spanUntilNextDay.Minute.ToString() : "0" + spanUntilNextDay.Minute.ToString(),
            spanUntilNextDay.Second > 9f ? spanUntilNextDay.Second.ToString() : "0" + spanUntilNextDay.Second.ToString());
        DailyBtnCountdownTxt.text = formated;
    }

    string formated;

    /// <summary>
    /// When fewer than 2 whole seconds remain, a day is added, the reward is marked available with
    /// the bright colours, and CurDay advances. The span then loses one second. Example: at 1.4 s
    /// left it becomes one day plus 1.4 s, then one day plus 0.4 s. The label only updates while
    /// the countdown is visible and the button sits on screen (x of at least 150).
    /// </summary>
    void CountSpanDown()
    {
        if (spanUntilNextDay.Ticks / System.TimeSpan.TicksPerSecond < 2L) //Next day reward chest is available
        {
            //Reward is obtained with at least 2 seconds remaining to allow countdown event to tick in
            spanUntilNextDay = spanUntilNextDay.Add(System.TimeSpan.FromDays(1));
            dailyRewardAvailable = true;
            DailyNotificationIcon.gameObject.SetActive(true);
            DailyCountdownRect.gameObject.SetActive(false);
            dailyRewardMenuBtn.GetComponent<Image>().color = new Color32(88, 108, 137, 255);
            DailyBtnIconImg.color = Color.white;
            CurDay++;
        }
        spanUntilNextDay = spanUntilNextDay.Subtract(System.TimeSpan.FromSeconds(1));
        if (DailyCountdownRect.gameObject.activeSelf)
        {
            if(dailyRewardMenuBtn.anchoredPosition.x < 150f) { return; }
            formated = string.Format("{0}:{1}:{2}",
                spanUntilNextDay.Hour > 9f ? spanUntilNextDay.Hour.ToString() : "0" + spanUntilNextDay.Hour.ToString(),
                spanUntilNextDay.Minute > 9f ? spanUntilNextDay.Minute.ToString() : "0" + spanUntilNextDay.Minute.ToString(),
                spanUntilNextDay.Second > 9f ? spanUntilNextDay.Second.ToString() : "0" + spanUntilNextDay.Second.ToString());
            DailyBtnCountdownTxt.text = formated;
        }
    }

    /// <summary>
    /// After a pause the per-second ticks may have missed the day change, so the server day is
    /// compared with CurDay. Both CurDay and the remaining span are then taken from DataControl
    /// again.
    /// </summary>
    void RecalcCountdown() //Recalculate elapsed time if app was paused
    {
        if (!dailyRewardAvailable && CurDay < DataControl.Instance.UpdateAndGetCurDay())
        {
            dailyRewardAvailable = true;
            DailyNotificationIcon.gameObject.SetActive(true);
            DailyCountdownRect.gameObject.SetActive(false);
            dailyRewardMenuBtn.GetComponent<Image>().color = new Color32(88, 108, 137, 255);
            DailyBtnIconImg.color = Color.white;
        }

        CurDay = DataControl.Instance.CurDay;
        spanUntilNextDay = new System.DateTime(DataControl.Instance.GetSpanForNextDay().Ticks);
    }

    /// <summary>
    /// Stores the day just paid as the last reward day, dims the button and, outside the main menu,
    /// parks it at -64. The countdown is started if it is not already running.
    /// </summary>
    public void DailyRewardGiven()
    {
        PlayerPrefs.SetInt("LastRewardYear", CurYear);
        PlayerPrefs.SetInt("LastRewardDay", CurDay);

        dailyRewardAvailable = false;
        DailyNotificationIcon.gameObject.SetActive(false);
        DailyCountdownRect.gameObject.SetActive(true);
        dailyRewardMenuBtn.GetComponent<Image>().color = new Color32(35, 35, 35, 255);
        DailyBtnIconImg.color = new Color32(145, 145, 145, 255);

        if (!IsOnMainMenu)
        {
            LeanTween.moveX(dailyRewardMenuBtn, -64f, AnimTime).setEase(LeanTweenType.easeInCubic);
        }

        if (!countingDownForDaily)
        {
            StartCountDownForNextDay();
        }
    }

    #endregion
}
