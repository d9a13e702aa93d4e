/*
 * Drives a sliding info panel for badges. BadgePressed fills the title, description and
 * unlock-progress texts for a badge number and tweens the panel up, and the dismiss methods tween
 * or snap it back down. RemoveBlockPanel then clears the shared BadgeManager flags. Badge 0 closes
 * the panel, badge -1 offers an extra badge slot for points, and badge 13 offers an in-app
 * purchase, so the main button closes, buys a slot or starts a purchase depending on the
 * CanBuySlot and PurchaseId values left by the last BadgePressed. BadgePressed and both animated
 * dismiss methods ignore calls while AnimOut is set. GetBadgeManagerRef must run first, since it
 * supplies the BadgeManager and the RectTransform used later.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Firebase.Storage;

public class BadgesDescHandler : MonoBehaviour
{
    /// <summary>
    /// AnimOut is true from the start of a slide tween until AnimInEnd or RemoveBlockPanel clears
    /// it. CanBuySlot is set only when badge -1 is shown and the points cover SlotPrice.
    /// </summary>
    private bool AnimOut, CanBuySlot;
    /// <summary>
    /// NONE except while badge 13 is shown; DismissBadgesDesc(true) starts a store purchase only
    /// when this is BADGE_CREDITCARD.
    /// </summary>
    private StoreItemCode PurchaseId;
    public TextMeshProUGUI BadgeNameTxt, BadgeDesc, UnlockDescLeft, UnlockDescRight, UnlockDescCenter;
    public TextMeshProUGUI DismissTxt;
    public Image Topping, Coin, BuyBg;
    public RectTransform DismissBtn;
    public Sprite TopClear, TopDark;
    public ParticleSystem Confeti;
    public GameObject DismissBackBtn;
    public GameObject RestoreBtn;
    public TextBlobScript Blob;
    Color32 Gold = new Color32(242,156,97,255);
    public Font BloggerMedium;
    BadgeManager Bmanager;
    public AudioClip PopIn;
    public AudioClip PopOut;
    /// <summary>
    /// Assigned only in GetBadgeManagerRef; QuickDismiss reads it without a null check, so that
    /// call must come first.
    /// </summary>
    RectTransform MyRectTransform;
    /// <summary>
    /// Price of the next slot, set in the badge -1 case and passed to SlotWasUnlocked when the slot
    /// is bought.
    /// </summary>
    int SlotPrice;
    /// <summary>
    /// Debounce flag for RestorePurchases, cleared one second later by restoreDelay.
    /// </summary>
    bool Restoring;

    void Start ()
    {
    }

    public void GetBadgeManagerRef(BadgeManager BM)
    {
        Bmanager = BM;
        MyRectTransform = this.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Tween callback for the slide-in. It releases the AnimOut lock, then closes the panel at once
    /// if the manager finished badge selection while the panel was sliding.
    /// </summary>
    void AnimInEnd()
    {
        AnimOut = false;
        if (Bmanager.BadgeSelectDone == true)
        {
            DismissBadgesDesc(false);
        }
    }

    /// <summary>
    /// Builds the panel for one badge number and slides it to local y -468 over 0.3 s. Settings
    /// from the previous badge stay on the shared text fields unless overwritten, so the order of
    /// the blocks below matters: general layout first, then purchase setup, then per-group
    /// clearing, then the per-badge switch.
    /// </summary>
    public void BadgePressed(int badge)
    {
        // Presses during either slide tween are dropped.
        if (AnimOut == true)
            return;

        CanBuySlot = false;

        // Badge 0 means close: it dismisses only if the panel is currently active, and never
        // reopens it.
        if (badge.Equals(0))
        {
            if (this.gameObject.activeSelf)
            {
                DismissBadgesDesc(false);
            }
            return;
        }
        Bmanager.ShowingUnlockPanel = true;
        AnimOut = true;
        AudioManager.Instance.PlaySingle(PopIn);
        this.gameObject.SetActive(true);
        LeanTween.moveLocalY(this.gameObject, -468f, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(AnimInEnd);
        // These badges, plus the slot offer -1, get the dark topping with gold title text; all
        // others get the clear topping with white text.
        if (badge.Equals(7) || badge.Equals(8) || badge.Equals(9) || badge.Equals(10) || badge.Equals(12)
            || badge.Equals(13) || badge.Equals(14) || badge.Equals(17) || badge.Equals(18) || badge.Equals(-1))
        {
            Topping.sprite = TopDark;
            BadgeNameTxt.color = Gold;
        }
        else
        {
            Topping.sprite = TopClear;
            BadgeNameTxt.color = Color.white;
        }

        // Layout for real badges: no back button, an OK label, no coin icon and the centre text at
        // x 0. Badge -1 skips this and sets its own layout in the switch.
        if (badge > 0)
        {
            DismissBackBtn.SetActive(false);
            DismissTxt.text = LangManager.instance.GetText("OK");
            Coin.gameObject.SetActive(false);
            UnlockDescCenter.rectTransform.localPosition = new Vector3(0f, -89f, 0f);

        }



        //----- Set Price or Activate Iap if It is the credit card badge.
        if (badge != 13)
        {
            UnlockDescCenter.text = "/";
            UnlockDescCenter.rectTransform.sizeDelta = new Vector2(60, 100f);
            BuyBg.color = Color.clear;
            PurchaseId = StoreItemCode.NONE;
        }
        else
        {
            DismissTxt.text = LangManager.instance.GetText("UnlockPurchase");
            BuyBg.color = Color.white;
            DismissBackBtn.SetActive(true);
            PurchaseId = StoreItemCode.BADGE_CREDITCARD;
        }

        //----- Set Appropriate Text
        if (badge.Equals(7) || badge.Equals(12) || badge.Equals(13) || badge.Equals(17) )
        {
            UnlockDescLeft.text = string.Empty;
            UnlockDescRight.text = string.Empty;
            if (badge != 13)
            {
                UnlockDescCenter.text = string.Empty;
            }
        }

        // Best-value badges show a label on the left, moved right to x 20, and the best value
        // itself on the right. For any other badge, the label is moved back to x -50 if a previous
        // best-value badge left it on the right.
        if (badge.Equals(2) || badge.Equals(8) || badge.Equals(9) || badge.Equals(14) || badge.Equals(16))
        {
            UnlockDescCenter.text = string.Empty;
            UnlockDescLeft.text = LangManager.instance.GetText("UnlockDescBest");
            UnlockDescLeft.rectTransform.localPosition = new Vector3(20f, -89f, 0);
        }
        else if (UnlockDescLeft.rectTransform.localPosition.x > 0)
        {
            UnlockDescLeft.rectTransform.localPosition = new Vector3(-50f, -89f, 0f);
        }

        // Sets the title, description and progress values; for example, badge 3 shows TotalTraps
        // on the left and the target 20 on the right.
        switch (badge)
        {
            // Slot offer: the title depends on how many slots are already open, e.g. MaxBadges 2
            // shows the third-slot texts with a price of 200.
            case -1:
                switch(DataControl.Instance.MaxBadges)
                {
                    case 1:
                    BadgeNameTxt.text = LangManager.instance.GetText("Slot2Title");
                    BadgeDesc.text = LangManager.instance.GetText("Slot2Desc");
                    UnlockDescCenter.text = "200";
                    SlotPrice = 200;
                        break;
                    case 2:
                    BadgeNameTxt.text = LangManager.instance.GetText("Slot3Title");
                    BadgeDesc.text = LangManager.instance.GetText("Slot3Desc");
                    UnlockDescCenter.text = "200";
                    SlotPrice = 200;
                        break;
                    case 3:
                    BadgeNameTxt.text = LangManager.instance.GetText("Slot4Title");
                    BadgeDesc.text = LangManager.instance.GetText("Slot4Desc");
                    UnlockDescCenter.text = "200";
                    SlotPrice = 200;
                        break;
                    case 4:
                    BadgeNameTxt.text = LangManager.instance.GetText("Slot5Title");
                    BadgeDesc.text = LangManager.instance.GetText("Slot5Desc");
                    UnlockDescCenter.text = "200";
                    SlotPrice = 200;
                        break;
                    case 5:
                    BadgeNameTxt.text = LangManager.instance.GetText("Slot6Title");
                    BadgeDesc.text = LangManager.instance.GetText("Slot6Desc");
                    UnlockDescCenter.text = "200";
                    SlotPrice = 200;
                        break;
                }

                // Falls back to the BadgeManager on the main camera when GetBadgeManagerRef has
                // not supplied one.
                if (!Bmanager)
                {
                    Bmanager = Camera.main.GetComponent<BadgeManager>();
                }

                // Lifts the slot that would be bought, one past the current count.
                Bmanager.LiftBadgeSlot(DataControl.Instance.MaxBadges + 1);

                // Too few points turns the button into a plain OK and leaves CanBuySlot false, so
                // the dismiss tap just closes the panel.
                if (Bmanager.PointsToSpend < SlotPrice)
                {
                    BadgeDesc.text = LangManager.instance.GetText("NotEnoughBaikoinsBold");
                    DismissTxt.text = LangManager.instance.GetText("OK");
                }
                else
                {
                    DismissTxt.text = LangManager.instance.GetText("SlotUnlockBtn");
                    CanBuySlot = true;
                }


                // Wider centre text beside the coin icon for the price.
                UnlockDescCenter.rectTransform.sizeDelta = new Vector2(180f, 100f);
                DismissBackBtn.SetActive(true);
                UnlockDescLeft.text = string.Empty;
                UnlockDescRight.text = string.Empty;
                Coin.gameObject.SetActive(true);
                UnlockDescCenter.rectTransform.localPosition = new Vector3(47f, -89f, 0f);

                if (Blob.GetBlobState().Equals(4))
                {
                    Blob.ForceHide();
                }
                break;

            case 1:
                BadgeNameTxt.text = LangManager.instance.GetText("WildCardTitle");
                BadgeDesc.text = LangManager.instance.GetText("WildCardUnlockDesc");
                UnlockDescLeft.text = DataControl.Instance.TotalTiles.ToString();
                UnlockDescRight.text = "500";
                break;
            case 2:
                BadgeNameTxt.text = LangManager.instance.GetText("DoubleTitle");
                BadgeDesc.text = LangManager.instance.GetText("DoubleUnlockDesc");
                UnlockDescRight.text = DataControl.Instance.GetBestWordLength().ToString();
                break;
            case 3:
                BadgeNameTxt.text = LangManager.instance.GetText("FirstAidTitle");
                BadgeDesc.text = LangManager.instance.GetText("FirstAidUnlockDesc");
                UnlockDescLeft.text = DataControl.Instance.TotalTraps.ToString();
                UnlockDescRight.text = "20";
                break;
            case 4:
                BadgeNameTxt.text = LangManager.instance.GetText("ChompTitle");
                BadgeDesc.text = LangManager.instance.GetText("ChompUnlockDesc");
                UnlockDescLeft.text = DataControl.Instance.TotalWords.ToString();
                UnlockDescRight.text = "200";
                break;
            case 5:
                BadgeNameTxt.text = LangManager.instance.GetText("TankTitle");
                BadgeDesc.text = LangManager.instance.GetText("TankUnlockDesc");
                UnlockDescLeft.text = DataControl.Instance.TsGames.ToString();
                UnlockDescRight.text = "1";
                break;
            case 6:
                BadgeNameTxt.text = LangManager.instance.GetText("PunchTitle");
                BadgeDesc.text = LangManager.instance.GetText("PunchUnlockDescAndroid");
                UnlockDescLeft.text = DataControl.Instance.TmTraps.ToString();
                UnlockDescRight.text = "30";
                break;
            case 7:
                BadgeNameTxt.text = LangManager.instance.GetText("LuckyTitle");
                BadgeDesc.text = LangManager.instance.GetText("LuckyUnlockDesc");
                break;
            case 8:
                BadgeNameTxt.text = LangManager.instance.GetText("QuadTitle");
                BadgeDesc.text = LangManager.instance.GetText("QuadUnlockDesc");
                UnlockDescRight.text = DataControl.Instance.CoinScore.ToString();
                break;
            case 9:
                BadgeNameTxt.text = LangManager.instance.GetText("ShieldTitle");
                BadgeDesc.text = LangManager.instance.GetText("ShieldUnlockDesc");
                UnlockDescRight.text = DataControl.Instance.Healed.ToString();
                break;
            case 10:
                BadgeNameTxt.text = LangManager.instance.GetText("GoodBoyTitle");
                BadgeDesc.text = LangManager.instance.GetText("GoodBoyUnlockDesc");
                UnlockDescLeft.text = DataControl.Instance.Chomped.ToString();
                UnlockDescRight.text = "100";
                break;
            case 11:
                BadgeNameTxt.text = LangManager.instance.GetText("BouncingTitle");
                BadgeDesc.text = LangManager.instance.GetText("BouncingUnlockDesc");
                UnlockDescLeft.text = DataControl.Instance.Shot.ToString();
                UnlockDescRight.text = "100";
                break;
            case 12:
                BadgeNameTxt.text = LangManager.instance.GetText("KnuckleTitle");
                BadgeDesc.text = LangManager.instance.GetText("KnuckleUnlockDescAndroid");
                break;
            case 13:
                BadgeNameTxt.text = LangManager.instance.GetText("CreditTitle");
                BadgeDesc.text = LangManager.instance.GetText("CreditUnlockDesc");
                // Asks the store for a localized price by the enum member's name, and falls back
                // to a fixed localized text when none comes back.
                string locPrice = PurchaseManager.instance.GetLocalizedPrice(Enum.GetName(typeof(StoreItemCode),StoreItemCode.BADGE_CREDITCARD));
                if (string.IsNullOrEmpty(locPrice))
                {
                    locPrice = LangManager.instance.GetText("CreditUnlockPrice");
                }

                UnlockDescCenter.text = locPrice;
                // Widened so the full price string fits.
                UnlockDescCenter.rectTransform.sizeDelta = new Vector2(510f, 100f);
                break;
            case 14:
                BadgeNameTxt.text = LangManager.instance.GetText("FatBurnerTitle");
                BadgeDesc.text = LangManager.instance.GetText("FatBurnerUnlockDesc");
                UnlockDescRight.text = DataControl.Instance.GetBestScore().ToString();
                break;
            case 15:
                BadgeNameTxt.text = LangManager.instance.GetText("LifeSaverTitle");
                BadgeDesc.text = LangManager.instance.GetText("LifeSaverUnlockDescAndroid");
                UnlockDescLeft.text = DataControl.Instance.Crowns.ToString();
                UnlockDescRight.text = "10";
                break;
            case 16:
                BadgeNameTxt.text = LangManager.instance.GetText("CutterTitle");
                BadgeDesc.text = LangManager.instance.GetText("CutterUnlockDesc");
                UnlockDescRight.text = DataControl.Instance.GetBestScore().ToString();
                break;
            case 17:
                BadgeNameTxt.text = LangManager.instance.GetText("PinballTitle");
                BadgeDesc.text = LangManager.instance.GetText("PinballUnlockDesc");
                break;
            case 18:
                BadgeNameTxt.text = LangManager.instance.GetText("BigBoomTitle");
                BadgeDesc.text = LangManager.instance.GetText("BigBoomUnlockDescAndroid");
                UnlockDescLeft.text = DataControl.Instance.TmBetB.ToString();
                UnlockDescRight.text = "200";
                break;

        }
    }

    /// <summary>
    /// Invoke target used after the confetti delay; slides the panel out without resetting the
    /// manager's selection.
    /// </summary>
    void InvokeDismiss()
    {
        DissmissBadgesBack(false);
    }

    /// <summary>
    /// Slides the panel down to -1300 with no purchase handling. When called from the button, it
    /// also clears the manager's selected badge and lifted slot.
    /// </summary>
    public void DissmissBadgesBack(bool FromBtn)
    {
        if (AnimOut == true)
            return;

        AnimOut = true;
        if (FromBtn == true)
        {
            Bmanager.BadgePressed(0);
            Bmanager.LiftBadgeSlot(0);
        }

        AudioManager.Instance.PlaySingle(PopOut);
        LeanTween.moveLocalY(this.gameObject, -1300f, 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(RemoveBlockPanel);
    }

    /// <summary>
    /// Plays confetti and slides the panel out half a second later.
    /// </summary>
    public void DismissFromPurchase()
    {
        Confeti.Play();
        Invoke("InvokeDismiss", 0.5f);

    }
    /// <summary>
    /// Main button and dismiss handler, with three outcomes checked in order. From the button with
    /// badge 13 shown, it starts the store purchase and leaves the panel up. With a slot
    /// affordable, it charges SlotPrice, lowers the slot, blocks lifting, plays confetti and slides
    /// out after 0.5 s. Otherwise it slides out like DissmissBadgesBack.
    /// </summary>
    public void DismissBadgesDesc(bool FromBtn)
    {
        if (AnimOut == true)
            return;

		if (PurchaseId == StoreItemCode.BADGE_CREDITCARD && FromBtn)
		{
			PurchaseManager.instance.BuyItem(PurchaseId);
		}
        else if (CanBuySlot == true)
        {
            Bmanager.SlotWasUnlocked(SlotPrice);
            Bmanager.LiftBadgeSlot(0);
            // Stays false until RemoveBlockPanel runs after the slide-out.
            Bmanager.CanLiftSlot = false;
            CanBuySlot = false;
            Confeti.Play();
            Invoke("InvokeDismiss", 0.5f);
        }

        else
        {
            AnimOut = true;
            if (FromBtn == true)
            {
                Bmanager.BadgePressed(0);
                Bmanager.LiftBadgeSlot(0);
            }

            AudioManager.Instance.PlaySingle(PopOut);
            LeanTween.moveLocalY(this.gameObject, -1300f, 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(RemoveBlockPanel);
        }
    }

    /// <summary>
    /// Hides the panel without a tween. It returns early when the panel is inactive or its anchored
    /// y is already lower than -490.
    /// </summary>
    public void QuickDismiss(bool ShouldHideInfoBtn)
    {
        if (!this.gameObject.activeInHierarchy || MyRectTransform.anchoredPosition.y < -490f)
            return;

        if (Bmanager == null)
        {
            Bmanager = Camera.main.GetComponent<BadgeManager>();
        }

        // Snaps straight to the hidden position and clears the same flags a finished slide-out
        // would.
        MyRectTransform.anchoredPosition = new Vector3(0f, -1300f, 0f);
        RemoveBlockPanel();

        if (ShouldHideInfoBtn == true && Bmanager != null)
        {
            Bmanager.BadgePressed(0);
            Bmanager.LiftBadgeSlot(0);
        }
    }

    /// <summary>
    /// Repeated taps within one second are ignored; the flag is cleared by restoreDelay, not by the
    /// store result.
    /// </summary>
    public void RestorePurchases()
    {
        AudioManager.Instance.AudioTouch();
        if (Restoring)
        {
            return;
        }

        Restoring = true;

        Invoke("restoreDelay", 1f);
        PurchaseManager.instance.RestorePurchases();
    }

    void restoreDelay()
    {
        Restoring = false;
    }

    /// <summary>
    /// End of every slide-out: deactivates the panel, clears the manager's panel flags and the
    /// AnimOut lock, and lets badge slots lift again.
    /// </summary>
    void RemoveBlockPanel()
    {

        this.gameObject.SetActive(false);
        Bmanager.ShowingUnlockPanel = false;
        AnimOut = false;
        Bmanager.ShowingAdPanel = false;
        if (Bmanager != null)
        {
            Bmanager.CanLiftSlot = true;
        }
    }

    /// <summary>
    /// While active, pulses the dismiss button every 2.2 s, starting 3 s after enabling.
    /// </summary>
    private void OnEnable()
    {
        InvokeRepeating("AnimBtnPulse", 3f, 2.2f);
    }

    void OnDisable()
    {
        // Cancels every pending Invoke on this component, not just the pulse, including when
        // RemoveBlockPanel deactivates the panel.
        CancelInvoke();
    }

    void AnimBtnPulse()
    {

        // Scales up to 1.2 over 0.3 s, then RescaleBtnPulse returns it to 1 over 0.3 s, leaving
        // 1.6 s idle in each 2.2 s cycle.
        LeanTween.scale(DismissBtn, new Vector3(1.2f, 1.2f, 1.2f), 0.3f).setEase(LeanTweenType.easeOutQuart).setOnComplete(RescaleBtnPulse);

    }

    void RescaleBtnPulse()
    {
        LeanTween.scale(DismissBtn, new Vector3(1, 1, 1f), 0.3f).setEase(LeanTweenType.easeInOutQuart);
    }


}
