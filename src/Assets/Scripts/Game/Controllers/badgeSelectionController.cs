/*
 * A badge button in the in-game badge bar: it takes taps, starts the badge's behaviour, runs its
 * cooldown timer, bounces it as a reminder, and hides it when locked. Start caches the scene
 * references and GameStarted then makes the badge selectable and sets Delay through InitTimer.
 * badgeClickUp checks game state and badge type, then either toggles the two punch badges (6 and
 * 12) or greys the badge out and calls ReviveBadge. ReviveBadge waits, fills Timer over Delay,
 * then re-enables the badge and restarts the reminder loop. The punch badges share state through
 * the static touchController.Punch.
 */
using UnityEngine;
using UnityEngine.UI;

public class badgeSelectionController : MonoBehaviour {

	bool selected;
	public bool selectable; 
    public bool Used;
	public bool ConfirmUse;
	public bool LuckyRolledTank;
	public bool Locked;
	public bool LuckyRolledGoodBoy;
    public bool LuckyShield;
	float ReminderTime = 15;
	public int TimesUsed;
    
	public Text BvText;
	public UnityEngine.UI.Image Timer;	
	public UnityEngine.UI.Image MyImg;
	gameConstructor GameConstructorScript;
	BadgeManager Bmanager;
	BadgeBehavior BadgeB;
	public AudioClip BadgeUsed;
	public AudioClip BadgeUp;

    public float Delay;
    private float f;
	void Start () 
	{   MyImg = GetComponent<UnityEngine.UI.Image> ();
		GameConstructorScript = Camera.main.GetComponent<gameConstructor>();
		Bmanager = Camera.main.GetComponent<BadgeManager>();
		BadgeB = GetComponent<BadgeBehavior>();
		// TimesUsed goes from its starting value (0 unless set in the Inspector) to 1 here, so
		// useFactor's TimesUsed - 1 counts only uses made after Start.
		TimesUsed++;
		BvText.text = string.Empty;  
	}

	void OnDestroy() {
		LeanTween.cancel (gameObject);
	}

	/// <summary>
	/// Locked or inactive badges stay unselectable. For the listed types the first reminder is
	/// staggered by slot: slot 3 fires at 15 + 0.3 = 15.3 seconds.
	/// </summary>
	public void GameStarted(int SlotNum, float CooldownMultiplier)
	{   if((Locked)|| (!gameObject.activeSelf))
		{ return; }
		selectable = true;
		int BadgeT = BadgeB.BadgeType;
		if(BadgeT.Equals(1)||BadgeT.Equals(3)||BadgeT.Equals(4)||BadgeT.Equals(5)||BadgeT.Equals(6)||BadgeT.Equals(7)||BadgeT.Equals(9)||BadgeT.Equals(10)||BadgeT.Equals(11)||BadgeT.Equals(12)||BadgeT.Equals(17))
		{ Invoke("SelectableReminder",ReminderTime +(SlotNum*0.1f));
		}
		InitTimer(BadgeT, CooldownMultiplier);
	}

	/// <summary>
	/// The badge rises 60 units and ReminderBack drops it again. It then reschedules itself every
	/// ReminderTime seconds unless a call is already pending, so it repeats until CancelInvoke
	/// stops it. It also forces selectable back on.
	/// </summary>
	void SelectableReminder()
	{
        if (MyImg.sprite == null)
        { return; }
        if (!selectable)
        { selectable = true; }

        LeanTween.moveLocalY(gameObject, 60, 0.3f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(ReminderBack);
		if(!IsInvoking("SelectableReminder"))
		{ Invoke("SelectableReminder",ReminderTime); }
	}

	void ReminderBack()
	{
        LeanTween.moveLocalY(gameObject, 0, 0.2f).setEase(LeanTweenType.easeOutBounce); }

	public void BadgeClickDown()
	{
		selected = true;
	}

 /// <summary>
 /// Debounce flag: a second release within 0.5 seconds of the last accepted one is ignored.
 /// </summary>
 bool CanPress = true;
 void CanPressAgain()
 { CanPress = true; }
	
	public void badgeClickUp()
	{
		if(!MyImg.sprite)
		{ return; }
		if(!CanPress)
		{ return; }
		CanPress = false;
		Invoke("CanPressAgain", 0.5f);

		if((GameConstructorScript.DoneB)&&(!GameConstructorScript.badgesAreSelectable))
		{ return;}
		
		if(GameConstructorScript.onTrapTuto)
		{ GameConstructorScript.Blob.PopScale(); return; }
		// Before the game starts, a tap edits the bar instead of using the badge. Locked badges
		// show the unlock description and others are removed from the bar, except while a
		// multiplayer bet is in progress.
		if(!GameConstructorScript.GameHasStarted)
		{ if(gameConstructor.IsMultiplayer)
			{ if(GameConstructorScript.BetC.Betting)
				{ return;}
		    }
		    if(Locked)
			{ Bmanager.CallBadgeUnlockDesc(-1);}
			else
			{ Bmanager.RemoveFromBar(BadgeB.BadgeType); }
			AudioManager.Instance.AudioTouch();
			return;
		}
		int BadgeType = BadgeB.BadgeType;
		// Types 2, 8, 13, 14, 15, 16 and 18 are never activated by a tap here.
		if(!GameConstructorScript.GameHasStarted || Locked ||BadgeType.Equals(13)||BadgeType.Equals(14)||BadgeType.Equals(15) || BadgeType.Equals(2) || BadgeType.Equals(8) || BadgeType.Equals(16) || BadgeType.Equals(18) )
		{   return; }
		// Tank types 5, 11 and 17 cannot be used while a tank is already out or requested.
		if(BadgeType.Equals(5)||BadgeType.Equals(11) || BadgeType.Equals(17))
		{ if(GameConstructorScript.TankOut || Bmanager.IsTankRequested)
		     {  return;   }
	    }
		if(GameConstructorScript.Shielded)
		{ if(BadgeType.Equals(9))
		  { return; }
		}
		// selected is set by BadgeClickDown and cleared by BadgeClickExit, so a release counts
		// only if the press began on this badge and the pointer stayed on it.
		if(selected && selectable)
		{   selected = false;
			if(BadgeType.Equals(1)) //Saver
			{   AudioManager.Instance.PlaySingle(BadgeUsed);
				MyImg.color = new Color(0.4f,0.4f,0.4f,1);
				selectable = false;
				BadgeB.StartBehavior();
			}
            else if (BadgeType.Equals(6) || BadgeType.Equals(12))
            {   if (!ConfirmUse)
				 {  AudioManager.Instance.PlaySingle(BadgeUp);
                    if(BadgeType == 6)
                    {if(touchController.Punch == 2)//close other punch, that wasn't selected
                       {GameConstructorScript.KnuckleObj.GetComponent<badgeSelectionController>().ClosePunch();}
                    }
                    if(BadgeType == 12)
                    { if(touchController.Punch == 1)
                       {GameConstructorScript.PunchObj.GetComponent<badgeSelectionController>().ClosePunch();}
                    }
					LeanTween.moveLocalY(gameObject, 45, 0.3f).setEase(LeanTweenType.easeOutCirc);
 				 	ConfirmUse = true;
				    BvText.text = LangManager.instance.GetText("On");
					BadgeB.StartBehavior();
					if(IsInvoking("SelectableReminder"))
					{CancelInvoke("SelectableReminder");}
				}
				else
				{ AudioManager.Instance.PlaySingle(BadgeUp);
					LeanTween.moveLocalY(gameObject, 0, 0.3f).setEase(LeanTweenType.easeOutCirc);
					ConfirmUse = false;
				    BvText.text = string.Empty;
					touchController.Punch = 0;
					if(!IsInvoking("SelectableReminder"))
                    { Invoke("SelectableReminder",ReminderTime); }
				}              
            }
			else
			{ //gravity, slingshot, tank, Goodboy, Wild
				MyImg.color = new Color(0.4f,0.4f,0.4f,1);
				selectable = false;
				BadgeB.StartBehavior();
				// Tank badges only flag IsTankRequested and start no cooldown here. A lucky-rolled
				// tank also skips the cooldown, and that flag is cleared after one use.
				if(BadgeB.BadgeType.Equals(5) || BadgeB.BadgeType.Equals(11) || BadgeB.BadgeType.Equals(17))//IS TANK
				{Bmanager.IsTankRequested = true;}
				else
				{ if(!LuckyRolledTank)//lucky trap doesn't set a timer
				  {ReviveBadge();}
				}
				if(LuckyRolledTank)
				{ LuckyRolledTank = false; }
				Used = true;
				TimesUsed++;
			}
		}
		else if(!selectable && GameConstructorScript.GameHasStarted) //reactivates punch when you press on it instead of punching through
		{   if(BadgeType.Equals(6) ||  BadgeType.Equals(12))
		    { MyImg.color = new Color(1,1,1,1);
			  selectable = true;
			  if(BadgeType.Equals(6))
			  { touchController.Punch = 0;}
            }
		}
			
	}

    public void SaverUsed()
    {if(selectable)
	 { MyImg.color = new Color(0.6f, 0.6f, 0.6f, 1);
				selectable = false;
				BadgeB.StartBehavior();
				
	}}

	public void WildUsed()
	{ if( MyImg.sprite != null)
	  { ReviveBadge(); }
	  // Baikoins are deducted only on the first use, and not at all when badge 1 is free or owned.
	  if(!Used)
	  {	if(!DataControl.Instance.FreeOrOwnedBadge(1))
		{ DataControl.Instance.AddBaikoins (- BadgeB.BadgeValue);}
	    Used = true;
	    BadgeB.BadgeUsed = true;
	  }
	  TimesUsed++;
	  if(gameConstructor.IsMultiplayer)
	  {MultiplayerController.Instance.SendBadgeUsedMessage(1);}

	}

    /// <summary>
    /// Knuckles cost 30 points and a plain punch costs 15. The score text is refreshed straight
    /// away.
    /// </summary>
    public void PunchUsed(bool IsKnucles)
    {if (IsKnucles)//eknuckleimgbtn
        { touchController.score -= 30; }
        else//egamepunchimgbtn
        { touchController.score -= 15; }

        GameConstructorScript.gameScore.text = touchController.score + string.Empty;
    }

    public void ClosePunch()
    {
        LeanTween.moveLocalY(gameObject, 0, 0.3f).setEase(LeanTweenType.easeOutCirc);
        ConfirmUse = false;
        BvText.text = string.Empty;
    }

		
	void KillSaver()
	{Destroy(gameObject);}
	
		
	public void BadgeClickExit()
	{
		selected = false;}

	public void ReviveTankB()
	{ if( MyImg.sprite != null)
	  { ReviveBadge(); }
	}

	public void CutterDelay()
	{ MyImg.color = new Color(0.4f,0.4f,0.4f,1);
				selectable = false;
      if( MyImg.sprite != null)
	  { ReviveBadge(); }
	}

	/// <summary>
	/// Two-stage cooldown: an idle wait of Skip seconds, then Timer fills from 0 to 1 over Delay.
	/// Skip is 25.3 for type 9, 26.3 with LuckyShield, 5.3 for type 18 and 30.3 for a lucky good
	/// boy. Either stage stops at game over and leaves the badge greyed.
	/// </summary>
	void ReviveBadge()
	{if(IsInvoking("SelectableReminder"))
	 {CancelInvoke("SelectableReminder");}
	 
	 float Skip = 0.3f;
	 if(BadgeB.BadgeType == 9 || LuckyShield)
	 { Skip += 25f; }
     else if (BadgeB.BadgeType == 18)
     { Skip += 5f; }
	 else if(LuckyRolledGoodBoy)
	 { Skip += 30; LuckyRolledGoodBoy = false; }//for good boys
     if(LuckyShield)
     { Skip ++; LuckyShield = false; }

	 LeanTween.value(gameObject, 0, 1, Skip).setOnComplete( () => 
	  {  if(GameConstructorScript.OnGameOver())
		  {return;} 
         Timer.fillAmount = 0;
		Timer.color = Color.white;
		  LeanTween.value(gameObject, 0, 1, Delay)
		           .setOnUpdate( (float Fill) => { Timer.fillAmount = Fill;})
		           .setOnComplete( () => 
				   {  if(GameConstructorScript.OnGameOver())
					  {return;} 
					  MyImg.color = new Color(1,1,1,1);
					  Timer.color = Color.clear;
                      selectable = true;
					  // SelectableReminder bounces the badge at once and schedules its own repeat,
					  // so the check below rarely finds nothing pending.
					  SelectableReminder();
				      if(!IsInvoking("SelectableReminder"))
                      {   Invoke("SelectableReminder",ReminderTime); } 
				   });
	  }
	 );
	 
	}

	/// <summary>
	/// If the badge is locked and b is false, it shrinks away before hiding. Otherwise it hides at
	/// once when b is true or it has no sprite. An unlocked badge with a sprite and b false stays
	/// visible.
	/// </summary>
	public void CheckLock(bool b)
	{if((Locked) && b == false)
	 {LeanTween.scale(gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(EndLockHide);
	 }
     else
     {if(((MyImg) && MyImg.sprite == null)|| b == true)
	 {EndLockHide();}
     }   
	}

	void EndLockHide()
	{   gameObject.SetActive(false);
		Timer.gameObject.SetActive(false);
	}

	public void WildOnWordPressed()
	{
		MyImg.color = new Color(1,1,1,1);
		selectable = true;
	}
	
	/// <summary>
	/// Types not in the switch keep their current Delay. A multiplier below 0.99 shortens the
	/// cooldown (90 × 0.8 = 72), while larger values never lengthen it.
	/// </summary>
	public void InitTimer(int type, float multiplier)
	{   //since default fill method is clockwise, it's not standard for us
		Timer.type = Image.Type.Filled;
		Timer.fillOrigin = 2;

		switch(type)
		{ case 1:
			Delay = 30;
			break;//saver
         case 3:
            Delay = 60;
			break;//gravity       
         case 4:
			Delay = 90;
			break;//slingshot
	     case 5:
			Delay = 90;//tank
			break;
         case 7:
			Delay = 20;
			break;//wormhole
         case 9:
			Delay = 90;//buuble
			break;
		 case 10:
			Delay = 120;//pausins
			 break;
		 case 11:
			Delay = 90;
			 break;	//professional tank
		 case 16:
			Delay = 60;
			 break;	//headphones
		 case 17:
			Delay = 120;
			 break;	//interruptor
		}
		if(multiplier < 0.99f)
		{ Delay *= multiplier; }

	}

    /// <summary>
    /// Returns the cooldown time spent so far: with Delay 60 and TimesUsed 3 the result is 60 × 2 =
    /// 120. It returns 0 while Used is false.
    /// </summary>
    public float useFactor()
    {
        if (Used)
        { f = Delay * (TimesUsed - 1); }
        else
        { f = 0; }
        return f;
    }
}
