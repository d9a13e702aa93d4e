/*
 * Runs the badge selection screen and the badge UI during a match. Equipped badge ids live in
 * BadgesList in slot order and are mirrored onto the six slot objects b1–b6. The eighteen cards
 * Slot1–Slot18, one per badge id, are unlocked, highlighted or told to drop a badge by calls sent
 * to all of them. AddBadge and RemoveBadge keep the list, the slot visuals, mutually exclusive
 * badges and boost icons in step. At match start ActivatePassives charges coins and
 * ActivateSelectables passes the cooldown multiplier. One rewarded-ad panel serves three flows
 * chosen by adType, and a separate gift peek offers a random free badge for an ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Reads gameConstructor, StackManager, LostHandler and animateSingleplayerIntro through
/// GetComponent on its own GameObject, so those components must sit on the same object as this one.
/// </summary>
public class BadgeManager : MonoBehaviour
{
    /// <summary>
    /// Count of equipped badges, raised in AddBadge and lowered in RemoveBadge alongside
    /// BadgesList, and used as the 1-based number of the last filled slot (count 3 means b3 holds
    /// the newest badge).
    /// </summary>
    public int NumOfBadges;
    /// <summary>
    /// Local copy of the coin balance, loaded from DataControl.TotalScore in Start; slot unlocks
    /// and a coin-paid boost lower it here at once, while the boost's persisted deduction only
    /// happens in ActivatePassives.
    /// </summary>
    public int PointsToSpend;
    public int BadgeLifted;
    /// <summary>
    /// Number of unlocked equip slots (0 to 6 in the switches below); copied from DataControl in
    /// Start and raised together with the stored value in SlotWasUnlocked.
    /// </summary>
    public int MaxBadges;
    public bool IsTankRequested;
    public bool ShowingAdPanel;
    public bool ShowingUnlockPanel;
    public bool BadgeSelectDone;
    public bool boostingAfterBadgesPanel;
    public string BadgePanelSubtitle;
    Color BarColor;
    public Sprite ShieldFlag;
    public Sprite Happy, Sad;
    public Sprite BgClear, SlotC, RedFlag;
    public Sprite BadgeLock;
    public Sprite PopupBgNoCoins;
    public Image ShieldBg, LifeBg;
    public Image Coin;
    public Image TopFlag;
    public Image Bslot1, Bslot2, Bslot3, Bslot4, Bslot5, Bslot6, Bslot7, Bslot8;
    public Image MoreInfoSlot;
    public RectTransform PillBg;
    public RectTransform PlayBtnTxt;
    public BadgesDescHandler UnlockDescPop;
    public Text BaikoinsText;
    public TMPro.TextMeshProUGUI FlagTitle;
    public GameObject BadgeDesc, BadgeTitle;
    public GameObject ExitBtn;
    public GameObject b1, b2, b3, b4, b5, b6, b7, b8;
    public GameObject BadgesBg;
    public GameObject BadgeBar;
    public GameObject MainCanvas;
    public GameObject ShieldTop;
    public GameObject LifeTop;
    public GameObject LuckyB;
    public GameObject MoreInfoBtn;
    /// <summary>
    /// One card per badge id: SlotN handles badge id N, as the id switches in UnlockBadgeSlots,
    /// UnlockedBadgeHighlight and GiftBadgeAdCallback assume.
    /// </summary>
    public BadgeSlotComponent Slot1, Slot2, Slot3, Slot4, Slot5, Slot6, Slot7, Slot8, Slot9, Slot10, Slot11, Slot12, Slot13, Slot14, Slot15, Slot16, Slot17, Slot18;
    public AudioClip LuckyA, UnluckyA, PopIn, PopOut;
    public GameObject GiftPeekIcon, GiftRibbonPrefab, GiftConfetiPrefab, BadgeSelectInputBlocker;
    public RectTransform GiftPeek, GiftBadgeBanner, GiftBadgeAdIco;
    GameObject GiftConfetiInstance;
    /// <summary>
    /// Gift badge state: CanHaveGiftBadge enables the whole gift flow for this screen, GiftPosSet
    /// marks that the peek was placed and its confetti loop started, and the two Active flags gate
    /// which presses the peek and banner accept.
    /// </summary>
    bool CanHaveGiftBadge, GiftPosSet, GiftPeekActive, GiftBannerActive;
    /// <summary>
    /// StopGiftConfeti ends GiftConfetiLoop for good, PauseGiftConfeti only skips the burst while
    /// the peek is hidden, and GiftBadgeAdFailed makes the next banner open restore the blue
    /// sprites.
    /// </summary>
    bool StopGiftConfeti, PauseGiftConfeti, GiftBadgeAdFailed;
    /// <summary>
    /// LeanTween ids kept so that a running peek or banner tween can be cancelled before a new one
    /// starts on the same object.
    /// </summary>
    int GiftPeekTween, GiftBannerTween;
    public AdBtnLinesAnim GiftBadgeAdLines;
    public TMPro.TextMeshProUGUI GiftBadgeAdBannerTxt;
    public Image GiftBadgeBannerBg, GiftBadgeBannerBtn, GiftBadgeBannerIcon;
    public Sprite GiftBlueAdBar, GiftBlueAdBtn, GiftRedAdBtn;
    Sprite GiftBadgeSprite;
    public GameObject OpBadgeBarPrefab;
    public Transform OpBadgeGroup;
    //opponent badges
    List<RectTransform> OpBadgeBarList;
    /// <summary>
    /// Taken from b1 in Start; used only to look up badge sprites for the opponent badge bars.
    /// </summary>
    fillBadges badgeSpritesRef;
    gameConstructor GameC;
    //for badge boost
    public GameObject BoostIco01, BoostIco02, BoostIco03, BoostIco04, BoostIco05, BoostIco06;
    /// <summary>
    /// Badge ids (1-based) the player may equip, built in Start from the unlock flags and the
    /// purchased badges; an id can appear twice, which the Contains checks and UnlockBadgeSlots
    /// tolerate.
    /// </summary>
    List<int> UnlockedBadgesList = new List<int>();
    /// <summary>
    /// Equipped badge ids in slot order: index 0 is shown on b1, index 5 on b6, so removing an
    /// entry shifts every later badge one slot left.
    /// </summary>
    public List<int> BadgesList = new List<int>();
    /// <summary>
    /// Coin cost of the cooldown boost, compared against PointsToSpend and deducted either in
    /// AdPanelBtn's path or in ActivatePassives.
    /// </summary>
    int BoostPrice = 50;
    /// <summary>
    /// Timer bars spawned by PutBadgeFlag; entries whose objects are already gone are pruned there,
    /// and ReturnFlags asks the live ones to end early.
    /// </summary>
    List<BadgeBarScript> Bars = new List<BadgeBarScript>(3);
    Sprite BlueFlag;
    /// <summary>
    /// Tween ids from NoSpaceWarning; TScale is checked so repeated warnings do not stack a second
    /// pulse on the flag title.
    /// </summary>
    int TScale, FlaglengthId;
    /// <summary>
    /// Scratch field for GetBadgeUseFactor; kept between calls, so a slot number outside 0–5
    /// returns the previous result.
    /// </summary>
    float UseFactor;
    bool PillTweening;
    bool WillUnlockSlot;
    /// <summary>
    /// Number of the currently raised slot (2–6), or 0 when none is raised; LiftBadgeSlot reads it
    /// both to skip repeats and to know which slot to lower.
    /// </summary>
    int SlotLifted;
    public bool CanLiftSlot;
    /// <summary>
    /// Tutorial step: 0 means not yet read from PlayerPrefs, 2 locks badges for the tutorial, 3 is
    /// set once the wildcard was equipped.
    /// </summary>
    int TutoState;
    /// <summary>
    /// Id of the play-button text pulse, cancelled in ActivatePassives so the pulse stops once the
    /// match starts.
    /// </summary>
    int PS;
    //rewarded ad panel
    System.Action BadgeForAd;
    int adType; // 1 badge ad, 2 baikoin boost ad, 3 last chance
    public RectTransform AdPanel, AdPanelBg, PlayBtn, AdBar, AdTopping, RestTxt, AdPanelBtnRect, AdPanelBtnRaycastBox;
    public AdBtnLinesAnim AdLines;
    public Image BadgeImg, AdPanelCoin, AdBarImg, AdBtnImg;
    public TMPro.TextMeshProUGUI AdPanelTitle, AdPanelDesc, AdBarDescTop, AdBarDescBottom, AdBottomBtn, AdPanelBaikoins, ContinuePrice;
    public Sprite Clock, RedAdBar, RedAdBtn, Heart, NoAdSadFace;
    public GameObject DismissBtn;
    /// <summary>
    /// First child of AdPanelCoin, hidden when the coin icon is swapped for the sad face after a
    /// failed ad and shown again by each panel setup.
    /// </summary>
    GameObject AdPanelCoinRedBar;
    Sprite AdBarCoinSprite, BlueAdBar, BlueAdBtn;
    /// <summary>
    /// gotBlueAd marks that the original blue bar and button sprites were cached, RedAd that they
    /// are currently swapped for the red no-ad look, and MovingAdPanel that a show or dismiss tween
    /// is running, which blocks every other panel action.
    /// </summary>
    bool gotBlueAd, RedAd, MovingAdPanel;
    public GameObject BoostBtnObj, BoostpriceDesc, BoostedUiRef;
    /// <summary>
    /// Passed to each slot in ActivateSelectables: 1 normally, 0.7 once a boost is applied.
    /// </summary>
    float CooldownMultiplier;
    bool Boosted;
    /// <summary>
    /// Set by BoostPanelAfterBadges and run once by DismissComplete after the boost panel has slid
    /// away, then cleared.
    /// </summary>
    System.Action afterBoostPanel;
    public Sprite CreditWithSlash, CreditSprite;
    /// <summary>
    /// Set on the first AdAnimBtnRealTime run so only that run waits the extra second before
    /// pulsing; it is not reset afterwards.
    /// </summary>
    bool loopDelay;
    int AdBtnAnimIdIn, AdBtnAnimIdOut;
    //more badge info
    public MoreBadgeInfoHandler BadgeInfo;
    /// <summary>
    /// Badge id last shown by ShowMoreInfoBtn, read when the more-info button is pressed.
    /// </summary>
    int BforInfoBtn;


    #region General Badge Management
    /// <summary>
    /// Builds the unlocked list, slot locks, texts and slot cards, then caches sprites the ad and
    /// gift panels swap out; a premium user gets the boost for free here, but ApplyBoost only acts
    /// in build index 6 before the game starts.
    /// </summary>
    private void Start()
    {
        // In challenge mode the six slot backgrounds are hidden and nothing else is set up, so
        // lists, slot cards and cached sprites stay empty for the rest of the scene.
        if (gameConstructor.onChallenge)
        {
            Bslot1.gameObject.SetActive(false);
            Bslot2.gameObject.SetActive(false);
            Bslot3.gameObject.SetActive(false);
            Bslot4.gameObject.SetActive(false);
            Bslot5.gameObject.SetActive(false);
            Bslot6.gameObject.SetActive(false);
            return;
        }
        // Unlock flags are 0-based while badge ids are 1-based: flag index 0 becomes id 1, so i is
        // raised before the test.
        int i = 0;
        foreach (bool badge in DataControl.Instance.BadgesDataB)
        {
            i++;
            if (badge)
                UnlockedBadgesList.Add(i);
        }
        // Purchased badges are stored as enum values and cast to their int id; they are added even
        // when the flag loop already added the same id.
        for (int j = 0; j < DataControl.Instance.OwnedBadges.Count; j++)
        {
            UnlockedBadgesList.Add((int)DataControl.Instance.OwnedBadges[j]);
        }
        // Pulses the play button text every 2.3 s after a 2.3 s delay; ActivatePassives cancels it
        // and AnimPlayBtn cancels itself if the text is gone.
        InvokeRepeating("AnimPlayBtn", 2.3f, 2.3f);
        // Must run after both lists are filled, since it marks cards unlocked from
        // UnlockedBadgesList.
        UnlockBadgeSlots();
        PointsToSpend = DataControl.Instance.TotalScore;
        BaikoinsText.text = PointsToSpend.ToString();
        MaxBadges = DataControl.Instance.MaxBadges;
        // Needs MaxBadges set on the line above, because it locks every slot above that count.
        CheckAvailableSlots();
        //pre-selected ones as an ad free badge
        if (DataControl.Instance.UnlockedTags != null)
        {
            // One set tag is enough to call UnlockedBadgeHighlight, which itself walks all tags
            // and marks each matching card.
            for (int i8 = 0; i8 < DataControl.Instance.UnlockedTags.Length; i8++)
            {
                if (DataControl.Instance.UnlockedTags[i8])
                {
                    UnlockedBadgeHighlight();
                    break;
                }
            }
        }
        // From here on the equip slots may be raised by LiftBadgeSlot.
        CanLiftSlot = true;
        if (TopFlag != null)
        {
            // Caches the blue flag so BadgePressed and SlotWasUnlocked can restore it after
            // NoSpaceWarning swaps in the red one.
            BlueFlag = TopFlag.sprite;
            //correct sprite for lang specific title
            if (DataControl.Instance.GetLang().Equals(Lang.RU))
            {
                // Russian titles get a wider flag and title box; NoSpaceWarning's pulse tweens the
                // flag width between 820 and 950 regardless of language.
                TopFlag.rectTransform.sizeDelta = new Vector2(920, 160);
                FlagTitle.rectTransform.sizeDelta = new Vector2(820, 50);
            }
        }
        GameC = GetComponent<gameConstructor>();
        // Flag index 12 is badge id 13 under the 1-based mapping above, so in multiplayer its card
        // is hidden unless that badge is unlocked.
        if (gameConstructor.IsMultiplayer && DataControl.Instance.BadgesDataB != null && !DataControl.Instance.BadgesDataB[12])
        {
            Slot13.gameObject.SetActive(false);
        }
        //init individual badge slots
        CooldownMultiplier = 1;
        // Gives the unlock popup its link back to this manager before any slot card can open it.
        UnlockDescPop.GetBadgeManagerRef(this);
        BadgeInfo.GenerateAssets();
        BadgePanelSubtitle = LangManager.instance.GetText("EquipBadgesSubtitle");
        // Cards are initialised only after their Unlocked flags were set by UnlockBadgeSlots
        // above.
        Slot1.InitSlot();
        Slot2.InitSlot();
        Slot3.InitSlot();
        Slot4.InitSlot();
        Slot5.InitSlot();
        Slot6.InitSlot();
        Slot7.InitSlot();
        Slot8.InitSlot();
        Slot9.InitSlot();
        Slot10.InitSlot();
        Slot11.InitSlot();
        Slot12.InitSlot();
        Slot13.InitSlot();
        Slot14.InitSlot();
        Slot15.InitSlot();
        Slot16.InitSlot();
        Slot17.InitSlot();
        Slot18.InitSlot();
        // b1's fillBadges doubles as the sprite source for opponent badges in OpUsedBadge.
        badgeSpritesRef = b1.GetComponent<fillBadges>();
        //ad panel release
        AdPanelCoinRedBar = AdPanelCoin.transform.GetChild(0).gameObject;
        AdBarCoinSprite = AdPanelCoin.sprite;
        // Original gift icon, put back in GiftBadgePeekPressed after a failed ad showed the sad
        // face.
        GiftBadgeSprite = GiftBadgeBannerIcon.sprite;
        //premium icon change
        if (AppodealManager.instance.UserIsPremium())
        {
            // Premium users see the premium button on the gift ad icon and the ad panel button
            // instead of the ad icon.
            GiftBadgeAdIco.GetComponent<Image>().sprite = AppodealManager.instance.PremiumButton;
            PlayBtn.GetComponent<Image>().sprite = AppodealManager.instance.PremiumButton;
            ApplyBoost(true); //Apply boost fro free
        }
    }
    /// <summary>
    /// Switches the selection screen to the light look: clear background, dark texts and dark price
    /// labels on every card; slot backgrounds that are inactive keep their sprite.
    /// </summary>
    public void ChangeTheme()
    {
        BadgesBg.GetComponent<Image>().sprite = BgClear;
        BadgeDesc.GetComponent<Text>().color = new Color(.1f, .1f, .1f);
        BadgeTitle.GetComponent<Text>().color = new Color(.1f, .1f, .1f);
        if (Bslot1.gameObject.activeSelf) { Bslot1.sprite = SlotC; }
        if (Bslot2.gameObject.activeSelf) { Bslot2.sprite = SlotC; }
        if (Bslot3.gameObject.activeSelf) { Bslot3.sprite = SlotC; }
        if (Bslot4.gameObject.activeSelf) { Bslot4.sprite = SlotC; }
        if (Bslot5.gameObject.activeSelf) { Bslot5.sprite = SlotC; }
        if (Bslot6.gameObject.activeSelf) { Bslot6.sprite = SlotC; }
        if (Bslot7.gameObject.activeSelf) { Bslot7.sprite = SlotC; }
        if (Bslot8.gameObject.activeSelf) { Bslot8.sprite = SlotC; }
        Color newC = new Color(.1f, .1f, .1f);
        Slot1.ChangePriceColor(newC);
        Slot2.ChangePriceColor(newC);
        Slot3.ChangePriceColor(newC);
        Slot4.ChangePriceColor(newC);
        Slot5.ChangePriceColor(newC);
        Slot6.ChangePriceColor(newC);
        Slot7.ChangePriceColor(newC);
        Slot8.ChangePriceColor(newC);
        Slot9.ChangePriceColor(newC);
        Slot10.ChangePriceColor(newC);
        Slot11.ChangePriceColor(newC);
        Slot12.ChangePriceColor(newC);
        Slot13.ChangePriceColor(newC);
        Slot14.ChangePriceColor(newC);
        Slot15.ChangePriceColor(newC);
        Slot16.ChangePriceColor(newC);
        Slot17.ChangePriceColor(newC);
        Slot18.ChangePriceColor(newC);
    }
    /// <summary>
    /// Enables the gift badge peek in single-player game mode 1 when enough games have passed since
    /// the last gift and a rewarded video is ready.
    /// </summary>
    public void CheckIfGiftableBadge()
    {
        if (!gameConstructor.IsMultiplayer && gameConstructor.GameMode.Equals(1))
        {
            // -1 is the default when the key was never written, which marks a first visit.
            int LastGameWithGift = PlayerPrefs.GetInt("lastGameWithGift", -1);
            if (LastGameWithGift.Equals(-1))
            {
                //this should only happen once on a player life time
                //saves the game count on his first game to avoid getting a free badge right away
                PlayerPrefs.SetInt("lastGameWithGift", DataControl.Instance.TsGames);
            }
            else if (LastGameWithGift + 2 <= DataControl.Instance.TsGames && AppodealManager.instance.IsVideoReady())
            {
                // Needs two games since the stored count: stored 10 and TsGames 12 passes (10 + 2
                // <= 12), TsGames 11 does not.
                CanHaveGiftBadge = true;
                ShowGiftPeek();
            }
        }
    }
    #endregion
    #region Passive Badge Management
    /// <summary>
    /// Runs at match start: sets gameConstructor flags for the passive badges (ids 14, 16, 13, 2,
    /// 8), charges coins for those not free or owned, marks their slot as used, stops the
    /// selection-screen animations and charges a coin-paid boost.
    /// </summary>
    public void ActivatePassives()
    {
        // Position in BadgesList, which is also the slot index ChargePassive and TurnOnPassive
        // switch on (0 for b1).
        int num = 0;
        foreach (int badge in BadgesList)
        {
            if (badge == 14)
            { //Shield
                // The shield passive also hands its slot image to StackManager, hence the true
                // flag in both branches.
                GameC.StackBadge = true;
                if (!DataControl.Instance.FreeOrOwnedBadge(badge))
                {
                    ChargePassive(num, true); //Stack badge requested
                }
                else
                {
                    TurnOnPassive(num,true);
                }
            }
            else if (badge == 16)
            { //Bonus
                GameC.BonusBadge = true;
                if (!DataControl.Instance.FreeOrOwnedBadge(badge))
                {
                    ChargePassive(num, false); //Stack badge NOT requested
                }
                else
                {
                    TurnOnPassive(num, false);
                }
            }
            else if (badge == 13) //Credit
            {
                GameC.CreditBadge = true;
                if (!DataControl.Instance.FreeOrOwnedBadge(badge))
                {
                    ChargePassive(num, false);
                }
                else
                {
                    TurnOnPassive(num, false);
                }
            }
            else if (badge == 2)
            { //Double
                GameC.HasDouble = true;
                if (!DataControl.Instance.FreeOrOwnedBadge(badge))
                {
                    ChargePassive(num, false);
                }
                else
                {
                    TurnOnPassive(num, false);
                }
            }
            else if(badge == 8)
            { //Quad
                GameC.HasQuad = true;
                if (!DataControl.Instance.FreeOrOwnedBadge(badge))
                {
                    ChargePassive(num, false);
                }
                else
                {
                    TurnOnPassive(num, false);
                }
            }
            // Advanced for every badge, passive or not, so num keeps matching the slot index.
            num++;
        }
        // The selection screen is done, so its looping play-button pulse and any pending scale
        // tween on it are stopped.
        CancelInvoke("AnimPlayBtn");
        if (LeanTween.isTweening(PS)) { LeanTween.cancel(PS); }
        // An open gift peek is closed because no badge can be gifted after the match begins.
        if (GiftPeek.gameObject.activeSelf)
        {
            DismissGiftBadgePeek();
        }
        //boost price deduction
        if (Boosted && !DataControl.Instance.FreeBadgeTypes.Contains(999))
        {
            // The ad-granted boost adds the 999 marker to FreeBadgeTypes in ApplyBoost, so only a
            // coin-paid boost is charged here; PointsToSpend was already lowered when the boost
            // was bought.
            DataControl.Instance.AddBaikoins(-BoostPrice);
        }
    }
    /// <summary>
    /// Charges the slot's BadgeValue from the persisted coins and marks the badge used; for the
    /// shield passive its slot image becomes the StackManager target. An index outside 0–5 charges
    /// 0.
    /// </summary>
    void ChargePassive(int Num, bool IsStack)
    {
        int BadgePrice = 0;
        switch (Num)
        {
            case 0:
                BadgePrice = b1.GetComponent<BadgeBehavior>().BadgeValue;
                b1.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (IsStack) { gameObject.GetComponent<StackManager>().StackObject = b1.GetComponent<Image>(); }
                break;
            case 1:
                BadgePrice = b2.GetComponent<BadgeBehavior>().BadgeValue;
                b2.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (IsStack) { gameObject.GetComponent<StackManager>().StackObject = b2.GetComponent<Image>(); }
                break;
            case 2:
                BadgePrice = b3.GetComponent<BadgeBehavior>().BadgeValue;
                b3.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (IsStack) { gameObject.GetComponent<StackManager>().StackObject = b3.GetComponent<Image>(); }
                break;
            case 3:
                BadgePrice = b4.GetComponent<BadgeBehavior>().BadgeValue;
                b4.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (IsStack) { gameObject.GetComponent<StackManager>().StackObject = b4.GetComponent<Image>(); }
                break;
            case 4:
                BadgePrice = b5.GetComponent<BadgeBehavior>().BadgeValue;
                b5.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (IsStack) { gameObject.GetComponent<StackManager>().StackObject = b5.GetComponent<Image>(); }
                break;
            case 5:
                BadgePrice = b6.GetComponent<BadgeBehavior>().BadgeValue;
                b6.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (IsStack) { gameObject.GetComponent<StackManager>().StackObject = b6.GetComponent<Image>(); }
                break;
        }
        DataControl.Instance.AddBaikoins(-BadgePrice);
    }
    /// <summary>
    /// Same slot marking as ChargePassive for free or owned badges, without any coin change.
    /// </summary>
    void TurnOnPassive(int num, bool stack)
    {
        switch (num)
        {
            case 0:
                b1.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (stack) { gameObject.GetComponent<StackManager>().StackObject = b1.GetComponent<Image>(); }
                break;
            case 1:
                b2.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (stack) { gameObject.GetComponent<StackManager>().StackObject = b2.GetComponent<Image>(); }
                break;
            case 2:
                b3.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (stack) { gameObject.GetComponent<StackManager>().StackObject = b3.GetComponent<Image>(); }
                break;
            case 3:
                b4.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (stack) { gameObject.GetComponent<StackManager>().StackObject = b4.GetComponent<Image>(); }
                break;
            case 4:
                b5.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (stack) { gameObject.GetComponent<StackManager>().StackObject = b5.GetComponent<Image>(); }
                break;
            case 5:
                b6.GetComponent<BadgeBehavior>().BadgeUsed = true;
                if (stack) { gameObject.GetComponent<StackManager>().StackObject = b6.GetComponent<Image>(); }
                break;
        }
    }
    /// <summary>
    /// Passes NoBdges to the lock check of b1–b6; the loop counts 0 to 7, but only values 1 to 6
    /// match a case, so each of the six slots is checked once.
    /// </summary>
    public void HideLockedSlots(bool NoBdges)
    {
        for (int i = 0; i < 8; i++)
        {
            switch (i)
            {
                case 1:
                    b1.GetComponent<badgeSelectionController>().CheckLock(NoBdges);
                    break;
                case 2:
                    b2.GetComponent<badgeSelectionController>().CheckLock(NoBdges);
                    break;
                case 3:
                    b3.GetComponent<badgeSelectionController>().CheckLock(NoBdges);
                    break;
                case 4:
                    b4.GetComponent<badgeSelectionController>().CheckLock(NoBdges);
                    break;
                case 5:
                    b5.GetComponent<badgeSelectionController>().CheckLock(NoBdges);
                    break;
                case 6:
                    b6.GetComponent<badgeSelectionController>().CheckLock(NoBdges);
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
    #region Badge Select System
    /// <summary>
    /// Refreshes the coin label from PointsToSpend; callers change the field first.
    /// </summary>
    public void UpdatePointsToSpend()
    {
        BaikoinsText.text = PointsToSpend.ToString();
    }
    /// <summary>
    /// Appends the badge, shows it in the next slot, then drops any badge that cannot be combined
    /// with it: 2 with 8, any two of 5, 11 and 17, 4 with 10, 3 with 9, 15 with 18.
    /// </summary>
    public void AddBadge(int BadgeType)
    {
        BadgesList.Add(BadgeType);
        NumOfBadges += 1;
        // Once the last free slot is filled, there is nowhere to put a gift badge, so the peek is
        // hidden.
        if (CanHaveGiftBadge && NumOfBadges >= MaxBadges)
        {
            DismissGiftBadgePeek();
        }
        // The new badge is drawn before the conflict check, so NumOfBadges (already raised) names
        // the slot it goes in.
        PutSelectedBadge(NumOfBadges, BadgeType);
        // Only one conflicting badge is removed; for 5 the list is checked for 11 first and then
        // 17, so with both present only 11 is dropped.
        int BadgeToRemove = -1;
        if (BadgeType == 2 && BadgesList.Contains(8))
        { BadgeToRemove = 8; }
        else if (BadgeType == 8 && BadgesList.Contains(2))
        { BadgeToRemove = 2; }
        else if (BadgeType == 5)
        {
            if (BadgesList.Contains(11))
            { BadgeToRemove = 11; }
            else if (BadgesList.Contains(17))
            { BadgeToRemove = 17; }
        }
        else if (BadgeType == 11)
        {
            if (BadgesList.Contains(5))
            { BadgeToRemove = 5; }
            else if (BadgesList.Contains(17))
            { BadgeToRemove = 17; }
        }
        else if (BadgeType == 17)
        {
            if (BadgesList.Contains(11))
            { BadgeToRemove = 11; }
            else if (BadgesList.Contains(5))
            { BadgeToRemove = 5; }
        }
        else if (BadgeType == 4 && BadgesList.Contains(10))
        {BadgeToRemove = 10;}
        else if (BadgeType == 10 && BadgesList.Contains(4))
        { BadgeToRemove = 4; }
        else if (BadgeType == 3 && BadgesList.Contains(9))
        { BadgeToRemove = 9; }
        else if (BadgeType == 9 && BadgesList.Contains(3))
        { BadgeToRemove = 3; }
        //wolf logic
        else if (BadgeType == 18 && BadgesList.Contains(15))
        { BadgeToRemove = 15; }
        else if (BadgeType == 15 && BadgesList.Contains(18))
        { BadgeToRemove = 18; }

        if (BadgeToRemove >= 0)
        {
            // Removal goes through the cards' CheckRemove broadcast rather than RemoveBadge
            // directly.
            RemoveFromBar(BadgeToRemove);
        }
    }
    /// <summary>
    /// Removes the first occurrence of the badge, clears its slot and every later unlocked slot,
    /// then redraws the remaining badges shifted left. Example: list [3, 5, 9] and removing 5 gives
    /// PreIndex 1, b2 and b3 are cleared, the list becomes [3, 9] and b2 is redrawn with 9.
    /// </summary>
    public void RemoveBadge(int BadgeType)
    {
        // A badge that is not equipped gives -1 and the method does nothing.
        int PreIndex = BadgesList.IndexOf(BadgeType);
        if (PreIndex >= 0)
        {
            // Each test clears slot k when it sits at or after the removed position and is
            // unlocked; locked slots keep their lock image.
            if (PreIndex < 1 && MaxBadges > 0)
            {
                b1.GetComponent<Image>().sprite = null;
                b1.GetComponent<Image>().color = Color.clear;
                b1.GetComponent<badgeSelectionController>().Timer.GetComponent<Image>().sprite = null;
                b1.GetComponent<BadgeBehavior>().Unselected();
                BoostIco01.SetActive(false);
            }
            if (PreIndex < 2 && MaxBadges > 1)
            {
                b2.GetComponent<Image>().sprite = null;
                b2.GetComponent<Image>().color = Color.clear;
                b2.GetComponent<badgeSelectionController>().Timer.GetComponent<Image>().sprite = null;
                b2.GetComponent<BadgeBehavior>().Unselected();
                BoostIco02.SetActive(false);
            }
            if (PreIndex < 3 && MaxBadges > 2)
            {
                b3.GetComponent<Image>().sprite = null;
                b3.GetComponent<Image>().color = Color.clear;
                b3.GetComponent<badgeSelectionController>().Timer.GetComponent<Image>().sprite = null;
                b3.GetComponent<BadgeBehavior>().Unselected();
                BoostIco03.SetActive(false);
            }
            if (PreIndex < 4 && MaxBadges > 3)
            {
                b4.GetComponent<Image>().sprite = null;
                b4.GetComponent<Image>().color = Color.clear;
                b4.GetComponent<badgeSelectionController>().Timer.GetComponent<Image>().sprite = null;
                b4.GetComponent<BadgeBehavior>().Unselected();
                BoostIco04.SetActive(false);
            }
            if (PreIndex < 5 && MaxBadges > 4)
            {
                b5.GetComponent<Image>().sprite = null;
                b5.GetComponent<Image>().color = Color.clear;
                b5.GetComponent<badgeSelectionController>().Timer.GetComponent<Image>().sprite = null;
                b5.GetComponent<BadgeBehavior>().Unselected();
                BoostIco05.SetActive(false);
            }
            if (PreIndex < 6 && MaxBadges > 5)
            {
                b6.GetComponent<Image>().sprite = null;
                b6.GetComponent<Image>().color = Color.clear;
                b6.GetComponent<badgeSelectionController>().Timer.GetComponent<Image>().sprite = null;
                b6.GetComponent<BadgeBehavior>().Unselected();
                BoostIco06.SetActive(false);
            }
            // Removal happens after the clearing but before the redraw loop, so the loop reads the
            // shifted list.
            BadgesList.Remove(BadgeType);
            // Checked before the count drops: a full bar that loses a badge has a free slot again,
            // so the gift peek comes back.
            if (CanHaveGiftBadge && NumOfBadges >= MaxBadges)
            {
                ShowGiftPeek();
            }
            NumOfBadges -= 1;
            // Clears gameConstructor references for badges whose in-game effect is tracked through
            // an object, so the match does not use a removed badge; 15 and 18 share the same saver
            // fields.
            switch (BadgeType)
            { //removes possible skills that are tracked with object availability
                case 2: //Double
                    GameC.DoubleB = null;
                    break;
                case 5: //Tank
                    GameC.TankB = null;
                    break;
                case 6: //Punch
                    GameC.PunchObj = null;
                    break;
                case 7: //Lucky
                    GameC.Lucky = null;
                    break;
                case 8: //Quad
                    GameC.QuadB = null;
                    break;
                case 11: //Hook
                    GameC.BasketB = null;
                    break;
                case 12: //Knuckle
                    GameC.KnuckleObj = null;
                    break;
                case 15: //S.O.
                    GameC.SaverBadge = null;
                    GameC.SaverOnGame = false;
                    break;
                case 17: //Pinball
                    GameC.PinballB = null;
                    break;
                //wolf logic
                case 18: //Wolf
                    GameC.SaverBadge = null;
                    GameC.SaverOnGame = false;
                    break;
            }
            // Redraws from the removed position onward; boost icons are switched both ways because
            // a shifted badge may differ in boostability from the one that sat there.
            for (int i = PreIndex; i < BadgesList.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        b1.GetComponent<fillBadges>().checkBadgeName(BadgesList[i],GetBadgePrice(BadgesList[i]));
                        if (CanBoost(BadgesList[i])) { BoostIco01.SetActive(true); } else { BoostIco01.SetActive(false); }
                        break;
                    case 1:
                        b2.GetComponent<fillBadges>().checkBadgeName(BadgesList[i], GetBadgePrice(BadgesList[i]));
                        if (CanBoost(BadgesList[i])) { BoostIco02.SetActive(true); } else { BoostIco02.SetActive(false); }
                        break;
                    case 2:
                        b3.GetComponent<fillBadges>().checkBadgeName(BadgesList[i], GetBadgePrice(BadgesList[i]));
                        if (CanBoost(BadgesList[i])) { BoostIco03.SetActive(true); } else { BoostIco03.SetActive(false); }
                        break;
                    case 3:
                        b4.GetComponent<fillBadges>().checkBadgeName(BadgesList[i], GetBadgePrice(BadgesList[i]));
                        if (CanBoost(BadgesList[i])) { BoostIco04.SetActive(true); } else { BoostIco04.SetActive(false); }
                        break;
                    case 4:
                        b5.GetComponent<fillBadges>().checkBadgeName(BadgesList[i], GetBadgePrice(BadgesList[i]));
                        if (CanBoost(BadgesList[i])) { BoostIco05.SetActive(true); } else { BoostIco05.SetActive(false); }
                        break;
                    case 5:
                        b6.GetComponent<fillBadges>().checkBadgeName(BadgesList[i], GetBadgePrice(BadgesList[i]));
                        if (CanBoost(BadgesList[i])) { BoostIco06.SetActive(true); } else { BoostIco06.SetActive(false); }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Draws a badge with its price into slot Count (1-based, 1 to 6) and shows the boost icon if
    /// the boost applies; other counts draw nothing.
    /// </summary>
    public void PutSelectedBadge(int Count, int BadgeType)
    {
        switch (Count)
        {
            case 1:
                b1.GetComponent<fillBadges>().checkBadgeName(BadgeType, GetBadgePrice(BadgeType));
                if (CanBoost(BadgeType)) { BoostIco01.SetActive(true); }
                break;
            case 2:
                b2.GetComponent<fillBadges>().checkBadgeName(BadgeType, GetBadgePrice(BadgeType));
                if (CanBoost(BadgeType)) { BoostIco02.SetActive(true); }
                break;
            case 3:
                b3.GetComponent<fillBadges>().checkBadgeName(BadgeType, GetBadgePrice(BadgeType));
                if (CanBoost(BadgeType)) { BoostIco03.SetActive(true); }
                break;
            case 4:
                b4.GetComponent<fillBadges>().checkBadgeName(BadgeType, GetBadgePrice(BadgeType));
                if (CanBoost(BadgeType)) { BoostIco04.SetActive(true); }
                break;
            case 5:
                b5.GetComponent<fillBadges>().checkBadgeName(BadgeType, GetBadgePrice(BadgeType));
                if (CanBoost(BadgeType)) { BoostIco05.SetActive(true); }
                break;
            case 6:
                b6.GetComponent<fillBadges>().checkBadgeName(BadgeType, GetBadgePrice(BadgeType));
                if (CanBoost(BadgeType)) { BoostIco06.SetActive(true); }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Marks the card of each unlocked id as unlocked; ids outside 1–18 are ignored and duplicates
    /// just set the flag again.
    /// </summary>
    void UnlockBadgeSlots()
    {
        foreach (int badge in UnlockedBadgesList)
        {
            switch (badge)
            {
                case 1: Slot1.Unlocked = true; break;
                case 2: Slot2.Unlocked = true; break;
                case 3: Slot3.Unlocked = true; break;
                case 4: Slot4.Unlocked = true; break;
                case 5: Slot5.Unlocked = true; break;
                case 6: Slot6.Unlocked = true; break;
                case 7: Slot7.Unlocked = true; break;
                case 8: Slot8.Unlocked = true; break;
                case 9: Slot9.Unlocked = true; break;
                case 10: Slot10.Unlocked = true; break;
                case 11: Slot11.Unlocked = true; break;
                case 12: Slot12.Unlocked = true; break;
                case 13: Slot13.Unlocked = true; break;
                case 14: Slot14.Unlocked = true; break;
                case 15: Slot15.Unlocked = true; break;
                case 16: Slot16.Unlocked = true; break;
                case 17: Slot17.Unlocked = true; break;
                case 18: Slot18.Unlocked = true; break;
                default: break;
            }
        }
    }
    #endregion
    #region Badge Effects
    /// <summary>
    /// Shows the top flag and a shrinking timer bar for the shield badge (9, 25 s) or life
    /// insurance badge (15, 15 s); any other type returns before anything is shown.
    /// </summary>
    public void PutBadgeFlag(int type)
    {
        float time = 0;
        switch (type)
        {
            case 9: //shield badge
                BarColor = new Color(.25f, .4f, .57f, 1);
                time = 25;
                break;
            case 15: //life insurance new badge
                BarColor = new Color32(249, 93, 72, 255); //same as tutorial life pills
                time = 15;
                break;
            default:
                return;
        }
        // The flag hide coroutines wait the same 25 s and 15 s as the bar durations, so flag and
        // bar end together.
        if (type == 9)
        {
            ShieldTop.SetActive(true);
            ShieldBg.gameObject.SetActive(true);
            LeanTween.moveLocalY(ShieldTop, -48, .3f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveLocalY(ShieldBg.gameObject, 0, .3f).setEase(LeanTweenType.easeOutCubic);
            StartCoroutine("ReturnShield");
        }
        else if (type == 15)
        {
            LifeBg.gameObject.SetActive(true);
            LifeTop.SetActive(true);
            LeanTween.moveLocalY(LifeBg.gameObject, 0, .3f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.moveLocalY(LifeTop, -48, .3f).setEase(LeanTweenType.easeOutCubic);
            StartCoroutine("ReturnLife");
        }
        // A new bar is created on every call, so overlapping effects each get their own bar.
        GameObject newBar = Instantiate(BadgeBar, Vector3.zero, Quaternion.identity);
        newBar.transform.SetParent(MainCanvas.transform, false);
        // New bar goes first in the canvas order, then older bars are moved before it, leaving the
        // newest bar behind the older ones; gameConstructor then moves its skill bar further back.
        newBar.transform.SetAsFirstSibling();
        //Sibling fixing
        if (Bars.Count > 0)
        {
            // Bars already destroyed are removed from the list here; RemoveAt shifts the next
            // entry into index i.
            for (int i = 0; i < Bars.Count; i++)
            {
                if ((Object)Bars[i] != null)
                {
                    Bars[i].transform.SetAsFirstSibling();
                }
                else
                {
                    Bars.RemoveAt(i);
                }
            }
        }
        GameC.SkillBarToBack();
        //animations
        newBar.GetComponent<Image>().color = BarColor;
        // Y is 606 on normal screens; tall screens get a value between 567 and 606 from
        // AspectNormalized.
        newBar.transform.localPosition = new Vector3(0, DataControl.Instance.IsTallRatio() ? DataControl.Instance.AspectNormalized(567, 606) : 606, 0);
        // Starts with zero width so it can grow in.
        newBar.transform.localScale = new Vector3(0, 1, 1);
        LeanTween.scaleX(newBar, 1, .3f).setEase(LeanTweenType.easeOutCubic);
        // Shrinks to zero over the effect time, starting 0.4 s after the 0.3 s grow, so the width
        // shows the time left.
        LeanTween.scaleX(newBar, 0, time).setDelay(.4f);
        Bars.Add(newBar.GetComponent<BadgeBarScript>());
    }
    #endregion
    #region Top Flags
    /// <summary>
    /// Shows the happy or sad face with its sound for a lucky roll; a face still on screen makes
    /// new calls return at once.
    /// </summary>
    public void GetLucky(bool Lucky)
    {
        if (LuckyB.activeSelf) { return; }
        LuckyB.SetActive(true);
        if (Lucky)
        {
            LuckyB.GetComponent<Image>().sprite = Happy;
            AudioManager.Instance.PlaySingle(LuckyA);
        }
        else
        {
            LuckyB.GetComponent<Image>().sprite = Sad;
            AudioManager.Instance.PlaySingle(UnluckyA);
        }
        LeanTween.moveLocalY(LuckyB, 0, .3f).setEase(LeanTweenType.easeOutCubic);
        // The face drops in over 0.3 s, then leaves downward after a 1 s delay; ReturnFace resets
        // it after 1.4 s, when both tweens are done.
        LeanTween.moveLocalY(LuckyB, -420, .3f).setEase(LeanTweenType.easeInCubic).setDelay(1);
        StartCoroutine("ReturnFace");
    }
    /// <summary>
    /// Puts the face back above the screen at y 420 and hides it, ready for the next GetLucky.
    /// </summary>
    IEnumerator ReturnFace()
    {
        yield return new WaitForSeconds(1.4f);
        LuckyB.transform.localPosition = new Vector3(0, 420, 0);
        LuckyB.SetActive(false);
    }
    /// <summary>
    /// Slides the life flag out after the full 15 s effect, then hides it once the 0.3 s tween is
    /// done.
    /// </summary>
    IEnumerator ReturnLife()
    {
        yield return new WaitForSeconds(15);
        LeanTween.moveLocalY(LifeBg.gameObject, 420, .3f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocalY(LifeTop, 490, .3f).setEase(LeanTweenType.easeOutCubic);
        yield return new WaitForSeconds(.5f);
        LifeBg.gameObject.SetActive(false);
        LifeTop.SetActive(false);
    }
    /// <summary>
    /// Same exit as ReturnLife without the wait, used by ReturnFlags to end the effect at once.
    /// </summary>
    IEnumerator ReturnLifeLight()
    {
        LeanTween.moveLocalY(LifeBg.gameObject, 420, .3f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocalY(LifeTop, 490, .3f).setEase(LeanTweenType.easeOutCubic);
        yield return new WaitForSeconds(.5f);
        LifeBg.gameObject.SetActive(false);
        LifeTop.SetActive(false);
    }
    /// <summary>
    /// Slides the shield flag out after the full 25 s effect and hides it once the tween is done.
    /// </summary>
    IEnumerator ReturnShield()
    {
        yield return new WaitForSeconds(25);
        LeanTween.moveLocalY(ShieldTop, 490, .3f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocalY(ShieldBg.gameObject, 420, .3f).setEase(LeanTweenType.easeOutCubic);
        yield return new WaitForSeconds(.5f);
        ShieldTop.SetActive(false);
        ShieldBg.gameObject.SetActive(false);
    }
    /// <summary>
    /// Same exit as ReturnShield without the wait.
    /// </summary>
    IEnumerator ReturnShieldLight()
    {
        LeanTween.moveLocalY(ShieldTop, 490, .3f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocalY(ShieldBg.gameObject, 420, .3f).setEase(LeanTweenType.easeOutCubic);
        yield return new WaitForSeconds(.5f);
        ShieldTop.SetActive(false);
        ShieldBg.gameObject.SetActive(false);
    }
    /// <summary>
    /// Ends all badge flags and timer bars early; a flag counts as shown when its y is below 450,
    /// since both flags rest at 490 when hidden.
    /// </summary>
    public void ReturnFlags()
    {
        if (ShieldTop.transform.localPosition.y < 450)
        {
            StartCoroutine("ReturnShieldLight");
        }
        if (LifeTop.transform.localPosition.y < 450)
        {
            StartCoroutine("ReturnLifeLight");
        }
        for (int i = 0; i < Bars.Count; i++)
        {
            if ((Object)Bars[i] != null)
            {
                Bars[i].EarlyDestroy();
            }
        }
    }
    #endregion
    #region End Game Badge Logic
    /// <summary>
    /// Returns the sum of BadgeUsedPrice over the six slots, as computed by each slot's
    /// BadgeBehavior.
    /// </summary>
    public int CheckUnusedBadges() //End game
    {
        int Amount = 0;
        Amount += b1.GetComponent<BadgeBehavior>().BadgeUsedPrice();
        Amount += b2.GetComponent<BadgeBehavior>().BadgeUsedPrice();
        Amount += b3.GetComponent<BadgeBehavior>().BadgeUsedPrice();
        Amount += b4.GetComponent<BadgeBehavior>().BadgeUsedPrice();
        Amount += b5.GetComponent<BadgeBehavior>().BadgeUsedPrice();
        Amount += b6.GetComponent<BadgeBehavior>().BadgeUsedPrice();
        return Amount;
    }
    #endregion
    #region Badge Unlock Logic
    /// <summary>
    /// Locks every slot above MaxBadges with the lock sprite; the first locked slot (the next one
    /// to buy) is white and the rest gray. Example: MaxBadges 2 gives i = 6, 5, 4, 3, and only slot
    /// 3 (i - 1 == 2) is white.
    /// </summary>
    void CheckAvailableSlots()
    {
        Image BarrierImg = null;
        // Counts down from 6, so cases 7 and 8 are not reached, and MaxBadges of 6 or more locks
        // nothing.
        for (int i = 6; i > MaxBadges; i--)
        {
            switch (i)
            {
                case 1:
                    BarrierImg = b1.GetComponent<Image>();
                    b1.GetComponent<badgeSelectionController>().Locked = true;
                    break;
                case 2:
                    BarrierImg = b2.GetComponent<Image>();
                    b2.GetComponent<badgeSelectionController>().Locked = true;
                    break;
                case 3:
                    BarrierImg = b3.GetComponent<Image>();
                    b3.GetComponent<badgeSelectionController>().Locked = true;
                    break;
                case 4:
                    BarrierImg = b4.GetComponent<Image>();
                    b4.GetComponent<badgeSelectionController>().Locked = true;
                    break;
                case 5:
                    BarrierImg = b5.GetComponent<Image>();
                    b5.GetComponent<badgeSelectionController>().Locked = true;
                    break;
                case 6:
                    BarrierImg = b6.GetComponent<Image>();
                    b6.GetComponent<badgeSelectionController>().Locked = true;
                    break;
                case 7:
                    Bslot7.sprite = BadgeLock;
                    Bslot7.SetNativeSize();
                    break;
                case 8:
                    Bslot8.sprite = BadgeLock;
                    Bslot8.SetNativeSize();
                    break;
                default:
                    break;
            }
            // Runs for every i the loop visits, and each of those is 3 to 6 or lower, so
            // BarrierImg was set by the switch.
            BarrierImg.sprite = BadgeLock;
            BarrierImg.SetNativeSize();
            BarrierImg.color = ((i - 1).Equals(MaxBadges) ? Color.white : Color.gray);
        }//End For
    }
    /// <summary>
    /// Tells every card which badge was pressed so the others drop their highlight, and restores
    /// the blue equip flag while a slot is still free.
    /// </summary>
    public void BadgePressed(int T)
    {
        Slot1.CheckDeHighlight(T);
        Slot2.CheckDeHighlight(T);
        Slot3.CheckDeHighlight(T);
        Slot4.CheckDeHighlight(T);
        Slot5.CheckDeHighlight(T);
        Slot6.CheckDeHighlight(T);
        Slot7.CheckDeHighlight(T);
        Slot8.CheckDeHighlight(T);
        Slot9.CheckDeHighlight(T);
        Slot10.CheckDeHighlight(T);
        Slot11.CheckDeHighlight(T);
        Slot12.CheckDeHighlight(T);
        Slot13.CheckDeHighlight(T);
        Slot14.CheckDeHighlight(T);
        Slot15.CheckDeHighlight(T);
        Slot16.CheckDeHighlight(T);
        Slot17.CheckDeHighlight(T);
        Slot18.CheckDeHighlight(T);
        // With 2 badges and MaxBadges 2, 1 < 2 restores the flag; the test uses the count before
        // the pressed badge is added.
        if ((NumOfBadges - 1) < DataControl.Instance.MaxBadges)
        {
            FlagTitle.text = LangManager.instance.GetText("EquipBadgesTitle");
            if (BlueFlag != null)
            {
                TopFlag.sprite = BlueFlag;
            }
        }
    }
    /// <summary>
    /// Turns the flag red with a no-slot text and pulses the title and flag width twice.
    /// </summary>
    public void NoSpaceWarning()
    {
        FlagTitle.text = LangManager.instance.GetText("EquipBadgesNoSlots");
        TopFlag.sprite = RedFlag;
        // The pulse is started only when the previous one has ended, so repeated presses do not
        // pile up tweens.
        if (!LeanTween.isTweening(TScale))
        {
            TScale = LeanTween.scale(FlagTitle.rectTransform, new Vector3(1.2f, 1.2f, 1.2f), .1f).setRepeat(2).setLoopPingPong().id;
            FlaglengthId = LeanTween.value(TopFlag.gameObject, 820, 950, .1f).setOnUpdate(val => { TopFlag.rectTransform.sizeDelta = new Vector2(val, 160); }).setRepeat(2).setLoopPingPong().id;
        }
        //easter egg; if player can unlock one and is berserk with the locked sots, point to the '+' button
        if (DataControl.Instance.MaxBadges < 2 && UnlockedBadgesList.Count > 1)
        {
            // When only one slot is unlocked and the player owns more than one badge, the intro
            // helper points at the slot purchase button.
            gameObject.GetComponent<animateSingleplayerIntro>().ShowSlotBlob();
        }
    }
    /// <summary>
    /// Asks every card to drop the given badge id; used when a conflicting badge is replaced in
    /// AddBadge.
    /// </summary>
    public void RemoveFromBar(int index)
    {
        Slot1.CheckRemove(index);
        Slot2.CheckRemove(index);
        Slot3.CheckRemove(index);
        Slot4.CheckRemove(index);
        Slot5.CheckRemove(index);
        Slot6.CheckRemove(index);
        Slot7.CheckRemove(index);
        Slot8.CheckRemove(index);
        Slot9.CheckRemove(index);
        Slot10.CheckRemove(index);
        Slot11.CheckRemove(index);
        Slot12.CheckRemove(index);
        Slot13.CheckRemove(index);
        Slot14.CheckRemove(index);
        Slot15.CheckRemove(index);
        Slot16.CheckRemove(index);
        Slot17.CheckRemove(index);
        Slot18.CheckRemove(index);
    }
    /// <summary>
    /// Starts each slot for the match with its 1-based number and the cooldown multiplier, so a
    /// boost must be applied before this call to take effect.
    /// </summary>
    public void ActivateSelectables()
    {
        b1.GetComponent<badgeSelectionController>().GameStarted(1, CooldownMultiplier);
        b2.GetComponent<badgeSelectionController>().GameStarted(2, CooldownMultiplier);
        b3.GetComponent<badgeSelectionController>().GameStarted(3, CooldownMultiplier);
        b4.GetComponent<badgeSelectionController>().GameStarted(4, CooldownMultiplier);
        b5.GetComponent<badgeSelectionController>().GameStarted(5, CooldownMultiplier);
        b6.GetComponent<badgeSelectionController>().GameStarted(6, CooldownMultiplier);
        // Only b1's image is made clickable here.
        b1.GetComponent<Image>().raycastTarget = true;
    }
    /// <summary>
    /// Returns how much of a slot was used; values above 0.1 are divided by the match time from
    /// LostHandler, so a use value of 30 with a match time of 120 gives 0.25, while 0.1 or less is
    /// returned as is.
    /// </summary>
    public float GetBadgeUseFactor(int slot)
    {
        switch (slot)
        {
            case 0:
                UseFactor = b1.GetComponent<badgeSelectionController>().useFactor();
                break;
            case 1:
                UseFactor = b2.GetComponent<badgeSelectionController>().useFactor();
                break;
            case 2:
                UseFactor = b3.GetComponent<badgeSelectionController>().useFactor();
                break;
            case 3:
                UseFactor = b4.GetComponent<badgeSelectionController>().useFactor();
                break;
            case 4:
                UseFactor = b5.GetComponent<badgeSelectionController>().useFactor();
                break;
            case 5:
                UseFactor = b6.GetComponent<badgeSelectionController>().useFactor();
                break;
            default:
                break;
        }
        if (UseFactor > .1f)
        {
            UseFactor = (UseFactor / GetComponent<LostHandler>().GetMatchTime());
        }
        return UseFactor;
    }
    /// <summary>
    /// Shows the pill banner briefly; the PillTweening flag drops calls made while one run is still
    /// going.
    /// </summary>
    public void PillUiAnim()
    {
        if (!PillTweening)
        {
            PillTweening = true;
            PillBg.gameObject.SetActive(true);
            LeanTween.moveY(PillBg, 0, .35f).setEase(LeanTweenType.easeOutCubic);
            StartCoroutine("PillBgLoop");
        }
    }
    /// <summary>
    /// Keeps the pill down for 0.6 s, slides it out, then resets it above the screen for the next
    /// run.
    /// </summary>
    IEnumerator PillBgLoop()
    {
        yield return new WaitForSeconds(.6f);
        LeanTween.moveY(PillBg, -350, .35f).setEase(LeanTweenType.easeInCubic);
        yield return new WaitForSeconds(.36f);
        PillBg.localPosition = new Vector3(0, 350, -27);
        PillBg.gameObject.SetActive(false);
        // Waits one frame before clearing the flag, so a call in the same frame as the reset
        // cannot start a run.
        yield return null;
        PillTweening = false;
    }
    /// <summary>
    /// Opens the unlock description for badge b; any b other than 0 first closes the ad panel, and
    /// -1 means the description is for buying a slot.
    /// </summary>
    public void CallBadgeUnlockDesc(int b)
    {
        if (b != 0)
        {
            DismissAdPanel();
        }
        UnlockDescPop.BadgePressed(b);
        if (b.Equals(-1))
        {
            WillUnlockSlot = true;
        }
        else
        {
            WillUnlockSlot = false;
        }
    }
    /// <summary>
    /// Charges the slot price, raises and saves the stored slot count, then opens the new slot and
    /// whitens the next lock. Example: going from 2 to 3 slots clears b3's lock and makes b4's lock
    /// white; at 6 there is no next lock.
    /// </summary>
    public void SlotWasUnlocked(int price)
    {
        // The persisted coins and PointsToSpend are both lowered, as is the stored and local slot
        // count, so both views stay equal.
        DataControl.Instance.AddBaikoins(-price);
        DataControl.Instance.MaxBadges += 1;
        DataControl.Instance.SaveData();
        MaxBadges += 1;
        PointsToSpend -= price;
        UpdatePointsToSpend();
        Image LBgImg = null;
        Image NextLock = null;
        // Switches on the already raised stored count, so case 3 means slot 3 was just opened.
        switch (DataControl.Instance.MaxBadges)
        {
            case 1:
                LBgImg = b1.GetComponent<Image>();
                NextLock = b2.GetComponent<Image>();
                b1.GetComponent<badgeSelectionController>().Locked = false;
                break;
            case 2:
                LBgImg = b2.GetComponent<Image>();
                NextLock = b3.GetComponent<Image>();
                b2.GetComponent<badgeSelectionController>().Locked = false;
                break;
            case 3:
                LBgImg = b3.GetComponent<Image>();
                NextLock = b4.GetComponent<Image>();
                b3.GetComponent<badgeSelectionController>().Locked = false;
                break;
            case 4:
                LBgImg = b4.GetComponent<Image>();
                NextLock = b5.GetComponent<Image>();
                b4.GetComponent<badgeSelectionController>().Locked = false;
                break;
            case 5:
                LBgImg = b5.GetComponent<Image>();
                NextLock = b6.GetComponent<Image>();
                b5.GetComponent<badgeSelectionController>().Locked = false;
                break;
            case 6:
                LBgImg = b6.GetComponent<Image>();
                b6.GetComponent<badgeSelectionController>().Locked = false;
                break;
            default:
                break;
        }
        LBgImg.sprite = null;
        LBgImg.color = Color.clear;
        // The lock sprite used native size, so the opened slot is reset to the 116 × 116 slot
        // size.
        LBgImg.rectTransform.sizeDelta = new Vector2(116, 116);
        if (NextLock != null)
        {
            NextLock.color = Color.white;
        }
        //equip flag adjustment
        if (TopFlag.sprite.Equals(RedFlag))
        {
            FlagTitle.text = LangManager.instance.GetText("EquipBadgesTitle");
            if (BlueFlag != null)
            {
                TopFlag.sprite = BlueFlag;
            }
        }
        AudioManager.Instance.PlayEffect2(LuckyA);
        // The gift peek sits over the first free slot, so its position is recomputed for the new
        // slot count.
        if (CanHaveGiftBadge)
        {
            UpdateGiftPeekPos();
        }
    }
    /// <summary>
    /// Shows the purchased badge on its card (only the credit card badge has a case), plays the
    /// success sound and closes the unlock popup.
    /// </summary>
    public void BadgeWasPurchased(StoreItemCode Badge)
    {
        switch (Badge)
        {
            case StoreItemCode.BADGE_CREDITCARD:
                Slot13.ShowPurchasedBadge();
                break;
            default:
                break;
        }
        AudioManager.Instance.PlayEffect2(LuckyA);
        UnlockDescPop.DismissFromPurchase();
    }
    /// <summary>
    /// Marks the cards whose unlock tag is set; tag index i8 belongs to card i8 + 1.
    /// </summary>
    void UnlockedBadgeHighlight()
    {
        for (int i8 = 0; i8 < DataControl.Instance.UnlockedTags.Length; i8++)
        {
            if (DataControl.Instance.UnlockedTags[i8])
            {
                switch (i8)
                {
                    case 0: Slot1.PutUnlockCandy(); break;
                    case 1: Slot2.PutUnlockCandy(); break;
                    case 2: Slot3.PutUnlockCandy(); break;
                    case 3: Slot4.PutUnlockCandy(); break;
                    case 4: Slot5.PutUnlockCandy(); break;
                    case 5: Slot6.PutUnlockCandy(); break;
                    case 6: Slot7.PutUnlockCandy(); break;
                    case 7: Slot8.PutUnlockCandy(); break;
                    case 8: Slot9.PutUnlockCandy(); break;
                    case 9: Slot10.PutUnlockCandy(); break;
                    case 10: Slot11.PutUnlockCandy(); break;
                    case 11: Slot12.PutUnlockCandy(); break;
                    case 12: Slot13.PutUnlockCandy(); break;
                    case 13: Slot14.PutUnlockCandy(); break;
                    case 14: Slot15.PutUnlockCandy(); break;
                    case 15: Slot16.PutUnlockCandy(); break;
                    case 16: Slot17.PutUnlockCandy(); break;
                    case 17: Slot18.PutUnlockCandy(); break;
                    default: break;
                }
            }
        }
    }
    /// <summary>
    /// Raises slot 2–6 by 40 units or, with 0, lowers the one that is up; it does nothing while
    /// lifting is disabled or when the same slot is asked again, and slot 1 has no lift case.
    /// </summary>
    public void LiftBadgeSlot(int slotNum)
    {
        if (!CanLiftSlot || SlotLifted.Equals(slotNum)) { return; }
        //return the other badge slots if any is currently up
        if (slotNum > 0)
        {
            // Pressing with 0 clears every card highlight before a slot is raised.
            BadgePressed(0);
        }
        switch (slotNum)
        {
            case 0: //return from slot
                switch (SlotLifted)
                {
                    case 2: LeanTween.moveLocalY(b2, 0, .1f).setEase(LeanTweenType.easeOutCubic); break;
                    case 3: LeanTween.moveLocalY(b3, 0, .1f).setEase(LeanTweenType.easeOutCubic); break;
                    case 4: LeanTween.moveLocalY(b4, 0, .1f).setEase(LeanTweenType.easeOutCubic); break;
                    case 5: LeanTween.moveLocalY(b5, 0, .1f).setEase(LeanTweenType.easeOutCubic); break;
                    case 6: LeanTween.moveLocalY(b6, 0, .1f).setEase(LeanTweenType.easeOutCubic); break;
                    default: break;
                }
                break;
            case 2: //lift from slot
                LeanTween.moveLocalY(b2, 40, .1f).setEase(LeanTweenType.easeOutCubic);
                break;
            case 3: //lift from slot
                LeanTween.moveLocalY(b3, 40, .1f).setEase(LeanTweenType.easeOutCubic);
                break;
            case 4: //lift from slot
                LeanTween.moveLocalY(b4, 40, .1f).setEase(LeanTweenType.easeOutCubic);
                break;
            case 5: //lift from slot
                LeanTween.moveLocalY(b5, 40, .1f).setEase(LeanTweenType.easeOutCubic);
                break;
            case 6: //lift from slot
                LeanTween.moveLocalY(b6, 40, .1f).setEase(LeanTweenType.easeOutCubic);
                break;
            default:
                break;
        }
        // Stored even for 1 or unknown numbers, so a later 0 call only lowers slots 2–6.
        SlotLifted = slotNum;
    }
    #endregion
    #region Badge Tutorial
    /// <summary>
    /// Reads the FirstRun step once (default 1) and reports true only while it equals 2.
    /// </summary>
    public bool BadgeTutorialLock()
    {
        if (TutoState.Equals(0))
        {
            TutoState = PlayerPrefs.GetInt("FirstRun", 1);
        }
        // After TutoWildEquiped sets 3 the result is false, and PlayerPrefs is not read again
        // because TutoState is no longer 0.
        return (TutoState.Equals(2) ? true : false);
    }
    public void TutoWildEquiped()
    {
        TutoState = 3;
    }
    /// <summary>
    /// Equips the tank badge (id 5) through its card for the tutorial.
    /// </summary>
    public void EquipTutorialTank()
    {
        Slot5.EquipTutoBadge();
    }
    /// <summary>
    /// Simulates a press and release on b1 to fire its badge, then removes the tutorial raycast
    /// blocker.
    /// </summary>
    public void ActivateTutoBadgeFromBlob()
    {
        b1.GetComponent<badgeSelectionController>().BadgeClickDown();
        b1.GetComponent<badgeSelectionController>().badgeClickUp();
        GameC.HideTutoRayBlocker();
    }
    /// <summary>
    /// One step of the repeating play-text pulse: grows to 1.2 over 0.26 s and RescalePlayBtn
    /// shrinks it back.
    /// </summary>
    void AnimPlayBtn()
    {
        // If the text object is gone, the repeat is stopped instead of tweening a missing object.
        if (!PlayBtnTxt) { CancelInvoke("AnimPlayBtn"); return; }
        PS = LeanTween.scale(PlayBtnTxt, new Vector3(1.2f, 1.2f, 1.2f), .26f).setEase(LeanTweenType.easeOutQuart).setOnComplete(RescalePlayBtn).id;
    }
    public void EquipTutoBadgeFromBlob()
    {
        Slot1.EquipTutoBadge();
    }
    /// <summary>
    /// Locking marks the wildcard card as in the tutorial and stops its image from receiving
    /// clicks; unlocking only restores clicks and leaves OnTuto set.
    /// </summary>
    public void LockWildcard(bool WillLock)
    {
        if (WillLock) { Slot1.OnTuto = true; }
        Slot1.BadgeSlot.GetComponent<Image>().raycastTarget = !WillLock;
    }
    public void DestroyBadgesDescPop()
    {
        Destroy(UnlockDescPop.gameObject);
    }
    /// <summary>
    /// Shrink half of the play-text pulse; its id replaces PS so ActivatePassives cancels whichever
    /// half is running.
    /// </summary>
    void RescalePlayBtn()
    {
        PS = LeanTween.scale(PlayBtnTxt, Vector3.one, .3f).setEase(LeanTweenType.easeInOutQuart).id;
    }
    #endregion
    #region Badge Prices
    /// <summary>
    /// Coin price per badge id; ids 6, 12 and 13 and unknown ids cost 0.
    /// </summary>
    public int GetBadgePrice(int type)
    {
        switch (type)
        {
            case 1: return 10; //Double Up
            case 2: return 20; //Double
            case 3: return 15; //Swallow
            case 4: return 15; //Steal
            case 5: return 15; //Tank
            case 6: return 0; //Punch
            case 7: return 30; //Lucky
            case 8: return 40; //Quad
            case 9: return 40; //Shield
            case 10: return 30; //Freeze
            case 11: return 30; //Hook
            case 12: return 0; //Knuckle
            case 13: return 0; //Credit Card
            case 14: return 40; //Sturdy Shield
            case 15: return 15; //Life Insurance
            case 16: return 20; //Bonus
            case 17: return 40; //Pinball
            case 18: return 30; //Wolf
            default: return 0;
        }
    }
    #endregion
    #region Rewarded Ad
    /// <summary>
    /// Sets up the shared panel for a badge ad (adType 1), lays out the badge image and ad bar, and
    /// opens it; the slot's callback runs only after a finished video.
    /// </summary>
    public void CallAdPanel(System.Action Slot, Sprite badge)
    {
        // Ignored while the panel is sliding, since the layout below would change under a running
        // tween.
        if (MovingAdPanel) { return; }
        adType = 1; //badge ad
        BadgeForAd = Slot;
        BadgeImg.sprite = badge;
        BadgeImg.SetNativeSize();
        AdPanelCoin.sprite = AdBarCoinSprite;
        AdPanelCoin.gameObject.SetActive(true);
        AdPanelCoinRedBar.SetActive(true);
        AdBar.gameObject.SetActive(true);
        if (BoostpriceDesc.activeSelf) { BoostpriceDesc.SetActive(false); }
        // Each flow sets its own size and positions because the same panel is reused for badge,
        // boost and last-chance ads.
        AdPanelBg.sizeDelta = new Vector2(995, 775);
        AdTopping.anchoredPosition = new Vector2(0, 316);
        AdPanelTitle.rectTransform.anchoredPosition = new Vector2(0, 318.5f);
        AdPanelCoin.rectTransform.anchoredPosition = new Vector2(0, 141.4f);
        AdPanelDesc.rectTransform.anchoredPosition = new Vector2(0, 6);
        AdBar.anchoredPosition = new Vector2(0f, -146f);
        BadgeImg.rectTransform.anchoredPosition = new Vector2(-380, -145);
        AdBottomBtn.rectTransform.anchoredPosition = new Vector2(0, -293f);
        AdPanelBtnRaycastBox.anchoredPosition = new Vector2(0, -293f);
        //texts
        AdPanelTitle.text = LangManager.instance.GetText("BadgeAdTitle");
        AdPanelDesc.text = LangManager.instance.GetText("BadgeAdDesc");
        // Premium users see the ads-removed texts instead of the ad wording.
        AdBarDescTop.text = LangManager.instance.GetText(AppodealManager.instance.UserIsPremium() ? "AdsRemovedTopTxt" : "BadgeAdUpTxt");
        AdBarDescBottom.text = LangManager.instance.GetText(AppodealManager.instance.UserIsPremium() ? "AdsRemovedBottomTxt" : "BadgeAdDownTxt");
        AdBottomBtn.text = LangManager.instance.GetText("BadgeAdBtn");
        AdPanelBaikoins.gameObject.SetActive(false);
        // No dismiss button in this flow; AdPanelBtn closes it.
        DismissBtn.SetActive(false);
        //open
        ShowPanel();
    }
    /// <summary>
    /// One step of the repeating ad-button pulse; AnimBtnBack shrinks it and plays the line effect.
    /// </summary>
    void AnimAdBtn()
    {
        LeanTween.scale(PlayBtn, new Vector3(1.1f, 1.1f, 1.1f), .15f).setEase(LeanTweenType.easeOutCubic).setOnComplete(AnimBtnBack);
    }
    void AnimBtnBack()
    {
        AdLines.AnimateLines();
        LeanTween.scale(PlayBtn, Vector3.one, .15f).setEase(LeanTweenType.easeOutCubic);
    }
    /// <summary>
    /// Shows the rewarded video for the current flow and logs the view with a code per flow (7 last
    /// chance, 4 badge, 5 boost); multiplayer and a moving panel block it.
    /// </summary>
    public void StartAd()
    {
        if (MovingAdPanel || gameConstructor.IsMultiplayer) { return; }
        // With no video ready the panel switches to the red no-ad look and no view is logged.
        if (!AppodealManager.instance.IsVideoReady())
        {
            RedAd = true;
            AdBarDescTop.text = LangManager.instance.GetText("NoAdAvailableDescUp");
            AdBarDescBottom.text = LangManager.instance.GetText("NoAdAvailableDescDown");
            AdBarImg.sprite = RedAdBar;
            AdBtnImg.sprite = RedAdBtn;
            return;
        }
        if(adType.Equals(3))
        {
            DataControl.Instance.LogAdView(7);
        }
        else
        {
            DataControl.Instance.LogAdView(adType.Equals(1) ? 4 : 5);
        }
        // The outcome arrives in AdFinished.
        AppodealManager.instance.TryShowVideo(AdFinished);
    }
    /// <summary>
    /// Applies the reward for the flow on a finished video and closes the panel; skipped or failed
    /// videos switch the panel to the red no-ad look and keep it open.
    /// </summary>
    private void AdFinished(VideoResult result)
    {
        switch (result)
        {
            case VideoResult.Finished:
                // adType 1 runs the badge slot's callback, 2 applies the boost as a free one.
                if (adType.Equals(1))
                {//badge ad
                    BadgeForAd();
                }
                else if (adType.Equals(2))
                {//baikoin boost
                    ApplyBoost(true);
                }
                else if(adType.Equals(3))
                {
                    // adType is cleared before DismissAdPanel, otherwise dismissal would treat the
                    // panel as declined and call ContinueGame(-1).
                    adType = -1; //result solved
                    GameC.ContinueAfterAd(true);
                }
                DismissAdPanel();
                break;
            case VideoResult.Skipped:
            case VideoResult.Failed:
                // The sad face replaces the coin and its red bar; ShowPanel, CallAdPanel and
                // LastChancePanel restore them on the next open.
                RedAd = true;
                AdBarDescTop.text = LangManager.instance.GetText("NoAdAvailableDescUp");
                AdBarDescBottom.text = LangManager.instance.GetText("NoAdAvailableDescDown");
                AdBarImg.sprite = RedAdBar;
                AdBtnImg.sprite = RedAdBtn;
                //sad face icon for last chance panel
                AdPanelCoin.sprite = NoAdSadFace;
                AdPanelCoinRedBar.SetActive(false);
                // The last-chance panel moves its dismiss button to make room for the sad face
                // layout.
                if (adType.Equals(3))
                {
                    DismissBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-412f, -258f);
                    DismissBtn.GetComponent<Image>().SetNativeSize();
                }
                break;
        }
    }
    /// <summary>
    /// Bottom button: for last chance it continues by coins, for the boost it pays with coins when
    /// affordable and closes after 1.2 s, otherwise it only closes the panel.
    /// </summary>
    public void AdPanelBtn()
    {
        if (MovingAdPanel) { return; }
        if(adType.Equals(3))
        {//Last chance panel; boost to do right away and dismiss
            GameC.ContinueGame(1);
            adType = -1; //result solved
            DismissAdPanel();
        }
        else if (adType.Equals(2) && PointsToSpend >= BoostPrice)
        {//boost; true if there's enough coins and no need for an ad
            // The coin path lowers PointsToSpend now; the persisted deduction happens in
            // ActivatePassives.
            ApplyBoost(false);
            LeanTween.scale(AdPanelBaikoins.rectTransform, new Vector3(1.07f, 1.07f, 1.07f), .15f).setEase(LeanTweenType.easeOutCubic);
            LeanTween.scale(AdPanelBaikoins.rectTransform, Vector3.one, .15f).setEase(LeanTweenType.easeOutCubic).setDelay(.15f);
            RestTxt.gameObject.SetActive(true);
            LeanTween.moveX(RestTxt, 10, .2f).setEase(LeanTweenType.easeOutCubic).setDelay(.1f);
            // The delay lets the coin label bump and the text slide finish before the panel
            // leaves.
            Invoke("DismissAdPanel", 1.2f);
        }
        else
        {
            DismissAdPanel();
        }
    }
    /// <summary>
    /// Slides the panel out and resets it in DismissComplete; while it moves, calls are ignored,
    /// and an open last-chance panel counts as declined.
    /// </summary>
    public void DismissAdPanel()
    {
        if (MovingAdPanel) { return; }
        if (AdPanel.gameObject.activeSelf)
        {
            // Still 3 here means no reward path cleared it, so the continue is refused and the
            // continue-panel flag is cleared 2.5 s later.
            if (adType.Equals(3))
            {
                GameC.ContinueGame(-1);
                Invoke("EnsureNoChancePanel", 2.5f);
            }
            AudioManager.Instance.PlaySingle(PopOut);
            // Blocks every other panel call until DismissComplete clears the flag.
            MovingAdPanel = true;
            LeanTween.alpha(AdPanel, 0, .3f).setRecursive(false);
            // When chained after the badges panel, the exit waits 0.2 s and runs 0.1 s longer.
            if (boostingAfterBadgesPanel)
            {//lateral dismiss needed for chainning badges panel
                LeanTween.moveY(AdPanelBg, -1900, .4f).setEase(LeanTweenType.easeInCubic).setOnComplete(DismissComplete).setDelay(.2f);
            }
            else
            {
                LeanTween.moveY(AdPanelBg, -1900, .3f).setEase(LeanTweenType.easeInCubic).setOnComplete(DismissComplete);
            }
        }
        // The button loop was started by name, so stopping it by name works.
        StopCoroutine("LoopAnimAdBtn");
    }
    /// <summary>
    /// Hides and resets the panel when the exit tween ends, then runs a pending after-boost
    /// callback once.
    /// </summary>
    void DismissComplete()
    {
        if (!gameConstructor.IsMultiplayer) { CancelInvoke("AnimAdBtn"); }
        //reset the panel
        AdPanel.gameObject.SetActive(false);
        ShowingAdPanel = false;
        MovingAdPanel = false;
        AdPanelBtnRect.localScale = Vector3.one;
        // The chain flag and callback are cleared before and after the call, so the callback
        // cannot run twice.
        if (boostingAfterBadgesPanel && afterBoostPanel != null)
        {
            boostingAfterBadgesPanel = false;
            afterBoostPanel();
            afterBoostPanel = null;
        }
    }
    void EnsureNoChancePanel()
    {
        gameConstructor.OnContinuePanel = false;
    }
    /// <summary>
    /// Opens the panel with the blue ad sprites and starts the button pulse; the slide target
    /// depends on whether it is chained after the badges panel.
    /// </summary>
    void ShowPanel()
    {
        if (MovingAdPanel) { return; }
        // Closes the unlock description 0.25 s later so both popups are not shown together.
        StartCoroutine(HideUnlockInfo(false));
        // The first open captures the blue sprites from the scene; later opens use the cache to
        // undo the red no-ad look.
        if (!gotBlueAd)
        {
            gotBlueAd = true;
            BlueAdBar = AdBarImg.sprite;
            BlueAdBtn = AdBtnImg.sprite;
        }
        if (RedAd)
        {
            RedAd = false;
            AdBarImg.sprite = BlueAdBar;
            AdBtnImg.sprite = BlueAdBtn;
        }
        ShowingAdPanel = true;
        MovingAdPanel = true;
        AdPanel.gameObject.SetActive(true);
        // Chained opening stops higher (-520) with a lighter backdrop than the normal -913.
        if (boostingAfterBadgesPanel)
        {
            LeanTween.alpha(AdPanel, .2f, .3f).setRecursive(false);
            LeanTween.moveY(AdPanelBg, -520, .4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(ShowComplete).setDelay(.2f);
        }
        else
        {
            LeanTween.alpha(AdPanel, .4f, .3f).setRecursive(false);
            LeanTween.moveY(AdPanelBg, -913, .3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(ShowComplete);
        }
        // Multiplayer gets no ad button pulse, matching StartAd refusing ads there.
        if (!gameConstructor.IsMultiplayer) { InvokeRepeating("AnimAdBtn", 1, 1); }
    }
    /// <summary>
    /// Starts the button pulse loop and unlocks the panel; if the selection ended during the slide,
    /// the panel is closed straight away.
    /// </summary>
    void ShowComplete()
    {
        StartCoroutine("LoopAnimAdBtn");
        MovingAdPanel = false;
        if (BadgeSelectDone) //after the last ad slot was unlocked
        {
            DismissAdPanel();
        }
    }
    /// <summary>
    /// Sets up the boost panel (adType 2); without a video or in multiplayer only the coin option
    /// is shown, otherwise both coin and ad options.
    /// </summary>
    public void BoostBtn()
    {
        // A second boost is not offered once one was applied.
        if (MovingAdPanel || Boosted) { return; }
        adType = 2; //boost ad
        BadgeImg.sprite = Clock;
        BadgeImg.SetNativeSize();
        BoostpriceDesc.SetActive(true);
        AdPanelBg.sizeDelta = new Vector2(995, 900);
        if (gameConstructor.IsMultiplayer || !AppodealManager.instance.IsVideoReady())
        {//no ad option at 2min multiplayer and no ad availability
            AdPanelCoin.gameObject.SetActive(false);
            AdBar.gameObject.SetActive(false);
            AdPanelDesc.rectTransform.anchoredPosition = new Vector2(0, -11);
            AdPanelDesc.text = LangManager.instance.GetText("BoostBadgesDescNoAd");
            BadgeImg.rectTransform.anchoredPosition = new Vector2(-139, 131);
            BoostpriceDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 134);
        }
        else
        {
            AdPanelCoin.sprite = AdBarCoinSprite;
            AdPanelCoin.gameObject.SetActive(true);
            AdPanelCoinRedBar.SetActive(true);
            AdBar.gameObject.SetActive(true);
            AdPanelCoin.rectTransform.anchoredPosition = new Vector2(-380, -88);
            AdPanelDesc.rectTransform.anchoredPosition = new Vector2(0, 66);
            AdPanelDesc.text = LangManager.instance.GetText("BoostBadgesDescAd");
            BadgeImg.rectTransform.anchoredPosition = new Vector2(-139, 208);
            BoostpriceDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 211);
            AdBar.anchoredPosition = new Vector2(0f, -88f);
            AdBarDescTop.text = LangManager.instance.GetText("BoostBadgesAdBarUp");
            AdBarDescBottom.text = LangManager.instance.GetText("BoostBadgesAdBarDown");
        }
        AdTopping.anchoredPosition = new Vector2(0, 375);
        AdPanelTitle.rectTransform.anchoredPosition = new Vector2(0, 376);
        AdBottomBtn.rectTransform.anchoredPosition = new Vector2(0, -354);
        AdPanelBtnRaycastBox.anchoredPosition = new Vector2(0, -354);

        AdPanelTitle.text = LangManager.instance.GetText("BoostBadgesTitle");
        // The button text tells the player whether the coins cover BoostPrice.
        AdBottomBtn.text = (PointsToSpend >= BoostPrice ? LangManager.instance.GetText("BoostBadgesBtn"): LangManager.instance.GetText("BoostBadgesBtnNoBaikoins"));
        AdPanelBaikoins.text = PointsToSpend.ToString();
        AdPanelBaikoins.gameObject.SetActive(true);
        DismissBtn.SetActive(true);
        AudioManager.Instance.PlaySingle(PopIn);
        //open
        ShowPanel();
    }
    /// <summary>
    /// Applies the cooldown boost: a coin purchase lowers PointsToSpend, an ad adds the 999 marker
    /// so ActivatePassives does not charge it; then it sets the 0.7 multiplier, removes the boost
    /// button and shows boost icons on boostable equipped badges.
    /// </summary>
    void ApplyBoost(bool FromAd)
    {
        // Only in build index 6 and before the game has started; elsewhere the call does nothing.
        if (GameC.GameHasStarted || SceneManager.GetActiveScene().buildIndex != 6) { return; }
        if (!FromAd)
        {
            PointsToSpend -= BoostPrice;
            UpdatePointsToSpend();
            AdPanelBaikoins.text = PointsToSpend.ToString();
        }
        else
        {
            DataControl.Instance.FreeBadgeTypes.Add(999);
        }
        // With 0.7 passed to each slot in ActivateSelectables, a 10 s cooldown would become 7 s if
        // the slot multiplies by it.
        CooldownMultiplier = .7f;
        Boosted = true;
        if (BoostBtnObj != null)
        {
            Destroy(BoostBtnObj);
        }
        // Icons are only turned on here; badges added later get theirs in PutSelectedBadge.
        if (BadgesList.Count > 0)
        {
            for (int i = 0; i < BadgesList.Count; i++)
            {
                if (CanBoost(BadgesList[i]))
                {
                    switch (i)
                    {
                        case 0:
                            BoostIco01.SetActive(true);
                            break;
                        case 1:
                            BoostIco02.SetActive(true);
                            break;
                        case 2:
                            BoostIco03.SetActive(true);
                            break;
                        case 3:
                            BoostIco04.SetActive(true);
                            break;
                        case 4:
                            BoostIco05.SetActive(true);
                            break;
                        case 5:
                            BoostIco06.SetActive(true);
                            break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Stores the callback to run after the boost panel closes and opens the panel;
    /// WillShowBoostPanelAtSoloStart must have set the chain flag for the callback to run.
    /// </summary>
    public void BoostPanelAfterBadges(System.Action callbackAfterBoost)
    {//badges panel chaining
        afterBoostPanel = callbackAfterBoost;
        BoostBtn();
    }
    /// <summary>
    /// False before any boost and for ids 2, 6, 8, 12, 13, 14, 15 and 18; every other id returns
    /// true once boosted.
    /// </summary>
    bool CanBoost(int badge)
    {//passives can't take advantage of the boost
        if (!Boosted) { return false; }
        else if (badge.Equals(2) || badge.Equals(6) || badge.Equals(8) || badge.Equals(12) || badge.Equals(13) || badge.Equals(14) || badge.Equals(15) || badge.Equals(18))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Decides whether the boost panel opens at the start of a solo game, and sets the chain flag
    /// when it does.
    /// </summary>
    public bool WillShowBoostPanelAtSoloStart()
    {
        // Not offered when already boosted, with no badges, or when the badge tutorial popup will
        // show.
        if (Boosted|| BadgesList.Count < 1 || GameC.WillShowBadgeTutoPop) { return false; } //no need to display boost panel
        // Offered when either the coins cover the price or a video is ready.
        if (BoostPrice > PointsToSpend && !AppodealManager.instance.IsVideoReady()) { return false; } //can't afford boost
        int NotPassives = 0;
        foreach(int equip in BadgesList)
        {
            if (!(equip.Equals(2) || equip.Equals(6) || equip.Equals(8) || equip.Equals(12) || equip.Equals(13) || equip.Equals(14) || equip.Equals(15) || equip.Equals(18)))
            {
                NotPassives++;
            }
        }
        // Needs at least one equipped badge outside the CanBoost exclusion list; e.g. only 2 and 8
        // equipped gives 0 and no panel.
        if (NotPassives > 0)
        {
            boostingAfterBadgesPanel = true;
            return true;
        }
        return false;
    }
    /// <summary>
    /// Opens the last-chance panel (adType 3) for a credit card or a shield continue, lays it out
    /// with or without the ad option, and slides it in on unscaled time.
    /// </summary>
    public void LastChancePanel(bool credit)
    {
        adType = 3; //last chance ad
        BadgeImg.sprite = Heart;
        BadgeImg.SetNativeSize();
        BoostpriceDesc.SetActive(true);
        // Read once so every layout choice below agrees.
        bool HasAd = AppodealManager.instance.IsVideoReady();
        //ad text texture change, layout size, button text
        if (credit)
        {//badge continue panel
            // Credit continue hides the price text and shows the crossed-out credit sprite
            // instead.
            ContinuePrice.gameObject.SetActive(false);
            Image creditImg = BoostpriceDesc.GetComponentInChildren<Image>(true);
            creditImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(97, -2);
            creditImg.sprite = CreditWithSlash;
            creditImg.SetNativeSize();
            AdBottomBtn.text = LangManager.instance.GetText("LastChanceBtnCredit");
            if (gameConstructor.IsMultiplayer || !HasAd)
            {
                BoostpriceDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(19, 134);
                BadgeImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-116, 131);
                AdPanelDesc.text = LangManager.instance.GetText("LastChanceCreditDescNoAd");
            }
            else
            {
                BoostpriceDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(19, 190);
                BadgeImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-116, 188);
                AdPanelDesc.text = LangManager.instance.GetText("LastChanceCreditDescAd");
                AdPanelCoin.sprite = CreditSprite;
                AdPanelCoin.SetNativeSize();
            }
        }
        else
        {//shield continue panel
            // Shield continue shows a -50% price tag.
            ContinuePrice.text = "-50%";
            ContinuePrice.color = new Color32(229, 76, 88, 255);
            AdBottomBtn.text = LangManager.instance.GetText("LastChanceBtnBaikoins");
            if (gameConstructor.IsMultiplayer || !HasAd)
            {
                BoostpriceDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(-48, 134);
                BadgeImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-185, 131);
                AdPanelDesc.text = LangManager.instance.GetText("LastChanceDescNoAd");
            }
            else
            {
                BadgeImg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-185, 188);
                BoostpriceDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(-48, 190);
                AdPanelDesc.text = LangManager.instance.GetText("LastChanceDescAd");
            }
        }
        //layout size and positions
        if (gameConstructor.IsMultiplayer || !HasAd)
        {
            // Without an ad option the panel uses the narrower no-coin background and hides the
            // coin and ad bar.
            AdPanelBg.sizeDelta = new Vector2(975, 700);
            AdPanelBg.GetComponent<Image>().sprite = PopupBgNoCoins;
            AdPanelCoin.gameObject.SetActive(false);
            AdBar.gameObject.SetActive(false);
            AdPanelDesc.rectTransform.anchoredPosition = new Vector2(0, -11);
        }
        else
        {
            AdPanelBg.sizeDelta = new Vector2(995, 700);
            AdPanelCoin.sprite = AdBarCoinSprite;
            AdPanelCoin.gameObject.SetActive(true);
            AdPanelCoinRedBar.SetActive(true);
            AdBar.gameObject.SetActive(true);
            AdPanelCoin.rectTransform.anchoredPosition = new Vector2(-380, -106);
            AdPanelDesc.rectTransform.anchoredPosition = new Vector2(0, 45);
            AdBar.anchoredPosition = new Vector2(0f, -107f);
            AdBarDescTop.text = LangManager.instance.GetText(AppodealManager.instance.UserIsPremium()? "AdsRemovedTopTxt" : "LastChanceAdBarUp");
            AdBarDescBottom.text = LangManager.instance.GetText(AppodealManager.instance.UserIsPremium() ? "AdsRemovedBottomTxt" : "LastChanceAdBarDown");
        }
        AdTopping.anchoredPosition = new Vector2(0, 356);
        AdPanelTitle.rectTransform.anchoredPosition = new Vector2(0, 358);
        AdBottomBtn.rectTransform.anchoredPosition = new Vector2(0, -254f);
        AdPanelBtnRaycastBox.anchoredPosition = new Vector2(0, -254f);
        //texts
        AdPanelTitle.text = LangManager.instance.GetText("LastChanceTitle");
        AdPanelBaikoins.gameObject.SetActive(false);
        DismissBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-412f, -260f);
        DismissBtn.SetActive(true);
        AudioManager.Instance.PlaySingle(PopIn);
        //open from here
        if (!gotBlueAd)
        {
            // Same blue-sprite capture and red reset as ShowPanel, done here because this flow
            // opens the panel itself.
            gotBlueAd = true;
            BlueAdBar = AdBarImg.sprite;
            BlueAdBtn = AdBtnImg.sprite;
        }
        if (RedAd)
        {
            RedAd = false;
            AdBarImg.sprite = BlueAdBar;
            AdBtnImg.sprite = BlueAdBtn;
        }
        ShowingAdPanel = true;
        MovingAdPanel = true;
        AdPanel.gameObject.SetActive(true);
        // These tweens ignore time scale, so the panel still animates if the game is paused behind
        // it.
        LeanTween.alpha(AdPanel, .4f, .3f).setRecursive(false).setIgnoreTimeScale(true);
        LeanTween.moveY(AdPanelBg, -913, .3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(LastChanceOut).setIgnoreTimeScale(true);
        StartCoroutine(AdAnimBtnRealTime());
    }
    /// <summary>
    /// Unlocks the panel after the slide and starts the button pulse loop.
    /// </summary>
    void LastChanceOut()
    {
        MovingAdPanel = false;
        StartCoroutine("LoopAnimAdBtn");
    }
    /// <summary>
    /// Pulses the button and plays the line effect once per second on real time while the panel is
    /// shown; only the first run waits one extra second.
    /// </summary>
    IEnumerator AdAnimBtnRealTime()
    {
        if (!loopDelay)
        {
            loopDelay = true;
            yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(1f));
        }
        LeanTween.scale(PlayBtn, new Vector3(1.1f, 1.1f, 1.1f), .15f).setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true);
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(.16f));
        AdLines.AnimateLines();
        LeanTween.scale(PlayBtn, Vector3.one, .15f).setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true);
        yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(.84f));
        // Each run starts the next one, so the loop stops only when ShowingAdPanel is false.
        if (ShowingAdPanel) { StartCoroutine(AdAnimBtnRealTime()); }
    }
    /// <summary>
    /// Repeating scale pulse of the bottom button: reset, wait 1 s, grow over 0.26 s, shrink over
    /// 0.3 s, wait 1 s, repeat while the panel is shown.
    /// </summary>
    IEnumerator LoopAnimAdBtn()
    {
        if (!ShowingAdPanel) { yield break; }
        if (AdPanelBtnRect == null) { AdPanelBtnRect = AdBottomBtn.GetComponent<RectTransform>(); }
        // Cancels pulses from an earlier run so two loops do not fight over the scale.
        if (LeanTween.isTweening(AdBtnAnimIdIn)) { LeanTween.cancel(AdBtnAnimIdIn); }
        if (LeanTween.isTweening(AdBtnAnimIdOut)) { LeanTween.cancel(AdBtnAnimIdOut); }
        AdPanelBtnRect.localScale = Vector3.one;
        yield return CoroutineUtilities.WaitForRealTime(1);
        AdBtnAnimIdIn = LeanTween.scale(AdPanelBtnRect, new Vector3(1.2f, 1.2f, 1.2f), .26f).setEase(LeanTweenType.easeOutQuart).setIgnoreTimeScale(true).id;
        yield return CoroutineUtilities.WaitForRealTime(.27f);
        AdBtnAnimIdOut = LeanTween.scale(AdPanelBtnRect, Vector3.one, .3f).setEase(LeanTweenType.easeInOutQuart).setIgnoreTimeScale(true).id;
        yield return CoroutineUtilities.WaitForRealTime(1);
        // Restarted by name so DismissAdPanel's StopCoroutine by name can end it.
        if (ShowingAdPanel) { StartCoroutine("LoopAnimAdBtn"); }
    }
    #endregion
    #region Badge Info
    /// <summary>
    /// Shows or hides the more-info button; the badge id and sprite are kept for MoreInfoBtnPress.
    /// </summary>
    public void ShowMoreInfoBtn(bool show, int badge, Sprite s = null)
    {
        if (show)
        {
            BforInfoBtn = badge;
            MoreInfoSlot.sprite = s;
            MoreInfoBtn.SetActive(true);
        }
        else
        {
            MoreInfoBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Opens detail info for the stored badge; a positive delay also lengthens the animation from
    /// 0.3 to 0.5.
    /// </summary>
    public void MoreInfoBtnPress(float withDelay = 0)
    {
        BadgeInfo.ShowMoreInfo(BforInfoBtn, MoreInfoSlot.sprite, false, (withDelay > 0f ? .5f : .3f), withDelay);
        //dismiss unlock panel at the same time if it's visible
        if (!UnlockedBadgesList.Contains(BforInfoBtn) || WillUnlockSlot)
        {
            // Closes the unlock popup when the badge is still locked or a slot purchase was
            // pending, since either means that popup is open.
            StartCoroutine(HideUnlockInfo(true));
        }
    }
    /// <summary>
    /// Waits 0.2 s after the more-info button or 0.25 s otherwise, then closes the unlock popup
    /// quickly.
    /// </summary>
    IEnumerator HideUnlockInfo(bool FromMoreInfoBtn)
    {
        yield return new WaitForSeconds(FromMoreInfoBtn ? .2f : .25f);
        UnlockDescPop.QuickDismiss(FromMoreInfoBtn);
    }
    #endregion
    #region Gift Badge Peek
    /// <summary>
    /// Shows the gift peek; the first time it places it by slot count and starts the confetti loop,
    /// later times scale the icon back in.
    /// </summary>
    void ShowGiftPeek()
    {
        if (!CanHaveGiftBadge) { return; }
        if (LeanTween.isTweening(GiftPeekTween)) { LeanTween.cancel(GiftPeekTween); }
        GiftPeek.gameObject.SetActive(true);
        if (!GiftPosSet)
        {//Gift peek position only needs to be set on first time
            // x grows with MaxBadges, e.g. 1 slot gives -390 and 4 slots 77; counts outside 1–6
            // keep the scene position.
            switch (MaxBadges)
            {
                case 1: GiftPeek.anchoredPosition = new Vector2(-390, -105); break;
                case 2: GiftPeek.anchoredPosition = new Vector2(-235, -105); break;
                case 3: GiftPeek.anchoredPosition = new Vector2(-77, -105); break;
                case 4: GiftPeek.anchoredPosition = new Vector2(77, -105); break;
                case 5: GiftPeek.anchoredPosition = new Vector2(235, -105); break;
                case 6: GiftPeek.anchoredPosition = new Vector2(390, -105); break;
            }
            GiftPosSet = true;
            GiftPeekActive = true;
            // Started only once; later hides only pause it through PauseGiftConfeti.
            StartCoroutine(GiftConfetiLoop());
        }
        else
        {
            // GiftBadgePeekOut re-enables presses and confetti when the icon is fully back.
            GiftPeekTween = LeanTween.scale(GiftPeekIcon, Vector3.one, .3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(GiftBadgePeekOut).id;
        }
    }
    void GiftBadgePeekOut()
    {
        GiftPeekActive = true;
        PauseGiftConfeti = false;
    }
    /// <summary>
    /// Hides the peek icon and pauses the confetti; an open banner is closed too.
    /// </summary>
    void DismissGiftBadgePeek()
    {
        PauseGiftConfeti = true;
        GiftPeekActive = false;
        if (LeanTween.isTweening(GiftPeekTween)) { LeanTween.cancel(GiftPeekTween); }
        // The object is deactivated only after the shrink ends, in GiftBadgePeekDismissed.
        GiftPeekTween = LeanTween.scale(GiftPeekIcon, Vector3.zero, .2f).setEase(LeanTweenType.easeInCubic).setOnComplete(GiftBadgePeekDismissed).id;
        //quick banner dismiss, so the icon pos can be updated
        if (GiftBannerActive)
        {
            DismissGiftBanner();
        }
    }
    void GiftBadgePeekDismissed()
    {
        GiftPeek.gameObject.SetActive(false);
    }
    /// <summary>
    /// Replaces the peek with the gift ad banner; the press is ignored while the peek is hidden or
    /// the banner is already up.
    /// </summary>
    public void GiftBadgePeekPressed()
    {
        AudioManager.Instance.AudioTouch();
        // The touch sound plays before this check, so ignored presses still click.
        if (!GiftPeekActive || GiftBannerActive) { return; }
        DismissGiftBadgePeek();
        GiftBadgeAdBannerTxt.text = LangManager.instance.GetText(AppodealManager.instance.UserIsPremium() ? "AdsRemovedMergedGiftBadge" : "GiftBannerTxt");
        // After a failed ad the banner showed red sprites; they are swapped back to blue here.
        if (GiftBadgeAdFailed)
        {
            GiftBadgeAdFailed = false;
            GiftBadgeBannerBg.sprite = GiftBlueAdBar;
            GiftBadgeBannerBtn.sprite = GiftBlueAdBtn;
        }
        GiftBannerActive = true;
        GiftBadgeBannerIcon.sprite = GiftBadgeSprite;
        GiftBadgeBannerIcon.SetNativeSize();
        GiftBadgeBanner.parent.gameObject.SetActive(true);
        if (LeanTween.isTweening(GiftBannerTween)) { LeanTween.cancel(GiftBannerTween); }
        GiftBannerTween = LeanTween.moveY(GiftBadgeBanner, 0, .3f).setEase(LeanTweenType.easeOutCubic).id;
        // Pulses the ad icon every second until DismissGiftBanner cancels it.
        InvokeRepeating("AnimGiftAdBtn", 1, 1);
    }
    /// <summary>
    /// Banner buttons: 0 closes the banner and brings the peek back, 1 starts the gift ad if a slot
    /// is still free.
    /// </summary>
    public void GiftBannerBtnPressed(int btn)
    {
        if (!GiftBannerActive) { return; }
        switch (btn)
        {
            case 0: //dismiss
                DismissGiftBanner();
                ShowGiftPeek();
                AudioManager.Instance.AudioTouch();
                break;
            case 1: //ad
                // Presses are disabled and badge input blocked while the video runs; the blocker
                // is lifted in UnlockBadgesPanelAfterAd.
                if (MaxBadges > NumOfBadges)
                {
                    GiftBannerActive = false;
                    BadgeSelectInputBlocker.SetActive(true);
                    DataControl.Instance.LogAdView(8);
                    AppodealManager.instance.TryShowVideo(GiftBadgeAdCallback);
                }
                break;
        }
    }
    /// <summary>
    /// Slides the banner up to 220 and hides its parent when done; stops the ad icon pulse.
    /// </summary>
    void DismissGiftBanner()
    {
        GiftBannerActive = false;
        if (LeanTween.isTweening(GiftBannerTween)) { LeanTween.cancel(GiftBannerTween); }
        GiftBannerTween = LeanTween.moveY(GiftBadgeBanner, 220, .3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(GiftBannerDismissed).id;
        CancelInvoke("AnimGiftAdBtn");
    }
    void GiftBannerDismissed()
    {
        GiftBadgeBanner.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// On a finished video equips a random badge the player neither has equipped nor owns, then
    /// ends the gift offer; on skip or failure shows the red banner. Both paths lift the input
    /// blocker 0.35 s later.
    /// </summary>
    void GiftBadgeAdCallback(VideoResult result)
    {
        switch (result)
        {
            case VideoResult.Finished:
                //giftable badges exclude punch, knuckle and credit
                List<int> AvailableBadges = new List<int>();
                // Candidates are ids 1–18 not equipped, not free or owned, and not 6, 12 or 13.
                for (int i = 1; i < 19; i++)
                {
                    if (!BadgesList.Contains(i) && !DataControl.Instance.FreeOrOwnedBadge(i) && !i.Equals(13) && !i.Equals(12) && !i.Equals(6))
                    {
                        AvailableBadges.Add(i);
                    }
                }
                // Random.Range with ints excludes the upper bound, so 5 candidates give an index
                // 0–4; with no candidates the index is unused.
                int rndIndex = Random.Range(0,AvailableBadges.Count);
                // -1 means no candidate, which is reported to Bugsnag instead of equipping
                // anything.
                int GiftBadge = AvailableBadges.Count > 0 ? AvailableBadges[rndIndex] : -1;
                if (GiftBadge > -1)
                {
                    switch (GiftBadge)
                    {
                        case 1: //double up badge
                            Slot1.EquipFreeBadgeFromAd();
                            break;
                        case 2: //double badge
                            Slot2.EquipFreeBadgeFromAd();
                            break;
                        case 3: //swallow badge
                            Slot3.EquipFreeBadgeFromAd();
                            break;
                        case 4: //steal badge
                            Slot4.EquipFreeBadgeFromAd();
                            break;
                        case 5: //tank badge
                            Slot5.EquipFreeBadgeFromAd();
                            break;
                        case 7: //lucky badge
                            Slot7.EquipFreeBadgeFromAd();
                            break;
                        case 8: //quad badge
                            Slot8.EquipFreeBadgeFromAd();
                            break;
                        case 9: //shield badge
                            Slot9.EquipFreeBadgeFromAd();
                            break;
                        case 10: //freeze badge
                            Slot10.EquipFreeBadgeFromAd();
                            break;
                        case 11: //hook badge
                            Slot11.EquipFreeBadgeFromAd();
                            break;
                        case 14: //sturdy shield badge
                            Slot14.EquipFreeBadgeFromAd();
                            break;
                        case 15: //life insurance badge
                            Slot15.EquipFreeBadgeFromAd();
                            break;
                        case 16: //bonus badge
                            Slot16.EquipFreeBadgeFromAd();
                            break;
                        case 17: //pinball badge
                            Slot17.EquipFreeBadgeFromAd();
                            break;
                        //wolf logic
                        case 18: //wolf badge
                            Slot18.EquipFreeBadgeFromAd();
                            break;
                    }
                }
                else
                {
                    Bugsnag.Notify(new System.Exception("Failed to get a giftable badge number on the GiftBadge Ad Callback"));
                }
                // The short delay lets the equip land before the confetti is placed over the newly
                // filled slot.
                Invoke("PlayGiftConfetiAfterAd", .15f);
                AudioManager.Instance.PlaySingle(LuckyA); //play correct badge selection SFX
                CanHaveGiftBadge = false;
                // Set true so DismissGiftBadgePeek below also closes the banner.
                GiftBannerActive = true;
                StopGiftConfeti = true;
                DismissGiftBadgePeek();
                // Stores this game count so CheckIfGiftableBadge waits another two games.
                PlayerPrefs.SetInt("lastGameWithGift", DataControl.Instance.TsGames);
                break;
            case VideoResult.Skipped:
            case VideoResult.Failed:
                GiftBadgeAdBannerTxt.text = LangManager.instance.GetText("AdFailedTxtMerged");
                GiftBadgeBannerBg.sprite = RedAdBar;
                GiftBadgeBannerBtn.sprite = GiftRedAdBtn;
                GiftBadgeBannerIcon.sprite = NoAdSadFace;
                // The sad face is resized to 128 × 128 only while the icon is active.
                if (GiftBadgeBannerIcon.IsActive())
                {
                    GiftBadgeBannerIcon.rectTransform.sizeDelta = new Vector2(128, 128);
                }
                GiftBannerActive = true;
                GiftBadgeAdFailed = true; //this makes the display icon go back to normal after it closes
                break;
        }
        // Runs for both outcomes so the selection screen is usable again.
        Invoke("UnlockBadgesPanelAfterAd", .35f);
    }
    /// <summary>
    /// Moves the confetti over slot NumOfBadges + 1 (2 badges puts it on b3), plays it, and
    /// destroys it 1 s later.
    /// </summary>
    void PlayGiftConfetiAfterAd()
    {
        if (GiftConfetiInstance != null)
        {
            switch (NumOfBadges + 1)
            {
                case 1: //on top of the first badge slot
                    GiftConfetiInstance.transform.position = b1.transform.position;
                    break;
                case 2:
                    GiftConfetiInstance.transform.position = b2.transform.position;
                    break;
                case 3:
                    GiftConfetiInstance.transform.position = b3.transform.position;
                    break;
                case 4:
                    GiftConfetiInstance.transform.position = b4.transform.position;
                    break;
                case 5:
                    GiftConfetiInstance.transform.position = b5.transform.position;
                    break;
                case 6:
                    GiftConfetiInstance.transform.position = b6.transform.position;
                    break;
            }
            // An inactive instance plays on activation; an active one is restarted through its
            // ParticleSystem.
            if (!GiftConfetiInstance.activeSelf)
            {
                GiftConfetiInstance.SetActive(true);
            }
            else
            {
                GiftConfetiInstance.GetComponent<ParticleSystem>().Play();
            }
            Invoke("DestroyGiftConfeti", 1);
        }
    }
    void DestroyGiftConfeti()
    {
        Destroy(GiftConfetiInstance);
    }
    /// <summary>
    /// Lifts the input blocker set before the gift ad, if the blocker still exists.
    /// </summary>
    void UnlockBadgesPanelAfterAd()
    {
        if (BadgeSelectInputBlocker != null)
        {
            BadgeSelectInputBlocker.SetActive(false);
        }
    }
    /// <summary>
    /// Every 1.4 s bounces the peek and shows the confetti for 0.8 s, creating the instance on
    /// first use; while paused it waits 1 s more instead, and a stop flag ends the loop.
    /// </summary>
    IEnumerator GiftConfetiLoop()
    {
        yield return new WaitForSeconds(1.4f);
        // Checked after the wait, so a stop during the wait ends the loop before another burst.
        if (StopGiftConfeti) { yield break; }
        // While the peek is hidden the cycle only waits, so the loop keeps running for when it
        // returns.
        if (PauseGiftConfeti) { yield return new WaitForSeconds(1f); }
        else
        {
            //confeti sound; bounce anim
            if (GiftConfetiInstance == null) { GiftConfetiInstance = Instantiate(GiftConfetiPrefab, GiftPeek.position, Quaternion.identity); }
            // A bounce is skipped while another tween on the peek is still running.
            if (!LeanTween.isTweening(GiftPeekTween))
            {
                GiftPeekTween = LeanTween.scale(GiftPeekIcon, new Vector3(1.1f, 1.1f, 1.1f), .1f).setRepeat(2).setLoopPingPong().id;
            }
            yield return new WaitForSeconds(.1f);
            GiftConfetiInstance.SetActive(true);
            yield return new WaitForSeconds(.8f);
            GiftConfetiInstance.SetActive(false);
        }
        // Each cycle restarts itself until StopGiftConfeti is set.
        if (!StopGiftConfeti) { StartCoroutine(GiftConfetiLoop()); }
    }
    /// <summary>
    /// Same position table as ShowGiftPeek, run after a slot purchase; the confetti follows the
    /// peek.
    /// </summary>
    void UpdateGiftPeekPos()
    {
        switch (MaxBadges)
        {
            case 1: GiftPeek.anchoredPosition = new Vector2(-390, -105); break;
            case 2: GiftPeek.anchoredPosition = new Vector2(-235, -105); break;
            case 3: GiftPeek.anchoredPosition = new Vector2(-77, -105); break;
            case 4: GiftPeek.anchoredPosition = new Vector2(77, -105); break;
            case 5: GiftPeek.anchoredPosition = new Vector2(235, -105); break;
            case 6: GiftPeek.anchoredPosition = new Vector2(390, -105); break;
        }
        if (GiftConfetiInstance != null)
        {
            GiftConfetiInstance.transform.localPosition = GiftPeek.position;
        }
    }
    /// <summary>
    /// One step of the gift ad icon pulse; AnimGiftAdBtnBack shrinks it and plays the line effect.
    /// </summary>
    void AnimGiftAdBtn()
    {
        LeanTween.scale(GiftBadgeAdIco, new Vector3(1.1f, 1.1f, 1.1f), .15f).setEase(LeanTweenType.easeOutCubic).setOnComplete(AnimGiftAdBtnBack);
    }
    void AnimGiftAdBtnBack()
    {
        GiftBadgeAdLines.AnimateLines();
        LeanTween.scale(GiftBadgeAdIco, Vector3.one, .15f).setEase(LeanTweenType.easeOutCubic);
    }
    #endregion
    #region Opponent Badges
    /// <summary>
    /// Draws up to six opponent badges on b1–b6 in list order; entries beyond six are not shown.
    /// </summary>
    public void PutOpBadges()
    {//these come already filtered (getRandomOpBadges function)
        if (MultiplayerController.Instance.opBadges.Count > 0)
        {
            for (int i = 0; i < MultiplayerController.Instance.opBadges.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        b1.GetComponent<fillBadges>().SetOpBadge(MultiplayerController.Instance.opBadges[i]);
                        break;
                    case 1:
                        b2.GetComponent<fillBadges>().SetOpBadge(MultiplayerController.Instance.opBadges[i]);
                        break;
                    case 2:
                        b3.GetComponent<fillBadges>().SetOpBadge(MultiplayerController.Instance.opBadges[i]);
                        break;
                    case 3:
                        b4.GetComponent<fillBadges>().SetOpBadge(MultiplayerController.Instance.opBadges[i]);
                        break;
                    case 4:
                        b5.GetComponent<fillBadges>().SetOpBadge(MultiplayerController.Instance.opBadges[i]);
                        break;
                    case 5:
                        b6.GetComponent<fillBadges>().SetOpBadge(MultiplayerController.Instance.opBadges[i]);
                        break;
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Scratch reference for the bar picked in OpUsedBadge.
    /// </summary>
    RectTransform freeBar;
    /// <summary>
    /// Number of opponent bars currently on screen, used for the x offset of the next bar.
    /// </summary>
    int barsOut;
    /// <summary>
    /// Shows a bar with the badge the opponent used, reusing a hidden bar from the pool or creating
    /// one, placed left of those already out; each bar leaves after 3 s.
    /// </summary>
    public void OpUsedBadge(int badgeUsed)
    {
        // The pool is created on the first use.
        if (OpBadgeBarList == null) { OpBadgeBarList = new List<RectTransform>(); }
        freeBar = null;
        for (int i = 0; i < OpBadgeBarList.Count; i++)
        {
            if (!OpBadgeBarList[i].gameObject.activeSelf)
            {
                freeBar = OpBadgeBarList[i];
                break;
            }
        }
        if (freeBar == null)
        {
            freeBar = Instantiate(OpBadgeBarPrefab, OpBadgeGroup).GetComponent<RectTransform>();
            OpBadgeBarList.Add(freeBar);
        }
        // Each bar already out shifts the new one 128 left: with 2 out it goes to x -256; with
        // none out it returns to x 0.
        if (barsOut > 0)
        {
            freeBar.anchoredPosition = new Vector2(barsOut * -128, 170);
        }
        else if (freeBar.anchoredPosition.x != 0)
        {
            freeBar.anchoredPosition = new Vector2(0, 170);
        }
        barsOut += 1;
        // Sprite comes from b1's fillBadges, cached in Start.
        freeBar.GetChild(0).GetComponent<Image>().sprite = badgeSpritesRef.GetBadgeSprite(badgeUsed);
        freeBar.gameObject.SetActive(true);
        LeanTween.moveY(freeBar, 0, .3f).setEase(LeanTweenType.easeOutCubic);
        StartCoroutine(ReturnBadgeBar(freeBar));
    }
    /// <summary>
    /// After 3 s slides the bar up, hides it for reuse, then moves the bars still shown 128 right
    /// to close the gap.
    /// </summary>
    IEnumerator ReturnBadgeBar(RectTransform bar)
    {
        yield return new WaitForSeconds(3);
        LeanTween.moveY(bar, 170, .3f).setEase(LeanTweenType.easeInCubic);
        yield return new WaitForSeconds(.32f);
        bar.gameObject.SetActive(false);
        // Lowered only after hiding, so the count matches the bars still visible.
        barsOut -= 1;
        //move remaining active bars to the left
        for (int i = 0; i < OpBadgeBarList.Count; i++)
        {
            if (OpBadgeBarList[i].gameObject.activeSelf)
            {
                LeanTween.moveX(OpBadgeBarList[i], OpBadgeBarList[i].anchoredPosition.x + 128f, .2f).setEase(LeanTweenType.easeInOutQuad);
            }
        }
    }

    /// <summary>
    /// Returns the first of b1–b6 whose fillBadges reports an active coin badge of the asked kind
    /// (8 for quad, otherwise 2), or null when that badge is neither equipped nor free.
    /// </summary>
    public GameObject TryGetCoinBadge(bool quad)
    {
        int BadgeType = (quad ? 8 : 2);
        if (BadgesList.Contains(BadgeType) || DataControl.Instance.FreeBadgeTypes.Contains(BadgeType))
        {
            if (b1.GetComponent<fillBadges>().IamCoinAndActive(quad))
            {
                return b1;
            }
            else if (b2.GetComponent<fillBadges>().IamCoinAndActive(quad))
            {
                return b2;
            }
            else if (b3.GetComponent<fillBadges>().IamCoinAndActive(quad))
            {
                return b3;
            }
            else if (b4.GetComponent<fillBadges>().IamCoinAndActive(quad))
            {
                return b4;
            }
            else if (b5.GetComponent<fillBadges>().IamCoinAndActive(quad))
            {
                return b5;
            }
            else if (b6.GetComponent<fillBadges>().IamCoinAndActive(quad))
            {
                return b6;
            }
        }
        return null;
    }
    /// <summary>
    /// Opens the info panel for a trap type, passing ids -1 to -6 so the info panel shows trap
    /// details instead of a badge.
    /// </summary>
    public void ShowTutoTrapInfoPanel(TrapType type)
    {
        switch (type)
        {
            case TrapType.Ice:
                BadgeInfo.ShowMoreInfo(-1, null, true, .5f, 0f);
                break;
            case TrapType.Big:
                BadgeInfo.ShowMoreInfo(-2, null, true, .5f, 0f);
                break;
            case TrapType.Eye:
                BadgeInfo.ShowMoreInfo(-3, null, true, .5f, 0f);
                break;
            case TrapType.Mag:
                BadgeInfo.ShowMoreInfo(-4, null, true, .5f, 0f);
                break;
            case TrapType.Spy:
                BadgeInfo.ShowMoreInfo(-5, null, true, .5f, 0f);
                break;
            case TrapType.Bomb:
                BadgeInfo.ShowMoreInfo(-6, null, true, .5f, 0f);
                break;
        }
    }
}
