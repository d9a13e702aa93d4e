/*
 * Runs the store screen. Start slides the main panel in, hooks every PurchaseBtnScript under it to
 * this manager, and logs the store opening through DataControl. ChangeSection then switches
 * between three tabs. A purchase is either granted straight through DataControl in debug mode, or
 * handed to PurchaseManager after a short delay, with PurchaseComplete turning the resulting code
 * into button, balance and confetti updates. The error and subscription-confirmation panels share
 * one input-blocking overlay, and their showing flags decide whether the overlay and the restore
 * button may come back. CanChange locks input once the exit starts, and waitingPurchaseCallback
 * allows one purchase in flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps its value across scene loads; when true, Start shows DebugTxt and
	/// BuyBtnPressed grants items at once with no purchase callback.
	/// </summary>
	public static bool PurchaseDebugMode = false;
	public GameObject DebugTxt;

	public RectTransform MainPanel;
	public RectTransform RestoreButton;
	public RectTransform ErrorPanelRect;
	public RectTransform ErrorPanelBtn;
	public RectTransform InputBlockPanel;
	public RectTransform ConfirmPanelRect;
	public Image OffersBtn;
	public Image BadgesBtn;
	public Image BaikoinsBtn;
	public TextMeshProUGUI OffersBtnTxt;
	public TextMeshProUGUI BadgesBtnTxt;
	public TextMeshProUGUI BaikoinsBtnTxt;
	public TextMeshProUGUI CurrentBaikoinsTxt;
	public GameObject OffersPanel;
	public GameObject BadgesPanel;
	public GameObject BaikoinsPanel;

	public MoreBadgeInfoHandler MoreInfo;

	public ParticleSystem ConfetiObj;
	public AudioClip CheersAudio;

	public AudioClip PopIn;
	public AudioClip PopOut;

	/// <summary>
	/// Selected tab: 1 offers, 2 badges, 3 baikoins; Start sets it to 1, so pressing the offers tab
	/// first does nothing.
	/// </summary>
	int CurSection;

	/// <summary>
	/// Id of the running alpha tween on InputBlockPanel, kept so a show can cancel a pending hide
	/// and the other way round.
	/// </summary>
	private int inputBlockAnimId;
	/// <summary>
	/// Set false for good by SceneAnimOut; while false, tab changes and purchases are ignored.
	/// </summary>
	private bool CanChange;
	/// <summary>
	/// Set before a live purchase coroutine starts and cleared by PurchaseComplete; while set,
	/// further buy presses are rejected.
	/// </summary>
	private bool waitingPurchaseCallback;

	private Color ClearGray = new Color(0.7f, 0.7f, 0.7f);
	PurchaseBtnScript[] PurchaseButtons;

	/// <summary>
	/// Reused event payload, cleared on each tab change and given one key naming the opened tab.
	/// </summary>
	private Dictionary<string, object> selectedTab;

	/// <summary>
	/// Read by PurchaseComplete, RestoreTransactionsFinished and the panel-deactivate callbacks so
	/// the overlay and restore button stay put while the other panel is up.
	/// </summary>
	private bool showingConfirmPanel;
	private bool showingErrorPanel;

	/// <summary>
	/// While true, further restore presses only play the touch sound.
	/// </summary>
	private bool Restoring;

	void Start(){
		if (PurchaseDebugMode)
			DebugTxt.SetActive (true);

		// Slides the main panel to y -312 over 0.5 s; SceneAnimOut sends it to -1700.
		LeanTween.moveY(MainPanel, -312, 0.5f).setEase(LeanTweenType.easeOutQuint);
		AudioManager.Instance.PlayEffect3 (PopIn);

		CurSection = 1;
		CanChange = true;

		// The true argument includes inactive children, so buttons on hidden tabs are found and
		// initialized too.
		PurchaseButtons = MainPanel.GetComponentsInChildren<PurchaseBtnScript>(true);

		for(int c = 0; c < PurchaseButtons.Length; c++){
			PurchaseButtons [c].InitBtn (this);
		}

		MoreInfo.GenerateAssets ();

		CurrentBaikoinsTxt.text = DataControl.Instance.TotalScore.ToString ();

		selectedTab = new Dictionary<string, object> ();
		DataControl.Instance.LogStoreEvent (StorePurchaseEvent.StoreOpened, null);
	}
	/// <summary>
	/// The scene change waits for the slide-out's completion callback, and clearing CanChange first
	/// makes repeat presses return early.
	/// </summary>
	public void SceneAnimOut(){
		if (!CanChange)
			return;
		CanChange = false;

		LeanTween.moveY (MainPanel, -1700, 0.5f).setEase(LeanTweenType.easeInQuint).setOnComplete (ChangeScene);
		AudioManager.Instance.PlayEffect3 (PopOut);

		if (RestoreButton.gameObject.activeSelf)
			LeanTween.moveX (RestoreButton, 380, 0.4f).setEase (LeanTweenType.easeInCubic);
	}
	private void ChangeScene(){
		SceneManager.LoadScene (1);
	}
	/// <summary>
	/// Returns early for the current tab or once the exit has begun; a value outside 1 to 3 still
	/// updates CurSection and clears selectedTab but changes no visuals and logs nothing.
	/// </summary>
	public void ChangeSection(int btn){
		if (CurSection.Equals (btn) || !CanChange)
			return;
		
		CurSection = btn;
		AudioManager.Instance.AudioTouch ();

		// Clearing first means Add never meets a duplicate key and the event carries only the
		// newly opened tab.
		selectedTab.Clear ();

		switch(btn){
		case 1:
		//Offers button
			OffersBtn.color = Color.white;
			BadgesBtn.color = Color.clear;
			BaikoinsBtn.color = Color.clear;
			OffersBtnTxt.color = Color.white;
			BadgesBtnTxt.color = ClearGray;
			BaikoinsBtnTxt.color = ClearGray;
			OffersPanel.SetActive (true);
			if(BadgesPanel.activeSelf)
				BadgesPanel.SetActive(false);
			if(BaikoinsPanel.activeSelf)
				BaikoinsPanel.SetActive(false);

			selectedTab.Add ("specialTabOpened", "0");
			DataControl.Instance.LogStoreEvent (StorePurchaseEvent.StoreTabChanged, selectedTab);
			break;
		case 2:
		//Badges button
			OffersBtn.color = Color.clear;
			BadgesBtn.color = Color.white;
			BaikoinsBtn.color = Color.clear;
			OffersBtnTxt.color = ClearGray;
			BadgesBtnTxt.color = Color.white;
			BaikoinsBtnTxt.color = ClearGray;
			if(OffersPanel.activeSelf)
				OffersPanel.SetActive(false);
			BadgesPanel.SetActive (true);
			if(BaikoinsPanel.activeSelf)
				BaikoinsPanel.SetActive(false);

			selectedTab.Add ("badgesTabOpened", "0");
			DataControl.Instance.LogStoreEvent (StorePurchaseEvent.StoreTabChanged, selectedTab);
			break;
		case 3:
		//Baikoins button
			OffersBtn.color = Color.clear;
			BadgesBtn.color = Color.clear;
			BaikoinsBtn.color = Color.white;
			OffersBtnTxt.color = ClearGray;
			BadgesBtnTxt.color = ClearGray;
			BaikoinsBtnTxt.color = Color.white;
			if(OffersPanel.activeSelf)
				OffersPanel.SetActive(false);
			if(BadgesPanel.activeSelf)
				BadgesPanel.SetActive (false);
			BaikoinsPanel.SetActive(true);

			selectedTab.Add ("baikoinsTabOpened", "0");
			DataControl.Instance.LogStoreEvent (StorePurchaseEvent.StoreTabChanged, selectedTab);
			break;
		}
	}

	/// <summary>
	/// Guards run in order: exit in progress, then a pending purchase, then the debug or live path.
	/// In debug mode codes not listed here do nothing, and no panel or button is updated.
	/// </summary>
	public void BuyBtnPressed(StoreItemCode code){
		if (!CanChange)
			return;

		if (waitingPurchaseCallback) {
			Debug.Log ("already waiting for another purchase callback on the store manager.");
			return;
		}

		if (PurchaseDebugMode) {
			//Don't need purchase callback on testing mode, because everything is free!
			switch (code) {
			case StoreItemCode.BAIKOINS_TIER1:
			case StoreItemCode.BAIKOINS_TIER2:
			case StoreItemCode.BAIKOINS_TIER3:
			case StoreItemCode.BAIKOINS_TIER4:
				DataControl.Instance.PurchasedBaikoins (code);
				break;
			case StoreItemCode.BADGE_WILDCARD:
			case StoreItemCode.BADGE_DOUBLE:
			case StoreItemCode.BADGE_FIRSTAID:
			case StoreItemCode.BADGE_CHOMP:
			case StoreItemCode.BADGE_TANK:
			case StoreItemCode.BADGE_GETLUCKY:
			case StoreItemCode.BADGE_QUAD:
			case StoreItemCode.BADGE_HEALINGSHIELD:
			case StoreItemCode.BADGE_GOODBOY:
			case StoreItemCode.BADGE_BASKETBALL:
			case StoreItemCode.BADGE_CREDITCARD:
			case StoreItemCode.BADGE_STACKBONUS:
			case StoreItemCode.BADGE_LIFESAVER:
			case StoreItemCode.BADGE_CUTTER:
			case StoreItemCode.BADGE_PINBALL:
			case StoreItemCode.BADGE_BIGBOOM:
				DataControl.Instance.PurchasedBadge (code);
				break;
			case StoreItemCode.SPECIAL_REMOVEADS:
			case StoreItemCode.SUBSCRIPTION_MONTH:
			case StoreItemCode.SUBSCRIPTION_UNLIMITED:
				DataControl.Instance.PurchasedSpecial (code);
				break;
			}
		} else {
			// A store that is not ready shows the error panel and leaves waitingPurchaseCallback
			// false.
			if (!PurchaseManager.instance.IsInitialized ()) {
				ShowPurchaseErrorPanel ();
				return;
			}

			AudioManager.Instance.AudioTouch ();

			// Set before the 0.1 s coroutine delay, so a second press during that delay is already
			// rejected.
			waitingPurchaseCallback = true;
			StartCoroutine (StartProductPurchase (code));
		}
	}
	/// <summary>
	/// True buys the monthly subscription, false hides the confirmation; with a purchase pending it
	/// shows the error panel instead, which also slides the confirmation away.
	/// </summary>
	public void BuySubscriptionConfirm(bool buy){
		if (waitingPurchaseCallback) {
			ShowPurchaseErrorPanel ();
			return;
		}

		if (buy) {
			waitingPurchaseCallback = true;
			StartCoroutine (StartProductPurchase (StoreItemCode.SUBSCRIPTION_MONTH));
		}else
			HideSubscriptionConfirmation ();
	}
	IEnumerator StartProductPurchase(StoreItemCode code) {
		yield return new WaitForSeconds (0.1f);
		PurchaseManager.instance.BuyItem (code);
	}
	/// <summary>
	/// Clears the pending flag first, so a new purchase can start whatever the outcome; UNDEFINED
	/// changes nothing else.
	/// </summary>
	public void PurchaseComplete(StoreItemCode code){
		waitingPurchaseCallback = false;

		switch (code) {
		case StoreItemCode.UNDEFINED:
			break;
		// Though written before the named cases, in C# it catches only codes that no case lists.
		default:
			ShowPurchaseErrorPanel ();
			break;

		case StoreItemCode.BAIKOINS_TIER1:
		case StoreItemCode.BAIKOINS_TIER2:
		case StoreItemCode.BAIKOINS_TIER3:
		case StoreItemCode.BAIKOINS_TIER4:
			AnimBuyBaikoinsBtn (code);
			PutConfeti ();
			break;
		case StoreItemCode.BADGE_WILDCARD:
		case StoreItemCode.BADGE_DOUBLE:
		case StoreItemCode.BADGE_FIRSTAID:
		case StoreItemCode.BADGE_CHOMP:
		case StoreItemCode.BADGE_TANK:
		case StoreItemCode.BADGE_GETLUCKY:
		case StoreItemCode.BADGE_QUAD:
		case StoreItemCode.BADGE_HEALINGSHIELD:
		case StoreItemCode.BADGE_GOODBOY:
		case StoreItemCode.BADGE_BASKETBALL:
		case StoreItemCode.BADGE_CREDITCARD:
		case StoreItemCode.BADGE_STACKBONUS:
		case StoreItemCode.BADGE_LIFESAVER:
		case StoreItemCode.BADGE_CUTTER:
		case StoreItemCode.BADGE_PINBALL:
		case StoreItemCode.BADGE_BIGBOOM:
		case StoreItemCode.SPECIAL_REMOVEADS:
		case StoreItemCode.SUBSCRIPTION_MONTH:
			// Does nothing unless the confirmation panel is active, as on the monthly subscription
			// path.
			HideSubscriptionConfirmation ();
			for (int b = 0; b < PurchaseButtons.Length; b++)
				if (PurchaseButtons [b].ButtonCode.Equals (code)) {
					PurchaseButtons [b].SetAsOwned ();
					// Leaving after the first match marks at most one button per code.
					break;
				}
			PutConfeti ();
			break;
		case StoreItemCode.SUBSCRIPTION_UNLIMITED:
			// No break: every button whose code is either unlimited or monthly is marked owned.
			for (int b = 0; b < PurchaseButtons.Length; b++)
				if (PurchaseButtons [b].ButtonCode.Equals (code) || PurchaseButtons [b].ButtonCode.Equals (StoreItemCode.SUBSCRIPTION_MONTH)) {
					PurchaseButtons [b].SetAsOwned ();
				}
			PutConfeti ();
			break;
		}
		// An error shown by the default case sets showingErrorPanel, so the overlay stays up with
		// it.
		if (!showingConfirmPanel && !showingErrorPanel)
			HideInputBlockPanel ();
	}

	public void ShowMoreInfo(StoreItemCode code, Sprite s){
		MoreInfo.ShowMoreInfo ((int)code, s, false, -1, 0);
	}
	/// <summary>
	/// Does nothing if the panel is already active. It slides the panel to y -172 over the overlay
	/// and, if the confirmation panel is active, sends that to y -2000 so SubInfoHid deactivates
	/// it.
	/// </summary>
	public void ShowPurchaseErrorPanel(){
		if (ErrorPanelRect.gameObject.activeSelf)
			return;
		showingErrorPanel = true;
		ShowInputBlockPanel ();
		ErrorPanelRect.gameObject.SetActive (true);
		LeanTween.moveY (ErrorPanelRect, -172, 0.4f).setEase (LeanTweenType.easeOutCubic);
		AudioManager.Instance.PopupIn ();
		//Error panel anim!!
		InvokeRepeating ("AnimErrorBtn", 2.0f, 2.0f);
		//Kill confirm panel if showing.
		if(ConfirmPanelRect.gameObject.activeSelf)
			LeanTween.moveY (ConfirmPanelRect, -2000, 0.4f).setEase (LeanTweenType.easeInCubic).setOnComplete (SubInfoHid);
	}
	public void HidePurchaseErrorPanel(){
		if (!ErrorPanelRect.gameObject.activeSelf)
			return;
		HideInputBlockPanel ();
		showingErrorPanel = false;
		// The panel is deactivated only when this slide-out completes, in DeactivateErrorPanel.
		LeanTween.moveY (ErrorPanelRect, -1500, 0.4f).setEase (LeanTweenType.easeInCubic).setOnComplete(DeactivateErrorPanel);
		AudioManager.Instance.PopupOut ();
		CancelInvoke ("AnimErrorBtn");
	}
	void DeactivateErrorPanel(){
		showingErrorPanel = false;
		ErrorPanelRect.gameObject.SetActive (false);
		// The restore button returns to x 60 only when no confirmation panel is pending.
		if(RestoreButton.gameObject.activeSelf && !showingConfirmPanel)
			LeanTween.moveX (RestoreButton, 60, 0.2f).setEase (LeanTweenType.easeOutCubic);
	}

	/// <summary>
	/// Also sets TitleTouch.disableTouches, which only DeactivatePanel clears, after the fade-out
	/// ends.
	/// </summary>
	void ShowInputBlockPanel(){
		if (InputBlockPanel.gameObject.activeSelf)
			return;
		
		InputBlockPanel.gameObject.SetActive (true);
		TitleTouch.disableTouches = true;
		//Input block panel show!
		if (LeanTween.isTweening (inputBlockAnimId))
			LeanTween.cancel (inputBlockAnimId);
		// Fades the overlay to alpha 0.4 over 0.4 s.
		inputBlockAnimId = LeanTween.alpha (InputBlockPanel, 0.4f, 0.4f).id;
	}
	void HideInputBlockPanel(){
		if (!InputBlockPanel.gameObject.activeSelf)
			return;

		if (LeanTween.isTweening (inputBlockAnimId))
			LeanTween.cancel (inputBlockAnimId);
		// Deactivation waits for the fade to 0 to finish, through DeactivatePanel.
		inputBlockAnimId = LeanTween.alpha (InputBlockPanel, 0, 0.4f).setOnComplete (DeactivatePanel).id;
		//Input block panel hide!
	}
	void DeactivatePanel(){
		InputBlockPanel.gameObject.SetActive (false);
		TitleTouch.disableTouches = false;
	}

	/// <summary>
	/// Does nothing if the panel is already active; it blocks input, slides the panel to y -25 and
	/// moves the restore button off to x 380.
	/// </summary>
	void ShowSubscriptionConfirmation(){
		if (ConfirmPanelRect.gameObject.activeSelf)
			return;
		showingConfirmPanel = true;
		ShowInputBlockPanel ();
		AudioManager.Instance.PopupIn ();
		ConfirmPanelRect.gameObject.SetActive (true);
		LeanTween.moveY (ConfirmPanelRect, -25, 0.4f).setEase (LeanTweenType.easeOutCubic);
		if (RestoreButton.gameObject.activeSelf)
			LeanTween.moveX (RestoreButton, 380, 0.2f).setEase (LeanTweenType.easeInCubic);
	}
	void HideSubscriptionConfirmation(){
		if (!ConfirmPanelRect.gameObject.activeSelf)
			return;
		HideInputBlockPanel ();
		showingConfirmPanel = false;
		AudioManager.Instance.PopupOut ();
		LeanTween.moveY (ConfirmPanelRect, -2000, 0.4f).setEase (LeanTweenType.easeInCubic).setOnComplete(SubInfoHid);
	}
	/// <summary>
	/// Completion callback for both ways of hiding the confirmation; the restore button returns
	/// only if the error panel is not showing.
	/// </summary>
	void SubInfoHid(){
		showingConfirmPanel = false;
		ConfirmPanelRect.gameObject.SetActive (false);
		if(RestoreButton.gameObject.activeSelf && !showingErrorPanel)
			LeanTween.moveX (RestoreButton, 60, 0.2f).setEase (LeanTweenType.easeOutCubic);
	}

	/// <summary>
	/// Empties the saved owned-badge list, saves it, then resets every button.
	/// </summary>
	public void ResetOwnedBadges(){
		DataControl.Instance.OwnedBadges = new List<StoreItemCode> ();
		DataControl.Instance.SaveData ();
		for (int a = 0; a < PurchaseButtons.Length; a++) {
			PurchaseButtons [a].ResetBtn ();
		}
	}

	/// <summary>
	/// Refreshes the balance text, then animates only the first button whose code matches.
	/// </summary>
	void AnimBuyBaikoinsBtn(StoreItemCode btn){
		CurrentBaikoinsTxt.text = DataControl.Instance.TotalScore.ToString ();

		for (int d = 0; d < PurchaseButtons.Length; d++) {
			if (PurchaseButtons [d].ButtonCode.Equals (btn)) {
				PurchaseButtons [d].AnimBaikoinsBought (true);
				break;
			}
		}
	}
	void PutConfeti(){
		// Stopping first restarts the burst when confetti is already playing.
		if (ConfetiObj.isPlaying)
			ConfetiObj.Stop ();
		ConfetiObj.Play ();
		AudioManager.Instance.PlayEffect2 (CheersAudio);
	}

	public void RestorePurchasesButtonPressed(){
		// The touch sound plays even when the press is ignored.
		AudioManager.Instance.AudioTouch ();
		if (Restoring)
			return;
		
		Restoring = true;

		ShowInputBlockPanel ();
		PurchaseManager.instance.RestorePurchases ();
	}
	public void RestoreTransactionsFinished(){
		if (!showingConfirmPanel && !showingErrorPanel)
			HideInputBlockPanel ();
	}
	void restoreDelay(){
		Restoring = false;
	}

	/// <summary>
	/// Grows the button to 1.2 over 0.25 s, then shrinks it back over 0.3 s, 0.55 s in all, well
	/// inside each 2 s repeat.
	/// </summary>
	void AnimErrorBtn(){
		LeanTween.scale(ErrorPanelBtn, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setEase(LeanTweenType.easeInOutQuart).setOnComplete(AnimErrorBtnBack);
	}
	void AnimErrorBtnBack(){
		LeanTween.scale(ErrorPanelBtn, Vector3.one, 0.3f).setEase(LeanTweenType.easeInOutQuart);
	}
}
