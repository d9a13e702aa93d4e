/*
 * Turns a badge number from 1 to 18 into one of the sprites assigned in the inspector. It puts
 * that sprite on this object's Image and on the selection controller's timer image, stores the
 * number and price on the sibling BadgeBehavior, and for some numbers hands this GameObject to the
 * main camera's gameConstructor. Start caches the component references that checkBadgeName and
 * IamCoinAndActive rely on, so it must run before either is called. GetBadgeSprite does the same
 * lookup with no side effects, and SetOpBadge uses it to fill a separate image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class fillBadges : MonoBehaviour
{
    /// <summary>
    /// One sprite per badge number, in the order of the switch cases below.
    /// </summary>
    public Sprite Wild;
    public Sprite Double;
    public Sprite FirstAid;
    public Sprite Chomp;
    public Sprite Tank;
    public Sprite Punch;
    public Sprite GetLucky;
    public Sprite Quad;
    public Sprite Shield;
    public Sprite GoodBoy;
    public Sprite Bouncing;
    public Sprite Knuckles;
    public Sprite CreditCard;
    public Sprite Stack;
    public Sprite Lifesaver;
    public Sprite Cutter;
    public Sprite Pinball;
    public Sprite BigBoom;


    /// <summary>
    /// Filled in Start from components on this GameObject, except GameC, which comes from the main
    /// camera.
    /// </summary>
    private BadgeBehavior BadgeB;
    private badgeSelectionController BsController;
    private gameConstructor GameC;
    private Image MyImg;
    private Image TimerImg;

    /// <summary>
    /// Set only by SetOpBadge and kept apart from this object's own Image.
    /// </summary>
    public Image opBadgeImg;




    // Start is called before the first frame update
    void Start()
    {
        BadgeB = GetComponent<BadgeBehavior>();
        // Needs a camera tagged as main that carries a gameConstructor, or later writes to GameC
        // will fail.
        GameC = Camera.main.GetComponent<gameConstructor>();
        BsController = GetComponent<badgeSelectionController>();
        MyImg = GetComponent<Image>();
        // Reading Timer from the controller means both images get the same sprite each time a
        // badge is set.
        TimerImg = BsController.Timer;
    }



    /// <summary>
    /// Numbers outside 1 to 18 fall to default and leave both sprites as they were, yet the type,
    /// price, white colour and pop-in animation after the switch still apply.
    /// </summary>
    public void checkBadgeName(int Type , int price)
    {
        switch (Type)
        {
            case 1:
                MyImg.sprite = Wild;
                TimerImg.sprite = Wild;
                break;
            case 2:
                MyImg.sprite = Double;
                TimerImg.sprite = Double;
                // Numbers 2, 5, 6, 7, 8, 11, 12, 16 and 17 each store this GameObject in their own
                // gameConstructor field; the other numbers only change sprites.
                GameC.DoubleB = this.gameObject;
                break;
            case 3:
                MyImg.sprite = FirstAid;
                TimerImg.sprite = FirstAid;
                break;
           
            
            case 4:
                MyImg.sprite = Chomp;
                TimerImg.sprite = Chomp;
                break;
            case 5:
                MyImg.sprite = Tank;
                TimerImg.sprite = Tank;
                GameC.TankB = this.gameObject;
                break;
            case 6:
                MyImg.sprite = Punch;
                TimerImg.sprite = Punch;
                GameC.PunchObj = this.gameObject;
                break;
            case 7:
                MyImg.sprite = GetLucky;
                TimerImg.sprite = GetLucky;
                GameC.Lucky = this.gameObject;
                break;
            case 8:
                MyImg.sprite = Quad;
                TimerImg.sprite = Quad;
                GameC.QuadB = this.gameObject;
                break;


            case 9:
                MyImg.sprite = Shield;
                TimerImg.sprite = Shield;
                break;
            case 10:
                MyImg.sprite = GoodBoy;
                TimerImg.sprite = GoodBoy;
                break;
            default:
                break;
            case 11:
                MyImg.sprite = Bouncing;
                TimerImg.sprite = Bouncing;
                GameC.BasketB = this.gameObject;
                break;
            case 12:
                MyImg.sprite = Knuckles;
                TimerImg.sprite = Knuckles;
                GameC.KnuckleObj = this.gameObject;
                break;
            case 13:
                MyImg.sprite = CreditCard;
                TimerImg.sprite = CreditCard;
                break;
            case 14:
                MyImg.sprite = Stack;
                TimerImg.sprite = Stack;
                break;
            case 15:
                MyImg.sprite = Lifesaver;
                TimerImg.sprite = Lifesaver;
                // Numbers 15 and 18 both set SaverOnGame and SaverBadge, so whichever was set last
                // owns SaverBadge.
                GameC.SaverOnGame = true;
                GameC.SaverBadge = this.gameObject;
                break;
            case 16:
                MyImg.sprite = Cutter;
                TimerImg.sprite = Cutter;
                GameC.CutB = this.gameObject;
                break;
            case 17:
                MyImg.sprite = Pinball;
                TimerImg.sprite = Pinball;
                GameC.PinballB = this.gameObject;
                break;
            case 18:
                MyImg.sprite = BigBoom;
                TimerImg.sprite = BigBoom;
                GameC.SaverOnGame = true;
                GameC.SaverBadge = this.gameObject;
                break;

        }
        BadgeB.BadgeType = Type;
        BadgeB.BadgeValue = price;
        // White clears any tint so the sprite shows in its own colours.
        MyImg.color = Color.white;
        // The scale drops to half and then tweens back to full over 0.5 seconds; easeOutBack
        // overshoots a little before settling.
        this.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        LeanTween.scale(this.gameObject, new Vector3(1, 1, 1), 0.5f).setEase(LeanTweenType.easeOutBack);

    }

    public void SetOpBadge(int badgeNum)
    {
        this.opBadgeImg.sprite = GetBadgeSprite(badgeNum);
        this.opBadgeImg.color = Color.white;
    }

    /// <summary>
    /// Uses the same numbering as checkBadgeName, but unknown numbers return Wild, so 0 or 19 gives
    /// Wild.
    /// </summary>
    public Sprite GetBadgeSprite(int b)
    {
        switch (b)
        {
            case 1:
            
                return Wild;
            case 2:
              
                return Double;
            case 3:
             
                return FirstAid;

            case 4:
        
                return   Chomp;
            case 5:
   
                return  Tank;
            case 6:
   
                return  Punch;
            case 7:

                return  GetLucky;
            case 8:
             
                return   Quad;


            case 9:

                return   Shield;
            case 10:
    
                return  GoodBoy;
            default:
                return Wild;
            case 11:
 
                return Bouncing;
            case 12:

                return  Knuckles;
            case 13:
      
                return CreditCard;
            case 14:
      
                return  Stack;
            case 15:
    
                return  Lifesaver;
            case 16:
    
                return  Cutter;
            case 17:
    
                return  Pinball;
            case 18:
    
                return  BigBoom;
        }
    }


    /// <summary>
    /// True only when this object is active and its Image shows Quad if quad is true, or Double
    /// otherwise; this compares sprite references, so it depends on checkBadgeName having set that
    /// exact asset.
    /// </summary>
    public bool IamCoinAndActive(bool quad)
    {
        return this.gameObject.activeSelf && MyImg.sprite == (quad ? Quad : Double);
    }
}
