/*
 * Runs the end-of-game panel for three kinds of match: solo games, challenge runs and multiplayer
 * versus games. Callers first pass in scores (GetScores, MpScores then MpOpScore, or
 * SetChallengeScoreValues). They then start the matching entry animation (AnimateLostPop,
 * AnimMpLost or ChallengeGameOver), which slides the panel in and starts coroutines for banners,
 * badges, confetti and the coin flow. Earned baikoins appear as particles that Update pulls toward
 * a target point each frame, then chain into a bet-coin pass and a credit or heart bonus step. The
 * static ReadyToGo is cleared when scores arrive and set again when the sequence ends, and
 * ShowLeaderboards and ShowShareDialog return early until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Start fetches gameConstructor and BetController from this same GameObject, so both components
/// must sit beside this one. Start must also run before any game-over call, because every coin
/// burst goes through the emission module it caches.
/// </summary>
public class LostHandler : MonoBehaviour
{

    /// <summary>
    /// Static, so all instances and other scripts share one value. It is false while a game-over
    /// sequence plays and true once it finishes. The default of true means nothing is blocked
    /// before any game has ended.
    /// </summary>
    public static bool ReadyToGo = true;

    /// <summary>
    /// Speed for the first frame of a coin pull. Update multiplies the running CoinSpeed by 1.1
    /// every frame, so this value only sets the starting step.
    /// </summary>
    float DefCoinSpeed = 1.6f;

    public GameObject BannerHolder, SkullBg, BottomDown, MoreOptions, Confeti, TopUI, CountMask, MoreOpt, HighscoreLaurels;
    //top UI
    public Image TitleIcon, TitleBanner, CreditImgRef, MoreOptionsBtn, EraseBtn, BadgesUi, KoBanner, TypedBanner, ScoreMedal, MedalBanner;
    public Sprite HighscoreIcon, HighscoreBanner, HighscoreTopBg, WinnerIcon, LoserBanner, MpWinBanner, CreditHeart, BaikoinSprite;
    //score texts
    public Text TilesValue, TrapsValue, TypedValue, BestValue, Badgesvalue, TotalScoreText, GameScore, BestWord, BaikoinsWonTxt;
    //Rematch
    public TextMeshProUGUI RematchBtn;
    public TextMeshProUGUI TitleText, TitleBannerText, TilesText, TrapsText, TypedText;

    //CHALLENGE GAMEOVER UI
    public RectTransform PanelBgRect, RewardBannerGroupRect;
    public Sprite ChallengesTopSprite;
    public GameObject ChallengeClock, ChallengeInfoHolder, Bullet01, Bullet02;
    public Image ChallengeScoreIcon, ChallengeMultiplierIcon;
    public TextMeshProUGUI ChallengeScoreTxt, ChallengeMultiplierTxt, ChallengeScoreValTxt, ChallengeMultiplierValTxt, ChallengeRestValTxt,
    ChallengeFinalValTxt, ChallengeRewardBannerTxt;
    public RectTransform RewardBarLine, RewardBarDot1, RewardBarDot2, RewardBarDot3, ChallengeStrike01, ChallengeStrike02, ChallengeStrike03;
    public Image RewardWonBarImg, RewardBannerIconTop;
    public Sprite ChallengeBlueBanner, RewardBarSadFace, RewardBarBronzeChest, RewardBarSilverChest, RewardBarGoldenChest, BombIcon, GreenCircIcon,
    GreenCheckmarkIcon, HourglassIcon;
    public Transform RewardConfeti;
    /// <summary>
    /// Written by SetChallengeScoreValues and read by FillRewardBar to pick the reward tier, so
    /// SetChallengeScoreValues has to run before ChallengeGameOver starts the bar.
    /// </summary>
    int FinalChallengeScore;
    /// <summary>
    /// Strike count from SetChallengeScoreValues. FillRewardBar shows one marker per strike, up to
    /// the three marker objects that exist.
    /// </summary>
    int challengeStrikes;
    /// <summary>
    /// Tier from 0 to 4, computed in FillRewardBar from the share of the mode's top score. Tier 0
    /// pays nothing; tiers 1 to 4 pay 10, 20, 40 or 100 baikoins.
    /// </summary>
    int challengeRewardTier;

    //Multiplayer UI
    public Image MyFace, OpFace, MySkull01, MySkull02, MySkull03, OpSkull01, OpSkull02, OpSkull03, AddOpAsFriendBtn, AddOpAsFriendIco;
    public Text MyName, Opname, MyScore, OpScore, MyBet, OpBet;
    public TextMeshProUGUI LeaderboardsTitle, AddOpAsFriendBtnTxt;
    public RectTransform DefaultHolder, MpHolder, LostGroup, LeaderboardSelect;
    public LostPopDragHandler DragHandler;
    public Sprite SkullOff, subTicket;
    public Material BetMat;

    public CanvasGroup Boards, FacebookLogin;
    public LeaderboardsScript LeaderboardsGroup;
    /// <summary>
    /// Runtime clone of ScoreToCoin, made only when the player wins a versus match, so the
    /// opponent's coins fly from OpScore at the same time as the player's own.
    /// </summary>
    ParticleSystem OpScoreToCoin;
    ParticleSystem.EmissionModule OpEm;
    gameConstructor GameC;
    BetController BetC;
    public AudioClip CreditAudio, Highscore, CoinOut, CoinPlus, PopIn, PopOut, highscoreShort;
    public RectTransform TopCover, BestWordHolder;

    /// <summary>
    /// PassedScore is the raw match score. BaikoinsWon is the coin value of that score, later
    /// replaced by the credit bonus or an ad reward amount. TotalScore is the saved total read when
    /// scores arrive. PlusTxtID is the id of the latest tween on BaikoinsWonTxt, kept so AdReward
    /// can cancel it.
    /// </summary>
    int PassedScore, TotalScore, RealScore, BaikoinsWon, PlusTxtID;
    /// <summary>
    /// Lets ConfetiPop play at most once per handler, whichever of the highscore or badge paths
    /// reaches it first.
    /// </summary>
    bool ConfetiPlayed;
    /// <summary>
    /// Set only by AnimMpLost on a win. It selects the two-stream coin flow and the winning
    /// direction of the bet payout.
    /// </summary>
    bool Iwon;
    public ParticleSystem ScoreToCoin;
    public GameOverBadgeUnlock BadgeUnlockScript;
    ParticleSystem.EmissionModule Em;
    /// <summary>
    /// Stored by GetScores. MergeBaikoins combines it with GameC.CreditBadge to choose between the
    /// credit bonus and one of the two heart icons.
    /// </summary>
    bool PaidToContinue;

    //Multiplayer
    int OpScoreVal, OpBaikoins;

    //badge
    bool AbadgeWasUnlocked;
    /// <summary>
    /// Ids of the first three badges unlocked this game, with 0 meaning an empty slot. They are
    /// handed to BadgeUnlockScript for display.
    /// </summary>
    int firstBadge, secondBadge, thirdBadge;

    //Coin trail
    Vector3 PullPoint;
    /// <summary>
    /// Snapshot of the particles alive when a pull starts. Update moves them and writes them back.
    /// Particles emitted after the snapshot are never pulled.
    /// </summary>
    ParticleSystem.Particle[] Parts;
    ParticleSystem.Particle[] OpParts;
    /// <summary>
    /// One flag per snapshot particle, set when that particle reaches the target height, so each
    /// particle is counted only once.
    /// </summary>
    List<bool> CoinsReached;
    List<bool> OpCoinsReached;
    int count;
    int BaikoinsArrived, OpCount, OpBaikoinsArrived;
    /// <summary>
    /// Selects the behaviour of the pull. 1 is solo to the total score, 2 is a versus loss to the
    /// opponent's face, and 3 is a versus win with both streams. 4 is a lost bet flying toward the
    /// opponent, and 5 is a won bet flying to the total.
    /// </summary>
    int CoinPullCode;
    /// <summary>
    /// BetSum lets the bet coins run only once. UpdateCoinPos switches the per-frame pull in Update
    /// on and off. CoinAudio limits the arrival sound to one play until AnimateAdRewardCo clears
    /// it.
    /// </summary>
    bool BetSum, UpdateCoinPos, CoinAudio;
    float CoinSpeed;
    /// <summary>
    /// Set by AdReward. From then on the non-reward MergeBaikoins run no longer touches the plus
    /// text or the total, leaving both to the reward run.
    /// </summary>
    bool GotReward;
    public LostPopDragHandler LostPopDrag;
    /// <summary>
    /// Coins from the latest ad reward; AnimateAdRewardCo uses it for the emission rate.
    /// </summary>
    int RewardVal;

    //turnbased match time count
    float TimeB, pausedTime, pauseStarted;
    /// <summary>
    /// Whole seconds of unpaused play, fixed by SetMatchTime at game over. It holds -1 from
    /// StartTime until then.
    /// </summary>
    int MatchTime;

    /// <summary>
    /// Last pause state received, so a repeated call with the same state changes nothing.
    /// </summary>
    bool lastPause;

    //social buttons
    bool moving;
    /// <summary>
    /// Horizontal distance used to park the social and share rows off screen, set in Start.
    /// </summary>
    float OutPos;
    public RectTransform SocialBtns, ShareBtns, EveryplayShareBtn, PeekOp, BetVal;

    /// <summary>
    /// Button tints for a friend request that succeeds or fails.
    /// </summary>
    Color32 friendAddSuccess = new Color32(43, 165, 113, 255);
    Color32 friendAddDefColor = new Color32(35, 77, 179, 255);
    Color32 friendAddFail = new Color32(229, 76, 88, 255);
    /// <summary>
    /// shownOnce marks the first leaderboard opening. BetActive is sampled once from BetVal before
    /// panel moves can hide it. MovingLbPanel blocks a second slide while one runs. AskFacePerms
    /// and CanAskWritePerms allow one Facebook permission request per press-and-release, with no
    /// new request until the previous one answers.
    /// </summary>
    bool shownOnce, BetActive, CheckedBetActive, MovingLbPanel, AskFacePerms, CanAskWritePerms = true;
    public bool ShowingLeaderboards;
    /// <summary>
    /// Board currently shown: 1 is global, 2 is friends, and 0 means no board has been opened yet.
    /// </summary>
    int plat = 0;

    public Sprite CheckOn;

    private void Start()
    {
        // OutPos uses integer division before the addition. On a 1081-pixel-wide screen it is 540
        // + 650 = 1190.
        GameC = GetComponent<gameConstructor>();
        BetC = GetComponent<BetController>();
        Em = ScoreToCoin.emission;
        OutPos = Screen.width / 2 + 650;
    }


    public void AnimateLostPop(bool IsHighscore)
    {
        // The panel is activated before it tweens, then slides to y -50 after half a second.
        // Meanwhile the top bar, cover, count mask and menu move off at once.
        LostGroup.gameObject.SetActive(true);
        LeanTween.moveY(LostGroup, -50, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
        LeanTween.moveLocalY(TopUI, 796, 0.3f);
        LeanTween.moveY(TopCover, 750, 0.3f);
        LeanTween.moveLocalY(CountMask, 752, 0.3f);
        LeanTween.moveLocalY(MoreOpt, 382, 0.3f);
        // A highscore restyles the title with the highscore icon, banner, laurels and white text,
        // and queues the confetti.
        if (IsHighscore)
        {
            TitleIcon.sprite = HighscoreIcon;
            TitleIcon.rectTransform.sizeDelta = new Vector2(800, 144);
            TitleIcon.rectTransform.anchoredPosition = new Vector2(0, 559);
            HighscoreLaurels.SetActive(true);
            TitleBanner.sprite = HighscoreBanner;
            TitleText.color = Color.white;
            TitleText.text = LangManager.instance.GetText("GameOverHighscoreTitle");
            TitleBannerText.fontSize = 36;
            TitleBannerText.text = LangManager.instance.GetText("GameOverHighscoreSubtitle");
            SkullBg.GetComponent<Image>().sprite = HighscoreTopBg;
            StartCoroutine(CallConfeti());
        }
        else
        {
            TitleText.text = LangManager.instance.GetText("GameOverTitle");
            TitleBannerText.text = LangManager.instance.GetText("GameOverSubtitle");
        }

        RematchBtn.text = LangManager.instance.GetText("RematchBtn");
        // The bottom controls drop off screen. HideBottomUI deactivates them when the last of
        // these tweens ends.
        LeanTween.moveLocalY(EraseBtn.gameObject, -1100, 0.3f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveY(BadgesUi.GetComponent<RectTransform>(), -1175, 0.3f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocalY(BottomDown, -1100, 0.3f).setEase(LeanTweenType.easeInCirc).setOnComplete(HideBottomUI);
        // TweenBanners runs the rest of the sequence, including the coins and the release of
        // ReadyToGo, using BaikoinsWon from GetScores.
        StartCoroutine(TweenBanners());
        StartCoroutine(AnimatePlus());
        MoreOptions.GetComponent<MoreOptionsToggle>().LostGame();
        TilesText.text = LangManager.instance.GetText("GameOverTilesDestroyed");
        TrapsText.text = LangManager.instance.GetText("GameOverTrapsDestroyed");
        TypedText.text = LangManager.instance.GetText("GameOverTypedWords");
    }

    public void SetChallengeScoreValues(int baseScore, int bonusScore, int scoreRest, int finalScore, int errors)
    {
        // Clears ReadyToGo; EarlyRewardAnim sets it again once the reward banner has landed.
        ReadyToGo = false;
        challengeStrikes = errors;
        FinalChallengeScore = finalScore;
        ChallengeScoreValTxt.text = baseScore.ToString();
        ChallengeRestValTxt.text = String.Format("- {0}", scoreRest);
        ChallengeMultiplierValTxt.text = String.Format("+ {0}", bonusScore);
        ChallengeFinalValTxt.text = finalScore.ToString();
        // With no errors, the deduction row shows nothing.
        if (errors < 1)
        {
            ChallengeRestValTxt.text = String.Empty;
        }
        // With fewer than three strikes, the panel uses the blue challenge look with the clock.
        // With three or more, it keeps the default art and only changes the title. For example,
        // errors = 2 gives the blue look, and FillRewardBar later shows two strike markers.
        if (errors < 3)
        {
            SkullBg.GetComponent<Image>().sprite = HighscoreTopBg;
            ChallengeClock.SetActive(true);
            TitleBanner.sprite = ChallengeBlueBanner;
            TitleIcon.sprite = ChallengesTopSprite;
            TitleIcon.rectTransform.sizeDelta = new Vector2(980, 121);
            TitleIcon.rectTransform.anchoredPosition = new Vector2(18, 563);
            TitleText.text = LangManager.instance.GetText("ChallengeOverTitle");
            TitleText.rectTransform.anchoredPosition = new Vector2(22, 566);
        }
        else
        {
            TitleText.text = LangManager.instance.GetText("ChallengeOverTitleAllStrikes");
        }
    }

    public void ChallengeGameOver()
    {
        // The challenge panel reuses the solo panel. It hides the bullets, social row and default
        // block, shows ChallengeInfoHolder, and enlarges the background.
        SocialBtns.gameObject.SetActive(false);
        Bullet01.SetActive(false);
        Bullet02.SetActive(false);
        DefaultHolder.gameObject.SetActive(false);
        ChallengeInfoHolder.SetActive(true);


        LeanTween.moveLocalY(TopUI, 796, 0.3f);
        LeanTween.moveY(TopCover, 750, 0.3f);
        LeanTween.moveLocalY(CountMask, 752, 0.3f);
        LeanTween.moveLocalY(MoreOpt, 382, 0.3f);

        TitleBannerText.text = LangManager.instance.GetText("GameOverSubtitle");
        PanelBgRect.sizeDelta = new Vector2(996, 1433);
        RematchBtn.text = LangManager.instance.GetText("RematchBtn");
        LeanTween.moveLocalY(EraseBtn.gameObject, -1100, 0.3f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveY(BadgesUi.GetComponent<RectTransform>(), -1175, 0.3f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocalY(BottomDown, -1100, 0.3f).setEase(LeanTweenType.easeInCirc).setOnComplete(HideBottomUI);
        MoreOptions.GetComponent<MoreOptionsToggle>().LostGame();

        // The labels and icons for the score and bonus rows depend on the challenge type. Types
        // not listed keep the scene defaults.
        switch (gameConstructor.curChallengeType)
        {
            case ChallengeType.BaikohSays:
                ChallengeScoreTxt.text = LangManager.instance.GetText("ChallengeOverScoreTxt");
                ChallengeMultiplierTxt.text = LangManager.instance.GetText("ChallengeOverCommandsTxt");
                ChallengeScoreIcon.sprite = GreenCircIcon;
                ChallengeMultiplierIcon.sprite = GreenCheckmarkIcon;
                ChallengeMultiplierIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(70, 70);
                break;
            case ChallengeType.BaikohSaysOnlyWords:
                ChallengeScoreTxt.text = LangManager.instance.GetText("ScoresSoloTiles");
                ChallengeMultiplierTxt.text = LangManager.instance.GetText("ScoresSoloWords");
                break;
            case ChallengeType.WordList:
                ChallengeScoreTxt.text = LangManager.instance.GetText("ScoresSoloTiles");
                ChallengeMultiplierTxt.text = LangManager.instance.GetText("ChallengeOverTimeLeftTxt");
                ChallengeMultiplierIcon.sprite = HourglassIcon;
                ChallengeMultiplierIcon.SetNativeSize();
                break;
            case ChallengeType.NoRepeatFixedLetters:
                ChallengeScoreTxt.text = LangManager.instance.GetText("ChallengeOverScoreTxt");
                ChallengeMultiplierTxt.text = LangManager.instance.GetText("ChallengeOverUniqueTxt");
                ChallengeScoreIcon.sprite = GreenCircIcon;
                break;
            case ChallengeType.BombChallenge:
                ChallengeScoreTxt.text = LangManager.instance.GetText("ChallengeOverScoreTxt");
                ChallengeMultiplierTxt.text = LangManager.instance.GetText("ChallengeOverDefusedTxt");
                ChallengeScoreIcon.sprite = GreenCircIcon;
                ChallengeMultiplierIcon.sprite = BombIcon;
                break;
        }

        LostGroup.gameObject.SetActive(true);
        LeanTween.moveY(LostGroup, -50, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);

        // FillRewardBar continues with strikes, the reward bar and the payout.
        StartCoroutine(FillRewardBar());
    }

    public void AnimMpLost(bool IsWinner)
    {
        // Sets the win or loss styling, the lives rows and the rematch label for a versus match.
        // MyScore shows PassedScore, which MpScores sets; if MpScores has not run yet, MyScore
        // shows 0.
        LostGroup.gameObject.SetActive(true);
        SocialBtns.gameObject.SetActive(false);
        LeanTween.moveY(LostGroup, -50, 0.3f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
        LeanTween.moveLocalY(TopUI, 796, 0.3f);
        LeanTween.moveY(TopCover, 750, 0.3f);
        LeanTween.moveLocalY(CountMask, 752, 0.3f);
        LeanTween.moveLocalY(MoreOpt, 382, 0.3f);
        // The peek button fades out. When the fade completes, DestroyPeekBtn deactivates it
        // together with any bet display.
        LeanTween.alpha(PeekOp, 0, 0.3f).setOnComplete(DestroyPeekBtn);
        if (BetVal.gameObject.activeSelf)
        {
            LeanTween.alpha(BetVal, 0, 0.3f);
        }
        // The player's remaining versus lives, used below for the player's skull row.
        int myNl = DataControl.Instance.VersusLives;
        if (IsWinner)
        {
            TitleIcon.sprite = HighscoreIcon;
            TitleIcon.rectTransform.sizeDelta = new Vector2(800, 144);
            TitleIcon.rectTransform.anchoredPosition = new Vector2(0, 559);
            HighscoreLaurels.SetActive(true);
            TitleBanner.sprite = MpWinBanner;
            TitleBanner.rectTransform.sizeDelta = new Vector2(510, 256);
            TitleText.color = Color.white;
            TitleText.text = LangManager.instance.GetText("GameOverVsWonTitle");
            TitleBannerText.fontSize = 36;
            TitleBannerText.text = LangManager.instance.GetText("GameOverVsWonSubtitle");
            SkullBg.GetComponent<Image>().sprite = WinnerIcon;
            StartCoroutine(CallConfeti());
            TilesText.text = LangManager.instance.GetText("GameOverVsWonLootTxt");
            Iwon = true;
        }
        else
        {
            TitleBanner.sprite = LoserBanner;
            TitleBanner.rectTransform.sizeDelta = new Vector2(496, 249);
            TitleText.text = LangManager.instance.GetText("GameOverVsLostTitle");
            TitleBannerText.fontSize = 36;
            TitleBannerText.text = LangManager.instance.GetText("GameOverVsLostSubtitle");
            TilesText.text = LangManager.instance.GetText("GameOverVsLostLootTxt");
            // On a loss, the sprites of MyFace and OpFace are swapped.
            Sprite tmp = MyFace.sprite;
            Sprite tmpOp = OpFace.sprite;
            MyFace.sprite = tmpOp;
            OpFace.sprite = tmp;
        }
        // When opUserType is "0", the opponent's lives appear as three skulls dimmed from the
        // right. 2 lives dims the third, 1 dims two, 0 dims all three, and any other count dims
        // none. Otherwise a single tilted subTicket icon replaces the row.
        if (MultiplayerController.Instance.opUserType == "0")
        {
            switch (MultiplayerController.Instance.OpLives)
            {
                case 0:
                    OpSkull01.sprite = SkullOff;
                    OpSkull02.sprite = SkullOff;
                    OpSkull03.sprite = SkullOff;
                    break;
                case 1:
                    OpSkull02.sprite = SkullOff;
                    OpSkull03.sprite = SkullOff;
                    break;
                case 2:
                    OpSkull03.sprite = SkullOff;
                    break;
            }
        }
        else
        {
            OpSkull01.gameObject.SetActive(false);
            OpSkull03.gameObject.SetActive(false);
            OpSkull02.sprite = subTicket;
            OpSkull02.rectTransform.localRotation = Quaternion.Euler(0, 0, 20);
            OpSkull02.rectTransform.sizeDelta = new Vector2(133, 70);
        }
        // Either subscription flag replaces the player's skulls with the tilted subTicket icon.
        // Without one, myNl follows the same dimming rule as the opponent's row.
        if (DataControl.Instance.userHasActiveSubscription || DataControl.Instance.userHasUnlimitedSubscription)
        {
            MySkull01.gameObject.SetActive(false);
            MySkull03.gameObject.SetActive(false);
            MySkull02.sprite = subTicket;
            MySkull02.rectTransform.localRotation = Quaternion.Euler(0, 0, 20);
            MySkull02.rectTransform.sizeDelta = new Vector2(133, 70);
        }
        else
        {
            switch (myNl)
            {
                case 0:
                    MySkull01.sprite = SkullOff;
                    MySkull02.sprite = SkullOff;
                    MySkull03.sprite = SkullOff;
                    break;
                case 1:
                    MySkull02.sprite = SkullOff;
                    MySkull03.sprite = SkullOff;
                    break;
                case 2:
                    MySkull03.sprite = SkullOff;
                    break;
            }
        }

        // The rematch label is checked in this order: opponent gone or out of lives, then player
        // out of lives, then a plain rematch.
        if (MultiplayerController.Instance.DidOpLeft() || MultiplayerController.Instance.OpLives < 1)
        {
            RematchBtn.text = LangManager.instance.GetText("GameOverVsP2LeftBtn");
        }
        else if (!DataControl.Instance.UserHasLives())
        {
            RematchBtn.text = LangManager.instance.GetText("GameOverVsNoLivesBtn");
        }
        else
        {
            RematchBtn.text = LangManager.instance.GetText("RematchBtn");
        }
        MyName.text = LangManager.instance.GetText("BetMe");
        Opname.text = MultiplayerController.Instance.OpName;
        MyScore.text = PassedScore.ToString();
        // Bet amounts are written only for an active bet above 0, and the same amount goes on both
        // sides.
        if (BetC.BetOn && BetC.AgreedBet > 0)
        {
            MyBet.text = BetC.AgreedBet.ToString();
            OpBet.text = BetC.AgreedBet.ToString();
        }
        DefaultHolder.gameObject.SetActive(false);
        MpHolder.gameObject.SetActive(true);
        // DragHandler now uses the multiplayer block as its default target.
        DragHandler.SwapDefault(MpHolder);
        TilesValue.color = Color.white;
        TypedValue.color = Color.white;
        TrapsText.text = LangManager.instance.GetText("GameOverVsTrapsTxt");
        TypedText.text = LangManager.instance.GetText("GameOverVsBetTxt");
        TypedBanner.sprite = BaikoinSprite;

        LeanTween.moveLocalY(EraseBtn.gameObject, -1100, 0.3f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveY(BadgesUi.GetComponent<RectTransform>(), -1175, 0.3f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocalY(BottomDown, -1100, 0.3f).setEase(LeanTweenType.easeInCirc).setOnComplete(HideBottomUI);
        StartCoroutine(TweenBanners());
        StartCoroutine(AnimatePlus());
        MoreOptions.GetComponent<MoreOptionsToggle>().LostGame();
        // The add-friend button appears only when the opponent is not already in the friend list.
        if (!FirebaseManager.Instance.currentOpponentIsInFriendlist)
        {
            AddOpAsFriendBtn.gameObject.SetActive(true);
        }
    }

    void HideBottomUI()
    {
        // Completion callback of the BottomDown tween. It deactivates the three bottom controls
        // once they are off screen.
        EraseBtn.gameObject.SetActive(false);
        BadgesUi.gameObject.SetActive(false);
        BottomDown.SetActive(false);
    }

    IEnumerator TweenBanners()
    {
        // Match time is fixed first, so the solo analytics call at the end receives it.
        SetMatchTime();
        yield return new WaitForSeconds(0.1f);
        // Badge checks are skipped in GameMode 2.
        if (gameConstructor.GameMode != 2)
        {
            CheckUnlockedBadges();
        }

        yield return new WaitForSeconds(0.6f);
        LeanTween.moveLocalY(BannerHolder, 12, 0.35f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.4f);
        // The rematch button pulses every 2.2 seconds, starting 4 seconds from now.
        InvokeRepeating("PulseRematchBtn", 4.0f, 2.2f);
        MultiplayerController.Instance.SaveToCloud();
        DataControl.Instance.SendSuggestedWords();

        // In a versus match, the scores burst into coin particles. The emission rate is coins * 5
        // + 5, capped at 155 once coins exceed 30. For example, 20 coins give 105 per second and
        // 40 coins give 155.
        if (gameConstructor.IsMultiplayer)
        {
            if (Iwon)
            {
                // The opponent stream is a copy of ScoreToCoin, so it shares its settings but has
                // its own emission module in OpEm.
                OpScoreToCoin = Instantiate(ScoreToCoin);
                OpEm = OpScoreToCoin.emission;
                ScoreToCoin.transform.position = MyScore.transform.position;
                OpScoreToCoin.transform.position = OpScore.transform.position;
                if (BaikoinsWon * 5 > 150)
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve(155);
                }
                else
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve((BaikoinsWon * 5) + 5);
                }
                if (OpBaikoins * 5 > 150)
                {
                    OpEm.rateOverTime = new ParticleSystem.MinMaxCurve(155);
                }
                else
                {
                    OpEm.rateOverTime = new ParticleSystem.MinMaxCurve((OpBaikoins * 5) + 5);
                }
                ScoreToCoin.gameObject.SetActive(true);
                OpScoreToCoin.gameObject.SetActive(true);
                ScoreToCoin.Play();
                OpScoreToCoin.Play();
                if (BaikoinsWon > 0)
                {
                    AudioManager.Instance.PlayEffect2(CoinOut);
                }
                // Slides the plus text into view. The tween id is kept so AdReward can cancel it.
                PlusTxtID = LeanTween.moveLocalY(BaikoinsWonTxt.gameObject, 0, 0.3f).setEase(LeanTweenType.easeOutCubic).id;

                yield return new WaitForSeconds(1f);
                // After a second of emission, AnimScoreToCoins snapshots the particles and starts
                // the pull.
                AnimScoreToCoins();
                // With a bet on, MergeBaikoins starts later from CheckBetCoins, after the bet
                // coins have flown.
                if (!BetC.BetOn)
                {
                    StartCoroutine(MergeBaikoins(false));
                }
            }
            else
            {
                // On a loss, only the player's stream runs, and AnimScoreToCoins pulls it to the
                // opponent's face.
                ScoreToCoin.transform.position = MyScore.transform.position;
                if (BaikoinsWon * 5 > 150)
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve(155);
                }
                else
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve((BaikoinsWon * 5) + 5);
                }
                ScoreToCoin.gameObject.SetActive(true);
                ScoreToCoin.Play();
                if (BaikoinsWon > 0)
                {
                    AudioManager.Instance.PlayEffect2(CoinOut);
                }
                yield return new WaitForSeconds(1f);
                AnimScoreToCoins();
            }
            DataControl.Instance.GameOverAnalyticsMp();
        }
        else
        {
            // Solo game: the medal scales up, its banner widens, and the best word drops in,
            // staggered by the delays.
            LeanTween.scale(ScoreMedal.gameObject, new Vector3(3.5f, 3.5f, 3.5f), 0.4f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scaleX(MedalBanner.gameObject, 1.28f, 0.4f).setEase(LeanTweenType.easeOutBack).setDelay(0.2f);
            LeanTween.moveLocalY(BestWordHolder.gameObject, -176, 0.4f).setEase(LeanTweenType.easeOutCirc).setDelay(0.8f);
            yield return new WaitForSeconds(1f);
            // In GameMode 2 there are no coins and no merge step; only analytics follow.
            if (gameConstructor.GameMode != 2)
            {
                if (BaikoinsWon * 5 > 150)
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve(155);
                }
                else
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve((BaikoinsWon * 5) + 5);
                }
                ScoreToCoin.gameObject.SetActive(true);
                ScoreToCoin.Play();
                if (BaikoinsWon > 0)
                {
                    AudioManager.Instance.PlayEffect2(CoinOut);
                }
                PlusTxtID = LeanTween.moveLocalY(BaikoinsWonTxt.gameObject, 0, 0.3f).setEase(LeanTweenType.easeOutCubic).id;

                yield return new WaitForSeconds(0.7f);
                AnimScoreToCoins();
                StartCoroutine(MergeBaikoins(false));
            }
            DataControl.Instance.GameOverAnalyticsSp(MatchTime);
        }

        // One second in total before ReadyToGo and the back button are released. The whole
        // coroutine takes about 3.1 to 3.8 seconds, depending on the branch.
        yield return new WaitForSeconds(0.6f);
        yield return new WaitForSeconds(0.4f);
        ReadyToGo = true;
        AndroidBackBtn.Blocked = false;
    }

    IEnumerator FillRewardBar()
    {
        // Challenge payout sequence. Example: BaikohSays tops out at 1000, so a final score of 620
        // gives 0.62. The tier is floor(62 / 25) = 2, which pays 20 baikoins with the bronze
        // chest, and the bar grows 660 * 0.62 = 409.2 wide.
        SkullBg.SetActive(true);
        LeanTween.moveLocalY(SkullBg, -11, 0.6f).setEase(LeanTweenType.easeOutQuint).setDelay(0.3f);
        yield return new WaitForSeconds(0.5f);
        LeanTween.moveLocalY(BannerHolder, 12, 0.4f).setEase(LeanTweenType.easeOutBack).setDelay(0.4f);
        yield return new WaitForSeconds(1f);
        // Strike markers pop in 0.15 seconds apart, and the wait covers the last one. For example,
        // 3 strikes wait 0.5 + 2 * 0.15 = 0.8 seconds.
        if (challengeStrikes > 0)
        {
            ChallengeStrike01.gameObject.SetActive(true);
            LeanTween.scale(ChallengeStrike01, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack);
            if (challengeStrikes > 1)
            {
                ChallengeStrike02.gameObject.SetActive(true);
                LeanTween.scale(ChallengeStrike02, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack).setDelay(0.15f);
            }
            if (challengeStrikes > 2)
            {
                ChallengeStrike03.gameObject.SetActive(true);
                LeanTween.scale(ChallengeStrike03, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack).setDelay(0.3f);
            }
            yield return new WaitForSeconds(0.5f + ((challengeStrikes - 1) * 0.15f));
        }

        float topScore = 0;
        switch (gameConstructor.curChallengeType)
        {
            case ChallengeType.BaikohSays:
                topScore = 1000;
                break;
            case ChallengeType.BaikohSaysOnlyWords:
                topScore = 1200;
                break;
            case ChallengeType.WordList:
                topScore = 1500;
                break;
            case ChallengeType.NoRepeatFixedLetters:
                topScore = 3000;
                break;
            case ChallengeType.BombChallenge:
                topScore = 3000;
                break;
        }

        // topScore is a float, so this is a fractional division even though FinalChallengeScore is
        // an int.
        float percentToFill = FinalChallengeScore / topScore;
        challengeRewardTier = Mathf.FloorToInt(percentToFill * 100 / 25);
        // Bar width in pixels, full at 660 for any score at or above the top score. The tier is
        // clamped to 4 below, so 1.8 times the top score gives 7, which still pays the tier-4 100
        // coins.
        percentToFill = percentToFill > 1 ? 660 : 660 * percentToFill;

        if (challengeRewardTier > 4)
        {
            challengeRewardTier = 4;
        }

        // Coins are added at once. EarlyRewardAnim saves them once the banner lands.
        switch (challengeRewardTier)
        {
            case 0:
                ChallengeRewardBannerTxt.text = LangManager.instance.GetText("ChallengeBannerNoReward");
                break;
            case 1:
                DataControl.Instance.AddBaikoins(10);
                ChallengeRewardBannerTxt.text = "10 baikoins.";
                RewardWonBarImg.sprite = BaikoinSprite;
                RewardWonBarImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-165, 0);
                break;
            case 2:
                DataControl.Instance.AddBaikoins(20);
                ChallengeRewardBannerTxt.text = "20 baikoins.";
                RewardWonBarImg.sprite = RewardBarBronzeChest;
                RewardWonBarImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                break;
            case 3:
                DataControl.Instance.AddBaikoins(40);
                ChallengeRewardBannerTxt.text = "40 baikoins.";
                RewardWonBarImg.sprite = RewardBarSilverChest;
                RewardWonBarImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(165, 0);
                break;
            case 4:
                DataControl.Instance.AddBaikoins(100);
                ChallengeRewardBannerTxt.text = "100 baikoins.";
                RewardWonBarImg.sprite = RewardBarGoldenChest;
                RewardWonBarImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(330, 0);
                break;
        }

        // The reward confetti is moved to the reward image's final spot before either is shown.
        RewardConfeti.position = RewardWonBarImg.transform.position;
        RewardWonBarImg.SetNativeSize();

        // A bar under one pixel wide, for example from a final score of 0, skips the fill. The
        // result then appears after one second.
        if (percentToFill < 1)
        {
            StartCoroutine(EarlyRewardAnim(1));
        }
        else
        {
            RewardBannerIconTop.sprite = RewardWonBarImg.sprite;
            // Chest tiers 2 to 4 get a larger top icon placed further left. Tiers 0 and 1 keep the
            // default layout of that icon.
            if (challengeRewardTier > 1)
            {
                RewardBannerIconTop.GetComponent<RectTransform>().sizeDelta = new Vector2(144, 115);
                RewardBannerIconTop.GetComponent<RectTransform>().anchoredPosition = new Vector2(-313, 0);
            }
            Vector2 animPos = new Vector2(0, 16);
            // The reveal starts at 1.85 seconds, just before the 2-second fill ends. The drum
            // started here is stopped by EarlyRewardAnim.
            StartCoroutine(EarlyRewardAnim(1.85f));
            GameC.DrumOnGameOver(true);
            // Each tween step sets the bar width. When a reward was earned, it also lights the dot
            // at each threshold passed, near 25, 50 and 75 percent of 660. The else-if chain
            // lights at most one dot per step, and the activeSelf checks let later steps move on
            // to the next dot.
            LeanTween.value(RewardBarLine.gameObject, 0, percentToFill, 2).setEase(LeanTweenType.easeInOutCubic).setOnUpdate((float x) =>
            {
                animPos.x = x;
                RewardBarLine.sizeDelta = animPos;
                if (challengeRewardTier > 0)
                {
                    if (x > 164 && !RewardBarDot1.gameObject.activeSelf)
                    {
                        RewardBarDot1.gameObject.SetActive(true);
                        AnimRewardBarDots(RewardBarDot1);
                    }
                    else if (x > 329 && !RewardBarDot2.gameObject.activeSelf)
                    {
                        RewardBarDot2.gameObject.SetActive(true);
                        AnimRewardBarDots(RewardBarDot2);
                    }
                    else if (x > 494 && !RewardBarDot3.gameObject.activeSelf)
                    {
                        RewardBarDot3.gameObject.SetActive(true);
                        AnimRewardBarDots(RewardBarDot3);
                    }
                }
            });
        }
    }

    IEnumerator EarlyRewardAnim(float delay)
    {
        // Chest tiers scale to 0.55 and the other tiers to 0.75. After the banner group moves in,
        // a paying tier is saved, ReadyToGo is set, the total refreshes, and the rematch pulse
        // starts.
        yield return new WaitForSeconds(delay);
        RewardWonBarImg.gameObject.SetActive(true);
        RewardConfeti.gameObject.SetActive(true);
        GameC.DrumOnGameOver(false);
        LeanTween.scale(RewardWonBarImg.rectTransform, (challengeRewardTier > 1 ? new Vector3(0.55f, 0.55f, 0.55f) : new Vector3(0.75f, 0.75f, 0.75f)), 0.6f)
        .setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            LeanTween.moveY(RewardBannerGroupRect, 19, 0.7f).setDelay(1f).setEase(LeanTweenType.easeOutQuint)
            .setOnComplete(() =>
            {
                if (challengeRewardTier > 0)
                {
                    DataControl.Instance.SaveData();
                }
                ReadyToGo = true;
                TotalScoreText.text = DataControl.Instance.TotalScore.ToString();
                InvokeRepeating("PulseRematchBtn", 0.5f, 2.2f);
            });
        });
    }

    private void AnimRewardBarDots(RectTransform dot)
    {
        // The null check lets an unassigned dot be skipped without error.
        if (dot != null)
        {
            LeanTween.scale(dot, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutCirc);
        }
    }

    void PulseRematchBtn()
    {
        // One pulse grows the button to 1.2 and RescaleRemathcBtn shrinks it back, 0.3 seconds
        // each way, inside each 2.2-second repeat.
        LeanTween.scale(RematchBtn.rectTransform, new Vector3(1.2f, 1.2f, 1.2f), 0.3f).setEase(LeanTweenType.easeOutQuart).setOnComplete(RescaleRemathcBtn);
    }

    void RescaleRemathcBtn()
    {
        LeanTween.scale(RematchBtn.rectTransform, Vector3.one, 0.3f).setEase(LeanTweenType.easeInOutQuart);
    }

    public void GetScores(int tiles, int traps, int words, int best, int score, int refund, string BestTxt, bool paidToContinue)
    {
        // Solo scores, used by AnimateLostPop and TweenBanners. Clears ReadyToGo and blocks the
        // Android back button until TweenBanners ends. BestTxt must not be null, since its Length
        // is read; an empty string keeps the previous best word.
        ReadyToGo = false;
        AndroidBackBtn.Blocked = true;
        PassedScore = score;
        PaidToContinue = paidToContinue;
        // A paid continue without the credit badge halves the score for the coin conversion, using
        // integer division: 301 becomes 150 before PointsToBaikoins.
        BaikoinsWon = DataControl.Instance.PointsToBaikoins(paidToContinue && !GameC.CreditBadge ? score / 2 : score);
        RealScore = score;
        TotalScore = DataControl.Instance.TotalScore;
        TilesValue.text = tiles.ToString();
        TrapsValue.text = traps.ToString();
        TypedValue.text = words.ToString();
        BestValue.text = best.ToString();
        Badgesvalue.text = refund.ToString();
        TotalScoreText.text = TotalScore.ToString();
        GameScore.text = PassedScore.ToString();
        if (BestTxt.Length > 0)
        {
            BestWord.text = BestTxt;
        }
    }

    public void MpScores(int summons, int bet, int best, int refund, int score, string BestTxt)
    {
        // The player's versus scores. It has to run before MpOpScore, which displays the
        // TotalScore read here, and before AnimMpLost.
        ReadyToGo = false;
        AndroidBackBtn.Blocked = true;
        PassedScore = score;
        BaikoinsWon = DataControl.Instance.PointsToBaikoins(score);
        TotalScore = DataControl.Instance.TotalScore;
        TrapsValue.text = summons.ToString();
        TypedValue.text = bet.ToString();
        BestValue.text = best.ToString();
        Badgesvalue.text = refund.ToString();
    }

    public void MpOpScore(int WinnerScore, bool Iwon)
    {
        // The winner's score and its coin value. OpBaikoins sizes the opponent coin stream and is
        // added to a win's totals.
        OpScoreVal = WinnerScore;
        OpBaikoins = DataControl.Instance.PointsToBaikoins(WinnerScore);
        TilesValue.text = WinnerScore.ToString();
        TotalScoreText.text = TotalScore.ToString();
        OpScore.text = WinnerScore.ToString();
    }

    void CheckUnlockedBadges()
    {
        // Each check pairs badge id i with flag BadgesDataB[i - 1] and skips badges already set.
        if (!DataControl.Instance.BadgesDataB[0] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(1))
        {
            BadgeUnlocked(1);
        }
        if (!DataControl.Instance.BadgesDataB[1] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(2))
        {
            BadgeUnlocked(2);
        }
        if (!DataControl.Instance.BadgesDataB[2] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(3))
        {
            BadgeUnlocked(3);
        }
        if (!DataControl.Instance.BadgesDataB[3] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(4))
        {
            BadgeUnlocked(4);
        }
        if (!DataControl.Instance.BadgesDataB[4] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(5))
        {
            BadgeUnlocked(5);
        }
        if (!DataControl.Instance.BadgesDataB[5] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(6))
        {
            BadgeUnlocked(6);
        }
        if (!DataControl.Instance.BadgesDataB[6] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(7))
        {
            BadgeUnlocked(7);
        }
        if (!DataControl.Instance.BadgesDataB[7] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(8))
        {
            BadgeUnlocked(8);
        }
        if (!DataControl.Instance.BadgesDataB[8] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(9))
        {
            BadgeUnlocked(9);
        }
        if (!DataControl.Instance.BadgesDataB[9] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(10))
        {
            BadgeUnlocked(10);
        }
        if (!DataControl.Instance.BadgesDataB[10] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(11))
        {
            BadgeUnlocked(11);
        }
        if (!DataControl.Instance.BadgesDataB[11] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(12))
        {
            BadgeUnlocked(12);
        }
        if (!DataControl.Instance.BadgesDataB[13] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(14))
        {
            BadgeUnlocked(14);
        }
        if (!DataControl.Instance.BadgesDataB[14] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(15))
        {
            BadgeUnlocked(15);
        }
        if (!DataControl.Instance.BadgesDataB[15] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(16))
        {
            BadgeUnlocked(16);
        }
        if (!DataControl.Instance.BadgesDataB[16] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(17))
        {
            BadgeUnlocked(17);
        }
        if (!DataControl.Instance.BadgesDataB[17] && MultiplayerController.Instance.ShouldAchievementBeUnlocked(18))
        {
            BadgeUnlocked(18);
        }
        // Achievement 100 is reported only to MultiplayerController, with no badge flag or
        // display.
        if (MultiplayerController.Instance.ShouldAchievementBeUnlocked(100))
        {
            MultiplayerController.Instance.ReportAchievement(100);
        }
        // Any unlock triggers one save, sends up to three ids to BadgeUnlockScript, and plays the
        // delayed badge fanfare.
        if (AbadgeWasUnlocked)
        {
            DataControl.Instance.SaveData();
            BadgeUnlockScript.BadgesToShow(firstBadge, secondBadge, thirdBadge);
            StartCoroutine(ConfetiPop(true));
        }
    }

    void BadgeUnlocked(int i)
    {
        // Sets both arrays at index i - 1 and reports the achievement. The slots fill in order, so
        // a fourth unlock is still stored and reported but not shown.
        DataControl.Instance.BadgesDataB[i - 1] = true;
        DataControl.Instance.UnlockedTags[i - 1] = true;
        AbadgeWasUnlocked = true;
        if (firstBadge.Equals(0))
        {
            firstBadge = i;
        }
        else if (secondBadge.Equals(0))
        {
            secondBadge = i;
        }
        else if (thirdBadge.Equals(0))
        {
            thirdBadge = i;
        }
        MultiplayerController.Instance.ReportAchievement(i);
    }

    public void BadgeUnlockDismiss()
    {
        // Forwards a tap on the badge banner to BadgeUnlockScript.
        BadgeUnlockScript.BannerTouched();
    }

    IEnumerator AnimatePlus()
    {
        // The skull background is activated first, then drops into place after 0.3 seconds.
        SkullBg.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        LeanTween.moveLocalY(SkullBg, -11, 0.6f).setEase(LeanTweenType.easeOutQuint);
    }

    void CreditSum()
    {
        AudioManager.Instance.PlayEffect2(CreditAudio);
        CreditImgRef.gameObject.SetActive(true);
        LeanTween.scale(CreditImgRef.gameObject, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack);
        int AddedBaikoins = 0;
        // The credit bonus adds half of BaikoinsWon, rounded, so 10 becomes 15. The plus text then
        // shows BaikoinsWon plus, on a versus win, the opponent's coins and any active bet, in
        // green.
        BaikoinsWon = BaikoinsWon + Mathf.RoundToInt(BaikoinsWon * 0.5f);
        AddedBaikoins = AddedBaikoins + BaikoinsWon;
        if (gameConstructor.IsMultiplayer && Iwon)
        {
            AddedBaikoins = AddedBaikoins + OpBaikoins;
            if (BetC.BetOn)
            {
                AddedBaikoins = AddedBaikoins + BetC.AgreedBet;
            }
        }
        BaikoinsWonTxt.text = "+ " + AddedBaikoins;
        BaikoinsWonTxt.color = new Color32(43, 165, 113, 255);
    }



    void PutHeart(bool withCredit)
    {
        // Heart icon for a paid continue, with the credit variant when the badge is held. The plus
        // text turns red.
        CreditImgRef.sprite = withCredit ? CreditHeart : GetComponent<BadgeManager>().Heart;
        CreditImgRef.SetNativeSize();
        CreditImgRef.gameObject.SetActive(true);
        BaikoinsWonTxt.color = new Color32(229, 76, 88, 255);
        LeanTween.scale(CreditImgRef.gameObject, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutBack);
    }

    IEnumerator CallConfeti()
    {
        // A short delay before the highscore confetti.
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(ConfetiPop(false));
    }

    IEnumerator ConfetiPop(bool UnlockedBadges)
    {
        // Whichever path arrives first wins; any later call ends here.
        if (ConfetiPlayed)
        {
            yield break;
        }
        else
        {
            ConfetiPlayed = true;
        }
        // The badge path waits 2.8 seconds and plays only the sound. The highscore path plays the
        // sound and then the particles after 0.6 seconds.
        if (UnlockedBadges)
        {
            yield return new WaitForSeconds(2.8f);
        }
        AudioManager.Instance.PlaySingle(Highscore);
        if (UnlockedBadges)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.6f);
        // Stopping before Play restarts a burst that is still running.
        if (Confeti.GetComponent<ParticleSystem>().isPlaying)
        {
            Confeti.GetComponent<ParticleSystem>().Stop();
        }
        Confeti.GetComponent<ParticleSystem>().Play();
    }

    //Coin flow

    void AnimScoreToCoins()
    {
        // Picks the pull target and counter start. A versus win pulls both streams to the total
        // icon from 0. A loss pulls to the opponent's face, with the counter starting at
        // OpScoreVal. Solo play pulls to the total icon from 0.
        if (gameConstructor.IsMultiplayer)
        {
            if (Iwon)
            {
                PullPoint = TotalScoreText.transform.GetChild(0).position;
                BaikoinsArrived = 0; OpBaikoinsArrived = 0;
                CoinPullCode = 3;
            }
            else
            {
                PullPoint = OpFace.transform.position;
                BaikoinsArrived = OpScoreVal;
                CoinPullCode = 2;
            }
        }
        else
        {
            PullPoint = TotalScoreText.transform.GetChild(0).position;
            BaikoinsArrived = 0;
            CoinPullCode = 1;
        }
        // The target depth is set to -6 whatever the source object is.
        PullPoint.z = -6;
        CoinSpeed = DefCoinSpeed;
        CoinsReached = new List<bool>();
        // The snapshot array is sized to the live count, and count keeps what GetParticles copied.
        // With no particles, for example when no coins were won, the lists are empty and Update
        // ends the pull on its first frame.
        Parts = new ParticleSystem.Particle[ScoreToCoin.particleCount];
        count = ScoreToCoin.GetParticles(Parts);
        for (int i = 0; i < count; i++)
        {
            CoinsReached.Add(false);
        }
        // Only the winning flow tracks the opponent stream.
        if (CoinPullCode.Equals(3))
        {
            OpCoinsReached = new List<bool>();
            OpParts = new ParticleSystem.Particle[OpScoreToCoin.particleCount];
            OpCount = OpScoreToCoin.GetParticles(OpParts);
            for (int i = 0; i < OpCount; i++)
            {
                OpCoinsReached.Add(false);
            }
        }
        UpdateCoinPos = true;
    }

    IEnumerator CheckBetCoins()
    {
        // Called after every non-solo pull ends. BetSum lets the bet pass happen once, so the call
        // that follows the bet pull itself does nothing.
        yield return new WaitForSeconds(0.4f);
        if (BetC.BetOn && BetC.AgreedBet > 0 && !BetSum)
        {
            BetSum = true;
            // The winner's bet coins start at OpBet, and the counter continues from BaikoinsWon +
            // OpBaikoins. PullPoint is still the total icon from the previous pull, and
            // MergeBaikoins follows.
            if (Iwon)
            {
                ScoreToCoin.transform.position = OpBet.transform.position;
                // Bet coins use BetMat, and the renderer keeps that material afterwards.
                ScoreToCoin.GetComponent<ParticleSystemRenderer>().material = BetMat;
                if (BetC.AgreedBet * 5 > 150)
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve(155);
                }
                else
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve((BetC.AgreedBet * 5) + 5);
                }
                ScoreToCoin.gameObject.SetActive(true);
                ScoreToCoin.Play();
                AudioManager.Instance.PlayEffect2(CoinOut);
                yield return new WaitForSeconds(0.7f);
                BaikoinsArrived = BaikoinsWon + OpBaikoins;
                CoinPullCode = 5;
                CoinSpeed = DefCoinSpeed;
                CoinsReached = new List<bool>();
                Parts = new ParticleSystem.Particle[ScoreToCoin.particleCount];
                count = ScoreToCoin.GetParticles(Parts);
                for (int i = 0; i < count; i++)
                {
                    CoinsReached.Add(false);
                }
                UpdateCoinPos = true;
                StartCoroutine(MergeBaikoins(false));
            }
            else
            {
                // The loser's bet coins leave from the player's total icon. PullPoint is still the
                // opponent's face from the loss pull.
                ScoreToCoin.transform.position = TotalScoreText.transform.GetChild(0).position;
                ScoreToCoin.GetComponent<ParticleSystemRenderer>().material = BetMat;
                if (BetC.AgreedBet * 5 > 150)
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve(155);
                }
                else
                {
                    Em.rateOverTime = new ParticleSystem.MinMaxCurve((BetC.AgreedBet * 5) + 5);
                }
                ScoreToCoin.gameObject.SetActive(true);
                ScoreToCoin.Play();
                AudioManager.Instance.PlayEffect2(CoinOut);
                TotalScoreText.text = DataControl.Instance.TotalScore.ToString();
                yield return new WaitForSeconds(0.7f);
                BaikoinsArrived = OpScoreVal;
                CoinPullCode = 4;
                CoinSpeed = DefCoinSpeed;
                CoinsReached = new List<bool>();
                Parts = new ParticleSystem.Particle[ScoreToCoin.particleCount];
                count = ScoreToCoin.GetParticles(Parts);
                for (int i = 0; i < count; i++)
                {
                    CoinsReached.Add(false);
                }
                UpdateCoinPos = true;
            }
        }
    }

    void Update()
    {
        if (UpdateCoinPos)
        {
            // Speed grows 10% per frame. From 1.6 it is about 4.2 after 10 frames and 10.8 after
            // 20, so the pace depends on frame rate.
            CoinSpeed *= 1.1f;
            for (int i = 0; i < count; i++)
            {
                Parts[i].position = Vector3.MoveTowards(Parts[i].position, PullPoint, CoinSpeed * Time.deltaTime);
                if (CoinsReached[i].Equals(false))
                {
                    // Arrival is tested on height only, with Mathf.Approximately, which is met
                    // once MoveTowards places the particle on the target.
                    if (Mathf.Approximately(Parts[i].position.y, PullPoint.y))
                    {
                        BaikoinsArrived++;
                        // Codes 3, 5 and 1 update the counter text; codes 2 and 4 count without
                        // showing it.
                        if (CoinPullCode.Equals(3))
                        {
                            BaikoinsWonTxt.text = "+ " + (BaikoinsArrived + OpBaikoinsArrived);
                        }
                        else if (CoinPullCode.Equals(5))
                        {
                            BaikoinsWonTxt.text = "+ " + BaikoinsArrived;
                        }
                        else if (CoinPullCode.Equals(1))
                        {
                            BaikoinsWonTxt.text = "+ " + BaikoinsArrived;
                        }
                        CoinsReached[i] = true;
                        if (!CoinAudio)
                        {
                            AudioManager.Instance.PlayEffect2(CoinPlus);
                            CoinAudio = true;
                        }
                    }
                }
            }
            // Moved positions are written back, since the particle system otherwise keeps its own.
            ScoreToCoin.SetParticles(Parts, count);
            if (CoinPullCode.Equals(3))
            {
                for (int i = 0; i < OpCount; i++)
                {
                    OpParts[i].position = Vector3.MoveTowards(OpParts[i].position, PullPoint, CoinSpeed * Time.deltaTime);
                    if (OpCoinsReached[i].Equals(false))
                    {
                        if (Mathf.Approximately(OpParts[i].position.y, PullPoint.y))
                        {
                            OpBaikoinsArrived++;
                            BaikoinsWonTxt.text = "+ " + (BaikoinsArrived + OpBaikoinsArrived);
                            OpCoinsReached[i] = true;
                            if (!CoinAudio)
                            {
                                AudioManager.Instance.PlayEffect2(CoinPlus);
                                CoinAudio = true;
                            }
                        }
                    }
                }
                OpScoreToCoin.SetParticles(OpParts, OpCount);
            }
            // The pull ends only when every tracked particle has arrived, including the opponent
            // stream for code 3.
            if (!CoinsReached.Contains(false))
            {
                if (CoinPullCode.Equals(3) && OpCoinsReached.Contains(false))
                {
                    return;
                }
                UpdateCoinPos = false;
                // The live count follows particles, not coins: at 105 per second, 20 coins emit
                // far more than 20 particles. The final text therefore replaces it with the coin
                // totals.
                if (CoinPullCode.Equals(3))
                {
                    BaikoinsWonTxt.text = "+ " + (BaikoinsWon + OpBaikoins).ToString();
                    OpScoreToCoin.gameObject.SetActive(false);
                }
                else if (CoinPullCode.Equals(5))
                {
                    BaikoinsWonTxt.text = "+ " + (BaikoinsWon + OpBaikoins + BetC.AgreedBet).ToString();
                }
                else if (CoinPullCode.Equals(1))
                {
                    BaikoinsWonTxt.text = "+ " + BaikoinsWon.ToString();
                }
                ScoreToCoin.gameObject.SetActive(false);
                // Every flow except solo then tries the bet pass.
                if (!CoinPullCode.Equals(1))
                {
                    StartCoroutine(CheckBetCoins());
                }
            }
        }
    }

    IEnumerator MergeBaikoins(bool IsReward)
    {
        // After one second, the non-reward run applies the credit bonus or a heart icon. Two
        // seconds later the plus text slides out, and the total is refreshed with a short pulse.
        yield return new WaitForSeconds(1);
        if (GameC.CreditBadge && !IsReward && !PaidToContinue)
        {
            CreditSum();
        }
        else if (!IsReward && PaidToContinue && !GameC.CreditBadge)
        {
            PutHeart(false);
        }
        else if (!IsReward && PaidToContinue && GameC.CreditBadge)
        {
            PutHeart(true);
        }
        yield return new WaitForSeconds(2);
        // A run acts only if it matches the latest source. Once AdReward sets GotReward, the
        // original run stops and only the reward run finishes the text and total.
        if ((IsReward && GotReward) || (!IsReward && !GotReward))
        {
            PlusTxtID = LeanTween.moveLocalX(BaikoinsWonTxt.gameObject, -500, 0.3f).setEase(LeanTweenType.easeInCubic).id;
        }
        yield return new WaitForSeconds(0.15f);
        if ((IsReward && GotReward) || (!IsReward && !GotReward))
        {
            TotalScoreText.text = DataControl.Instance.TotalScore.ToString();
            // setRepeat(2) with ping-pong grows the text once and shrinks it back.
            LeanTween.scale(TotalScoreText.GetComponent<RectTransform>(), new Vector3(1.1f, 1.1f, 1.1f), 0.1f).setRepeat(2).setLoopPingPong();
        }
    }

    public void AdReward(int Val)
    {
        // Restarts the coin show for an ad reward of Val coins. It cancels the pending plus-text
        // tween, hides any bonus icon, resets the text to "+ 0" below its place, and starts the
        // coin flow and a reward merge.
        RewardVal = Val;
        LostPopDrag.BackFromAd();
        GotReward = true;
        if (LeanTween.isTweening(PlusTxtID))
        {
            LeanTween.cancel(PlusTxtID);
        }
        if (CreditImgRef.gameObject.activeSelf)
        {
            CreditImgRef.gameObject.SetActive(false);
            BaikoinsWonTxt.color = new Color32(252, 175, 114, 255);
        }
        // The shown total drops back by Val, and MergeBaikoins later shows the full TotalScore.
        // For example, 500 with Val 50 shows 450 here, then 500.
        TotalScoreText.text = (DataControl.Instance.TotalScore - Val).ToString();
        BaikoinsWonTxt.GetComponent<RectTransform>().anchoredPosition = new Vector2(14, -120);
        BaikoinsWonTxt.text = "+ 0";
        BaikoinsWon = Val;
        PlusTxtID = LeanTween.moveLocalY(BaikoinsWonTxt.gameObject, 0, 0.3f).setEase(LeanTweenType.easeOutCubic).id;
        StartCoroutine(MergeBaikoins(true));
        StartCoroutine(AnimateAdRewardCo());
    }

    IEnumerator AnimateAdRewardCo()
    {
        // The rate is RewardVal * 5, capped at 150, with no +5 offset. A reward of 0 emits
        // nothing, so the pull ends at once.
        if (RewardVal * 5 > 150)
        {
            Em.rateOverTime = new ParticleSystem.MinMaxCurve(150);
        }
        else
        {
            Em.rateOverTime = new ParticleSystem.MinMaxCurve(RewardVal * 5);
        }
        ScoreToCoin.gameObject.SetActive(true);
        ScoreToCoin.Play();
        AudioManager.Instance.PlayEffect2(CoinOut);
        // Clearing the flag lets the arrival sound play again for these coins.
        CoinAudio = false;
        yield return new WaitForSeconds(0.9f);
        AnimScoreToCoins();
    }

    public void StartTime()
    {
        // -1 means the match time has not been measured yet.
        MatchTime = -1;
        TimeB = Time.time;
    }

    public void MatchTimePaused(bool paused)
    {
        // Only real state changes count. For example, pausing at 30 and resuming at 42 adds 12
        // seconds to pausedTime.
        if (lastPause == paused)
        {
            return;
        }

        Debug.Log("match time count " + (paused ? "paused" : "unpaused"));
        lastPause = paused;

        if (paused)
        {
            pauseStarted = Time.time;
        }
        else
        {
            // pauseStarted of 0 means no pause is open, so a resume without a matching pause adds
            // nothing.
            if (pauseStarted > 0)
            {
                pausedTime += Time.time - pauseStarted;
                pauseStarted = 0;
            }
        }
    }

    private void SetMatchTime()
    {
        // Only finished pauses are subtracted. Example: start 10.0, end 95.6 and 20.0 paused gives
        // 65.6, which rounds to 66 and is also stored in DataControl.lastPlaytime.
        MatchTime = (int)Math.Round(Time.time - TimeB - pausedTime);
        DataControl.Instance.lastPlaytime = MatchTime;
        Debug.Log("total time : " + (Time.time - TimeB) + ", paused time: " + pausedTime + ", final match time : " + MatchTime);
    }

    public int GetMatchTime()
    {
        return MatchTime;
    }

    public float CurMatchTime()
    {
        // Live value with the same formula; it is not stored.
        return Mathf.Round(Time.time - TimeB - pausedTime);
    }

    public void ShowShareBtns(bool show)
    {
        // Ignored while a share or board swap is running.
        if (moving)
        {
            return;
        }
        moving = true;
        AudioManager.Instance.PlaySingle(PopIn);
        // The rows slide in opposite directions. ShareIn or ShareOut then deactivates the row that
        // is off screen and clears moving.
        if (show)
        {
            ShareBtns.gameObject.SetActive(true);
            LeanTween.moveX(SocialBtns, -OutPos, 0.3f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveX(ShareBtns, 0, 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(ShareIn);
        }
        else
        {
            SocialBtns.gameObject.SetActive(true);
            LeanTween.moveX(SocialBtns, 0, 0.3f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveX(ShareBtns, OutPos, 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(ShareOut);
        }
    }

    public void ShowLeaderboards(bool show)
    {
        // Blocked while a slide runs or before the game-over sequence has released ReadyToGo.
        if (MovingLbPanel || !ReadyToGo)
        {
            return;
        }
        MovingLbPanel = true;
        ShowingLeaderboards = true;
        // Sampled once, before LeaderboardsIn can hide BetVal, so later calls still know a bet was
        // shown.
        if (!CheckedBetActive)
        {
            CheckedBetActive = true;
            BetActive = BetVal.gameObject.activeSelf;
        }
        AudioManager.Instance.PlaySingle(show ? PopIn : PopOut);
        if (show)
        {
            // The first opening defaults to the friends board and hides both canvases behind a
            // loading state. LeaderboardsIn requests the data after the slide.
            if (!shownOnce)
            {
                LeaderboardsGroup.BoardToDisplay = 2;
                LeaderboardsTitle.text = LangManager.instance.GetText("LeaderboardFriendsTitle");
                Boards.alpha = 0;
                FacebookLogin.alpha = 0;
                plat = 2;
                LeaderboardsGroup.SetLoading(true);
            }
            LeaderboardsGroup.gameObject.SetActive(true);
            if (gameConstructor.IsMultiplayer && BetActive)
            {
                LeanTween.moveY(BetVal, 1381f, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            }
            LeanTween.moveLocalY(LeaderboardsGroup.gameObject, -100, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveLocalY(CountMask, 2670, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveLocalY(TopUI, 2714, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveY(LostGroup, 1868, 0.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(LeaderboardsIn);
        }
        else
        {
            // On close, the objects hidden by LeaderboardsIn are activated before they slide back.
            CountMask.gameObject.SetActive(true);
            TopUI.gameObject.SetActive(true);
            LostGroup.gameObject.SetActive(true);
            if (BetActive)
            {
                BetVal.gameObject.SetActive(true);
            }
            if (gameConstructor.IsMultiplayer && BetActive)
            {
                LeanTween.moveY(BetVal, -61f, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            }
            LeanTween.moveLocalY(LeaderboardsGroup.gameObject, -1990, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveLocalY(CountMask, 752, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveLocalY(TopUI, 796, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveY(LostGroup, -50, 0.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(LeaderboardsOut);
        }
    }

    public void RequestLeaderboardData(int platform)
    {
        if (moving)
        {
            return;
        }
        // Platform 1 needs MultiplayerController authentication. Without it, sign-in starts, and
        // GoogleSignCallback asks again on success.
        if (platform.Equals(1) && !MultiplayerController.Instance.IsAuthenticated())
        {
            MultiplayerController.Instance.SocialSignIn(GoogleSignCallback);
            return;
        }
        AudioManager.Instance.AudioTouch();
        // Choosing the board already shown only plays the touch sound.
        if (plat.Equals(platform))
        {
            return;
        }
        // moving stays set until EndSwap runs, after the data arrives or the login prompt fades
        // in.
        moving = true;
        plat = platform;
        BoardSwapInAnim();
        LeaderboardsGroup.BoardToDisplay = platform;
    }

    void BoardSwapInAnim()
    {
        // The callback is registered before loading starts, so LeaderboardDataReady fades the
        // boards back in.
        LeaderboardsGroup.DataReadyCallback(LeaderboardDataReady);
        LeanTween.moveY(LeaderboardsTitle.rectTransform, -90, 0.15f).setEase(LeanTweenType.easeInQuad).setOnComplete(SwapOutAnim);
        LeanTween.alphaCanvas(Boards, 0, 0.15f);
    }

    void SwapOutAnim()
    {
        // Runs when the title has dropped out, and moves the selector and loads the chosen board.
        switch (plat)
        {
            case 1:
                if (FacebookLogin.alpha > 0.1f)
                {
                    FacebookLogin.alpha = 0;
                }
                LeaderboardSelect.anchoredPosition = new Vector2(130, -615.15f);
                LeaderboardsTitle.text = LangManager.instance.GetText("LeaderboardGlobalTitle");
                LeaderboardsGroup.SetLoading(true);
                if (Boards.alpha > 0.1f)
                {
                    Boards.alpha = 0;
                }
                MultiplayerController.Instance.GetGlobalLeaderboard(LeaderboardsGroup);
                break;
            case 2:
                LeaderboardSelect.anchoredPosition = new Vector2(-130, -615.15f);
                LeaderboardsTitle.text = LangManager.instance.GetText("LeaderboardFriendsTitle");
                GetSocialData();
                break;
        }
    }

    void LeaderboardDataReady()
    {
        // Brings the title back and fades the boards in, then clears moving.
        LeanTween.moveY(LeaderboardsTitle.rectTransform, 0, 0.15f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alphaCanvas(Boards, 1, 0.15f).setOnComplete(EndSwap);
    }

    void EndSwap()
    {
        moving = false;
    }

    public void GoogleSignCallback(bool b)
    {
        if (b)
        {
            RequestLeaderboardData(1);
        }
    }

    void GetSocialData()
    {
        // With write permission, friend scores load into the group. Without it, the login prompt
        // fades in and ends the swap directly, since no data callback will come.
        if (FacebookManager.instance.HasWritePerms())
        {
            if (FacebookLogin.alpha > 0.1f)
            {
                FacebookLogin.alpha = 0;
            }
            LeaderboardsGroup.SetLoading(true);
            FacebookManager.instance.GetSocialSocres(LeaderboardsGroup);
        }
        else
        {
            LeaderboardsGroup.SetFaceLoginScore();
            LeanTween.moveY(LeaderboardsTitle.rectTransform, 0, 0.15f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.alphaCanvas(FacebookLogin, 1, 0.15f).setOnComplete(EndSwap);
        }
    }

    public void FaceBtnDown()
    {
        // A request needs a press followed by a release without leaving the button; FaceBtnExit
        // cancels the press.
        AskFacePerms = true;
    }

    public void FaceBtnUp()
    {
        if (AskFacePerms && CanAskWritePerms)
        {
            // CanAskWritePerms blocks further requests until WritePermsCallback answers.
            CanAskWritePerms = false;
            FacebookManager.instance.AskForWritePerms(WritePermsCallback);
        }
        AskFacePerms = false;
    }

    public void FaceBtnExit()
    {
        AskFacePerms = false;
    }

    public void WritePermsCallback(bool b)
    {
        // On success, friend scores load and the login prompt hides. Either answer allows a new
        // request.
        if (b)
        {
            GetSocialData();
            FacebookLogin.alpha = 0;
        }
        CanAskWritePerms = true;
    }

    //facebook share btn

    public void ShowShareDialog(int platform)
    {

        // Blocked during a slide or before the sequence is ready. Only platform 1 opens a dialog.
        if (moving || !ReadyToGo)
        {
            return;
        }
        switch (platform)
        {
            case 1:
                FacebookManager.instance.OpenShareDialog();
                break;
        }
    }

    void ShareIn()
    {
        // The social row and the extra share button are off screen by now, so they are deactivated
        // and the slide lock is released.
        SocialBtns.gameObject.SetActive(false);
        EveryplayShareBtn.gameObject.SetActive(false);
        moving = false;
    }

    void ShareOut()
    {
        // Deactivates the share row once it is off screen and releases the slide lock.
        ShareBtns.gameObject.SetActive(false);
        moving = false;
    }

    //Leaderboards panel move

    void LeaderboardsIn()
    {
        // The first arrival registers the data callback and loads friend scores; later openings
        // reuse what is shown.
        if (!shownOnce)
        {
            LeaderboardsGroup.DataReadyCallback(LeaderboardDataReady);
            GetSocialData();
            shownOnce = true;
        }
        MovingLbPanel = false;
        // Elements covered by the leaderboard are deactivated until ShowLeaderboards(false)
        // restores them.
        CountMask.gameObject.SetActive(false);
        TopUI.gameObject.SetActive(false);
        LostGroup.gameObject.SetActive(false);
        if (BetActive)
        {
            BetVal.gameObject.SetActive(false);
        }
    }

    void LeaderboardsOut()
    {
        // Releases the slide lock and clears ShowingLeaderboards, which stays true through the
        // closing slide.
        MovingLbPanel = false;
        LeaderboardsGroup.gameObject.SetActive(false);
        ShowingLeaderboards = false;
    }

    public void MpGameoverOpLeft()
    {
        // Relabels the rematch button when the opponent leaves, with the player's missing lives
        // taking priority.
        if (!DataControl.Instance.UserHasLives())
        {
            RematchBtn.text = LangManager.instance.GetText("GameOverVsNoLivesBtn");
        }
        else
        {
            RematchBtn.text = LangManager.instance.GetText("GameOverVsP2LeftBtn");
        }
    }

    void DestroyPeekBtn()
    {
        // Deactivates the faded peek button and, if shown, the bet display.
        PeekOp.gameObject.SetActive(false);
        if (BetVal.gameObject.activeSelf)
        {
            BetVal.gameObject.SetActive(false);
        }
    }

    public void AddCurOpponentAsFriend()
    {
        // Does nothing when the opponent is already a friend; otherwise shows the pending text
        // until the callback.
        if (FirebaseManager.Instance.currentOpponentIsInFriendlist)
        {
            return;
        }
        AddOpAsFriendBtnTxt.text = LangManager.instance.GetText("AddingFriendOnHandshakeDesc");
        FirebaseManager.Instance.AddFriendAtMidGame(OnFriendAddedAtGameover);
    }

    private void OnFriendAddedAtGameover(bool success)
    {
        // Success tints the button green and swaps in the tilted check icon. Failure tints it red
        // and keeps the icon.
        if (success)
        {
            AddOpAsFriendBtnTxt.text = LangManager.instance.GetText("AddFriendSuccessOnHandshakeDesc");
            AddOpAsFriendBtn.color = friendAddSuccess;
            AddOpAsFriendIco.sprite = CheckOn;
            AddOpAsFriendIco.SetNativeSize();
            AddOpAsFriendIco.rectTransform.localRotation = Quaternion.Euler(0, 0, 45);
            AddOpAsFriendIco.rectTransform.anchoredPosition = new Vector2(-156, 6);
        }
        else
        {
            AddOpAsFriendBtnTxt.text = LangManager.instance.GetText("AddFriendFailedOnHandshakeDesc");
            AddOpAsFriendBtn.color = friendAddFail;
        }
    }
}
