/*
 * Drives one slot of the badge selection panel. InitSlot caches the BadgeManager from the main
 * camera, then ApplyValue runs 0.1 s later and fills in the title, sprite, price and gift ribbon
 * from BadgeType. BadgeRelease finishes a press and toggles equipping. It moves BadgeValue between
 * the slot and BadgeManager.PointsToSpend unless the badge is free or owned, raises the slot to y
 * 40 when highlighted and drops it to 0 otherwise. CheckDeHighlight, CheckRemove and ForceRemove
 * let the manager reset this slot from outside. PutUnlockCandy starts a looping confetti pulse,
 * and EquipTutoBadge and EquipFreeBadgeFromAd equip the badge at no point cost.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BadgeSlotComponent : MonoBehaviour
{
    /// <summary>
    /// Set in InitSlot. Every press path and ApplyValue read it, so InitSlot must run first.
    /// </summary>
    private BadgeManager Bmanager;

    //Will be true if the slot has been previously unlocked
    public bool Selected, Unlocked, OnTuto;
    public GameObject BadgeSlot, ConfetiPrefab, ConfetiInstance, DescText;
    /// <summary>
    /// BadgeType runs from 1 to 18, matching the switch cases below, and indexes UnlockedTags as
    /// BadgeType-1. BadgeValue is overwritten by the manager's price only for unlocked slots.
    /// </summary>
    public int BadgeType, BadgeValue;
    /// <summary>
    /// LockedGift marks a badge that is not unlocked but may be equipped for free. HasRibbon keeps
    /// the selection Mark hidden once a gift ribbon is shown.
    /// </summary>
    private bool Pressed, CanPress, LockedGift, HasRibbon;

    private bool autoShowInfoCard; //In order to persuade the player to select all equippable free badges

    string Title;
    public Text BadgeValueText;
    public TextMeshProUGUI TitleText;
    public Sprite Wild, Double, Pill, Chomp, Tank, Punch, GetLucky, Quad, Shield, GoodBoy, Bouncing, Knuckles;
    public Sprite CreditCard, Stack, Lifesaver, Cutter, Pinball, BigBoom, MySprite;
    public Image Mark, BadgeSlotImg;
    public AudioClip Swipe, Pop;
    private Color PriceColor;
    /// <summary>
    /// Static, so all slots share the panel subtitle that is restored when nothing is highlighted.
    /// </summary>
    private static string DefaultTitle;
    /// <summary>
    /// LoopConfeti decides whether ConfetiOn schedules itself again. OnBadgeTuto is set only by
    /// PutUnlockCandy for badge 5 on the matching FirstRun value.
    /// </summary>
    private bool LoopConfeti, OnBadgeTuto;
    private animateSingleplayerIntro Intro;

    public void InitSlot() 
    {
        Bmanager = Camera.main.GetComponent<BadgeManager>();
        PriceColor = Color.white;

        if( DefaultTitle != Bmanager.BadgePanelSubtitle)
        {
            DefaultTitle = Bmanager.BadgePanelSubtitle;
        }

        // ApplyValue is deferred by 0.1 s through Invoke, while CanPress is enabled at once.
        Invoke("ApplyValue", 0.1f);
        CanPress = true;
    }

    /// <summary>
    /// Marks the slot unlocked and reruns ApplyValue, so the real sprite and price replace the
    /// locked look.
    /// </summary>
    public void ShowPurchasedBadge()
    {
        Unlocked = true;
        Invoke("ApplyValue", 0.1f);
    }

    public void ChangePriceColor(Color c)
    {
        PriceColor = c;
    }

    public void BadgePress()
    {
        Pressed = true;
    }

    /// <summary>
    /// Acts only when BadgePress was seen on this slot and CanPress is true. Exit clears Pressed,
    /// so leaving the slot before release cancels the press.
    /// </summary>
    public void BadgeRelease()
    {
        if(Pressed && CanPress)
        {
            // A parent offset above 10 units means the release ended a swipe. For example, a panel
            // at x -35 returns here without selecting, and Pressed is not cleared on this path.
            if(Mathf.Abs(transform.parent.localPosition.x) > 10) //Slot panel is being dragged!!!
            {
                return;
            }

            Bmanager.LiftBadgeSlot(0);
            Bmanager.BadgePressed(BadgeType);

            if(Unlocked || LockedGift) //Player has the badge enabled or free (UI only)
            {
                bool ShouldFlash = true;
                
                // A tutorial press skips all the logic below. It equips the badge for free and
                // clears OnTuto, so only the first press counts as the tutorial one.
                if(OnTuto)
                {
                    AudioManager.Instance.PlaySingle(Pop);
                    EquipTutoBadge();
                    OnTuto = false;
                    return;
                }

                // The tag for a newly unlocked badge is cleared and saved on its first press, and
                // the info card is queued to open at the end unless this press deselects.
                if(DataControl.Instance.UnlockedTags[BadgeType-1])
                {
                    DataControl.Instance.UnlockedTags[BadgeType-1] = false;
                    DataControl.Instance.SaveData();
                    autoShowInfoCard = true;
                }
                // Deselecting refunds only paid badges. For example, BadgeValue 3 with
                // PointsToSpend 2 gives 5.
                if(Selected)
                {
                    AudioManager.Instance.PlaySingle(Pop);
                    Bmanager.RemoveBadge(BadgeType);
                    
                    if(!DataControl.Instance.FreeOrOwnedBadge(BadgeType))
                    {
                        Bmanager.PointsToSpend += BadgeValue;
                        Bmanager.UpdatePointsToSpend();
                    }

                    autoShowInfoCard = false;
                    Selected = false;

                    Mark.color = new Color(1,1,1,0);
                    BadgeValueText.color = Color.clear;
                    LeanTween.moveLocalY(BadgeSlot, 0 , .2f).setEase(LeanTweenType.easeOutBack);
                    
                    TitleText.text = DefaultTitle;
                    DescText.SetActive(true);
                    Bmanager.ShowMoreInfoBtn(false, 0);
                }
                else if((BadgeValue <= Bmanager.PointsToSpend && Bmanager.NumOfBadges < DataControl.Instance.MaxBadges) || 
                        (DataControl.Instance.FreeOrOwnedBadge(BadgeType) && Bmanager.NumOfBadges < DataControl.Instance.MaxBadges))
                {
                    // Selected when there is room and the badge is either affordable or
                    // free/owned. For example, value 4, 4 points and 2 of 3 slots used gives 0
                    // points left and 3 badges.
                    AudioManager.Instance.PlaySingle(Pop);
                    Selected = true;
                    
                    // The ribbon already marks gift badges, so the Mark stays hidden for them.
                    if(!HasRibbon) Mark.color = new Color(1,1,1,1);

                    BadgeValueText.color = Color.white;

                    if(!DataControl.Instance.FreeOrOwnedBadge(BadgeType))
                    {
                        Bmanager.PointsToSpend -= BadgeValue;
                        Bmanager.UpdatePointsToSpend();
                    }
                    else
                    {
                       // Free or owned badges show a localized label in place of the price.
                       BadgeValueText.text= LangManager.instance.GetText(DataControl.Instance.OwnedBadge(BadgeType) ? "OwnedCaps" : "FreeCaps");
                    }

                    LeanTween.moveLocalY(BadgeSlot, 40 , .2f).setEase(LeanTweenType.easeOutBack);
                    Bmanager.AddBadge(BadgeType);
                    TitleText.text = Title;
                    DescText.SetActive(false);
                    Bmanager.ShowMoreInfoBtn(true, BadgeType, GetSprite());
                }
                else if(DataControl.Instance.MaxBadges <= Bmanager.NumOfBadges)
                {
                    // The slots are full, so the badge is shown and described but stays down at y
                    // 0, and the manager warns about space.
                    AudioManager.Instance.PlaySingle(Pop);
                    LeanTween.moveLocalY(BadgeSlot, 0 , .2f).setEase(LeanTweenType.easeOutBack);
                    TitleText.text = Title;
                    DescText.SetActive(false);
                    Bmanager.ShowMoreInfoBtn(true, BadgeType, GetSprite());
                    Bmanager.NoSpaceWarning();
                }
                else
                {
                    // Reached only when points are too few. The slot rises with its price in red,
                    // but nothing is equipped or charged.
                    AudioManager.Instance.PlaySingle(Swipe);

                    LeanTween.moveLocalY(BadgeSlot, 40 , .2f).setEase(LeanTweenType.easeOutBack);
                    BadgeValueText.color = Color.red;
                    TitleText.text = Title;
                    DescText.SetActive(false);
                    Bmanager.ShowMoreInfoBtn(true, BadgeType, GetSprite());
                }

                // ShouldFlash stays true on every path that reaches this line, so
                // CallBadgeUnlockDesc(0) follows each unlocked or gift press.
                if(ShouldFlash) Bmanager.CallBadgeUnlockDesc(0);

                if(autoShowInfoCard)
                {
                    // Runs only after a first press on a newly unlocked badge that was selected or
                    // previewed.
                    Bmanager.MoreInfoBtnPress(0.4f);
                    autoShowInfoCard = false;
                }
            }
            else if(Bmanager.CanLiftSlot)
            {
                    // Locked, non-gift badges only get a preview. They pass their own type rather
                    // than 0 to the description call and equip nothing.
                    Bmanager.CallBadgeUnlockDesc(BadgeType); //Display badge desc for UNAVAILABLE badges

                    LeanTween.moveLocalY(BadgeSlot, 40 , .2f).setEase(LeanTweenType.easeOutBack);
                    TitleText.text = Title;
                    DescText.SetActive(false);
                    Bmanager.ShowMoreInfoBtn(true, BadgeType, GetSprite());
            }
        }

        // Each completed release clears Pressed and stops the confetti loop. A running ConfetiOn
        // ends at its next LoopConfeti check.
        Pressed = false;
        LoopConfeti = false;
    }

    /// <summary>
    /// Lowers this slot when another slot T is pressed. The y &gt; 20 test, halfway between 0 and
    /// 40, also catches a slot still rising. T 0 means no slot, and then the default title and text
    /// come back.
    /// </summary>
    public void CheckDeHighlight(int T)
    {
        if(!Selected)
        {
            if(BadgeSlot.transform.localPosition.y > 20 && BadgeType != T) //Bottom = 0, Top = 40
            {
                DeHighlight();
                if(T.Equals(0))
                {
                    TitleText.text = DefaultTitle;
                    DescText.SetActive(true);
                    Bmanager.ShowMoreInfoBtn(false, 0);
                }
            }
        }
    }

    public void CheckRemove(int Type)
    {
        if(Type == BadgeType)
        {
            // Works like a silent deselect: it refunds paid badges but plays no sound and leaves
            // the title alone.
            ForceRemove();
        }
    }

    public void ForceRemove()
    {
        Bmanager.RemoveBadge(BadgeType);
        if(!DataControl.Instance.FreeOrOwnedBadge(BadgeType))
        {
            Bmanager.PointsToSpend += BadgeValue;
            Bmanager.UpdatePointsToSpend();
        }
         
        Selected = false;
        Mark.color = new Color(1,1,1,0);
        BadgeValueText.color = new Color(1,1,1,0);
        LeanTween.moveLocalY(BadgeSlot, 0 , .2f).setEase(LeanTweenType.easeOutBack);
    }

    public void Exit()
    {
        Pressed = false;
    }

    /// <summary>
    /// Only visual: Selected and the points are left unchanged.
    /// </summary>
    public void DeHighlight()
    {
        LeanTween.moveLocalY(BadgeSlot, 0 , .2f).setEase(LeanTweenType.easeOutBack);
        BadgeValueText.color = new Color(1,1,1,0);
    }

    //
    //  Confeti ON at the end of the unlock animation
    //
    private void OnEnable()
    {
        // Resumes the pulse if PutUnlockCandy started it while this object was inactive or
        // disabled.
        if(LoopConfeti)StartCoroutine("ConfetiOn");
    }

    private void OnDisable()
    {
        // A coroutine stopped mid-pulse could leave the confetti showing or the slot scaled, so
        // both are reset here.
        if(LoopConfeti)
        {
            StopCoroutine("ConfetiOn");
            ConfetiInstance.SetActive(false);
            BadgeSlot.transform.localScale = Vector3.one;
        }
    }

    public void PutUnlockCandy()
    {
            // The confetti is created as a child of this slot. The loop flag is set before
            // starting, so OnEnable can start it later if the object is inactive now.
            ConfetiInstance = Instantiate(ConfetiPrefab, transform.position, Quaternion.identity);
            ConfetiInstance.transform.parent = transform;

            LoopConfeti = true;

            if(BadgeType.Equals(5)) //Tank badge
            {
                if (PlayerPrefs.GetInt("FirstRun", 0).Equals(2)) //First run + first Chest
                {
                    OnBadgeTuto = true;
                    Intro = Camera.main.GetComponent<animateSingleplayerIntro>();
                }
            }

            if(gameObject.activeInHierarchy)StartCoroutine("ConfetiOn");
    }

    private IEnumerator ConfetiOn()
    {
        // One cycle lasts about 2.3 s: wait 1.4 s, pulse to 1.1 scale and back, show confetti 0.1
        // s later for 0.8 s, then start again while LoopConfeti holds.
        yield return new WaitForSeconds(1.4f);
        if(!LoopConfeti) yield break;
        if(OnBadgeTuto) Intro.LoopFakeTankIconScale();

        LeanTween.scale(BadgeSlot, new Vector3(1.1f, 1.1f, 1.1f), .1f).setRepeat(2).setLoopPingPong();

        yield return new WaitForSeconds(0.1f);
        ConfetiInstance.SetActive(true);

        yield return new WaitForSeconds(0.8f);
        ConfetiInstance.SetActive(false);

        if(LoopConfeti)StartCoroutine("ConfetiOn");
    }

    public void EquipTutoBadge()
    {
        // Returns at once if already equipped. Otherwise it records the type as free, with no
        // duplicate added, equips it without points, and clears and saves its unlocked tag.
        if(Selected)
        {
            return;
        }

        if(!DataControl.Instance.FreeBadgeTypes.Contains(BadgeType))
        {
            DataControl.Instance.FreeBadgeTypes.Add(BadgeType); 
        }

        AudioManager.Instance.PlaySingle(Pop);
        Selected = true;

        Mark.color = new Color(1,1,1,1);

        BadgeValueText.text= LangManager.instance.GetText("FreeCaps");

        LeanTween.moveLocalY(BadgeSlot, 40 , .2f).setEase(LeanTweenType.easeOutBack);
        Bmanager.AddBadge(BadgeType);
        TitleText.text = Title;
        DescText.SetActive(false);
        Bmanager.ShowMoreInfoBtn(true, BadgeType, GetSprite());

        DataControl.Instance.UnlockedTags[BadgeType-1] = false;
        DataControl.Instance.SaveData();

        Pressed = false;
        LoopConfeti = false;
    }
    //
    //  FUNCTIONS HOLD BADGE VALUES AND NAMES (MULTI LANG)
    //
    
    private void ApplyValue()
    {
        // Picks the title and sprite for BadgeType. Each title is prefixed with a TextMeshPro
        // sprite tag. An unlocked slot shows the sprite directly, and a locked one keeps it in
        // MySprite. An unknown type leaves Title and the sprite as they were.
        BadgeSlotImg = BadgeSlot.GetComponent<Image>();

        switch (BadgeType)
        {
            case 1:
                Title = "<sprite=0> "+LangManager.instance.GetText("WildCardTitle");
                if(Unlocked)BadgeSlotImg.sprite = Wild;
                else MySprite = Wild;
                break;

            case 2:
                Title = "<sprite=1> "+LangManager.instance.GetText("DoubleTitle");
                if(Unlocked)BadgeSlotImg.sprite = Double;
                else MySprite = Double;
                break;

            case 3:
                Title = "<sprite=0> "+LangManager.instance.GetText("FirstAidTitle");
                if(Unlocked)BadgeSlotImg.sprite = Pill;
                else MySprite = Pill;
                break;

            case 4:
                Title = "<sprite=0> "+LangManager.instance.GetText("ChompTitle");
                if(Unlocked)BadgeSlotImg.sprite = Chomp;
                else MySprite = Chomp;
                break;
            
            case 5:
                Title = "<sprite=0> "+LangManager.instance.GetText("TankTitle");
                if(Unlocked)BadgeSlotImg.sprite = Tank;
                else MySprite = Tank;
                break;

            case 6:
                Title = "<sprite=0> "+LangManager.instance.GetText("PunchTitle");
                if(Unlocked)BadgeSlotImg.sprite = Punch;
                else MySprite = Punch;
                break;

            case 7:
                Title = "<sprite=0> "+LangManager.instance.GetText("LuckyTitle");
                if(Unlocked)BadgeSlotImg.sprite = GetLucky;
                else MySprite = GetLucky;
                break;

            case 8:
                Title = "<sprite=1> "+LangManager.instance.GetText("QuadTitle");
                if(Unlocked)BadgeSlotImg.sprite = Quad;
                else MySprite = Quad;
                break;

            case 9:
                Title = "<sprite=0> "+LangManager.instance.GetText("ShieldTitle");
                if(Unlocked)BadgeSlotImg.sprite = Shield;
                else MySprite = Shield;
                break;

            case 10:
                Title = "<sprite=0> "+LangManager.instance.GetText("GoodBoyTitle");
                if(Unlocked)BadgeSlotImg.sprite = GoodBoy;
                else MySprite = GoodBoy;
                break;

            case 11:
                Title = "<sprite=0> "+LangManager.instance.GetText("BouncingTitle");
                if(Unlocked)BadgeSlotImg.sprite = Bouncing;
                else MySprite = Bouncing;
                break;

             case 12:
                Title = "<sprite=0> "+LangManager.instance.GetText("KnuckleTitle");
                if(Unlocked)BadgeSlotImg.sprite = Knuckles;
                else MySprite = Knuckles;
                break;

            case 13:
                Title = "<sprite=1> "+LangManager.instance.GetText("CreditTitle");
                if(Unlocked)BadgeSlotImg.sprite = CreditCard;
                else MySprite = CreditCard;
                break;

            case 14:
                Title = "<sprite=1> "+LangManager.instance.GetText("FatBurnerTitle");
                if(Unlocked)BadgeSlotImg.sprite = Stack;
                else MySprite = Stack;
                break;

            case 15:
                Title = "<sprite=1> "+LangManager.instance.GetText("LifeSaverTitle");
                if(Unlocked)BadgeSlotImg.sprite = Lifesaver;
                else MySprite = Lifesaver;
                break;

            case 16:
                Title = "<sprite=1> "+LangManager.instance.GetText("CutterTitle");
                if(Unlocked)BadgeSlotImg.sprite = Cutter;
                else MySprite = Cutter;
                break;

            case 17:
                Title = "<sprite=0> "+LangManager.instance.GetText("PinballTitle");
                if(Unlocked)BadgeSlotImg.sprite = Pinball;
                else MySprite = Pinball;
                break;

            case 18:
                Title = "<sprite=1> "+LangManager.instance.GetText("BigBoomTitle");
                if(Unlocked)BadgeSlotImg.sprite = BigBoom;
                else MySprite = BigBoom;
                break;
            
            default:
            break;
        }

        // Locked slots keep the BadgeValue set on the component.
        if(Unlocked) BadgeValue = Bmanager.GetBadgePrice(BadgeType);

        // Free types show their real sprite even while locked, flagged as LockedGift, and always
        // get a ribbon under BadgeSlot.
        if(DataControl.Instance.FreeBadgeTypes.Contains(BadgeType))
        {
            if(!Unlocked)//Display the badge for real but free equipping
            {
                BadgeSlotImg.sprite = MySprite;
                LockedGift = true;
            }

            Instantiate(Bmanager.GiftRibbonPrefab, BadgeSlot.transform);
            HasRibbon = true;
        }

        // Resizes the image to the sprite just assigned.
        BadgeSlotImg.SetNativeSize();
        BadgeValueText.text = BadgeValue.ToString();
    }

    /// <summary>
    /// Uses the same type-to-sprite mapping as ApplyValue but ignores Unlocked. It returns null for
    /// a type outside 1 to 18.
    /// </summary>
    private Sprite GetSprite()
    {
        switch (BadgeType)
        {
            case 1:
                return Wild;

            case 2:
                return Double;

            case 3:
                return Pill;

            case 4:
                return Chomp;
            
            case 5:
                return Tank;
            
            case 6:
                return Punch;

            case 7:
                return GetLucky;

            case 8:
                return Quad;
            
            case 9:
                return Shield;
            
            case 10:
                return GoodBoy;
            
            case 11:
                return Bouncing;

             case 12:
                return  Knuckles;
            
            case 13:
                return CreditCard;
            
            case 14:
                return Stack;
            
            case 15:
                return Lifesaver;
            
            case 16:
                return Cutter;

            case 17:
                return Pinball;
            
            case 18:
                return BigBoom;

            default: return null;
        }
    }

    public void EquipFreeBadgeFromAd()
    {
        // Adds the type to the free list, shows the real sprite if locked and adds the ribbon.
        DataControl.Instance.FreeBadgeTypes.Add(BadgeType);

        if(!Unlocked)
        {
            BadgeSlotImg.sprite = MySprite;
            LockedGift = true;
        }

        // Presses stay blocked for 0.3 s until AdCompletedCo equips the badge.
        CanPress = false;
        Invoke("AdCompletedCo", 0.3f); 
        Instantiate(Bmanager.GiftRibbonPrefab, BadgeSlot.transform);
        HasRibbon = true;
    }

    private void AdCompletedCo()
    {
        // Equips without touching PointsToSpend, since the badge is now free, then allows presses
        // again.
        Selected = true;
        BadgeValueText.color = Color.white;
        BadgeValueText.text= LangManager.instance.GetText("FreeCaps");

        LeanTween.moveLocalY(BadgeSlot, 40 , .2f).setEase(LeanTweenType.easeOutBack);
        Bmanager.AddBadge(BadgeType);
        TitleText.text = Title;
        DescText.SetActive(false);
        Bmanager.ShowMoreInfoBtn(true, BadgeType, GetSprite());

        CanPress = true;
    }
}
