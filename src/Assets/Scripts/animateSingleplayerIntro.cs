/*
 * Plays the game scene's intro. Start parks the badge selector offscreen, reads the FirstRun
 * preference (1 when unset) and starts AnimIntro. AnimIntro waits a frame, bounces the bottom UI,
 * the buttons and the badge bar into place, then branches: multiplayer, versus or tutorial state 1
 * (badges skipped), tutorial state 2 (a two-popup badge tutorial), or plain singleplayer (the
 * badge selector slides in). The tutorial is a chain of button handlers, tween completions and
 * Invoke timers. tutoLock, cleared only when a popup finishes moving in or out, keeps repeated
 * taps from skipping a step. Public methods such as HideAllObjects and HideBlob clear the text
 * blob, the boost button and the tutorial popups.
 */
using UnityEngine;
using System.Collections;


public class animateSingleplayerIntro : MonoBehaviour {
    public AudioClip PopupIntro;

	public GameObject badgeSelector;
	public GameObject bottomUI;
	public GameObject buttonUI;
	public GameObject BadgesUi;
    public RectTransform BoostBtn;
    public badgeDoneButtonScript DoneBtn;
    public TextBlobScript TxtBlob;

    public RectTransform BadgeTutoPanel;
    public RectTransform BadgeTutoPop1;
    public RectTransform BadgeTutoPop2;
    public RectTransform BadgeTutoPop1Btn;
    public RectTransform BadgeTutoPop2Btn;
    /// <summary>
    /// Ids of the latest popup tweens, kept so HideAllObjects can cancel a move that is still
    /// running before it sends a popup away.
    /// </summary>
    private int BadgeTutoPop1Tween;
    private int BadgeTutoPop2Tween;
    public RectTransform BadgeTutoPop1Banner;
    public MoreBadgeInfoHandler BadgeInfoPop;
    public GameObject BadgeTutoMoreInfoObject;
    public GameObject BadgePopDesc;
    public GameObject BadgePopTitle;
    public GameObject FakeTankIcon;
    public Sprite TankBadgeIco;

    private bool tallMode = false;
    /// <summary>
    /// Set while a tutorial popup is moving and cleared by TutoUnlock when the move ends. Nothing
    /// clears it after BadgeTutoPopEnd, so both tutorial buttons stay inert from then on.
    /// </summary>
    private bool tutoLock = false;

    void Start () {
		// Parks the badge selector far below the screen; only the branches that show it tween it
		// up to local Y 145.
		badgeSelector.GetComponent<RectTransform>().localPosition = new Vector3(0, -1800, 0);
        // 1 selects the first tutorial state, 2 the badge tutorial, and any other value the normal
        // singleplayer flow.
        int TutoState = PlayerPrefs.GetInt("FirstRun", 1);
        StartCoroutine(AnimIntro(TutoState));
        Bugsnag.LeaveBreadcrumb("Started game scene");
    }

    private IEnumerator AnimIntro(int tutoState) {
        // Resumes on the next frame, so the layout reads below happen after the Start calls made
        // in this frame.
        yield return null;
        tallMode = DataControl.Instance.IsTallRatio();

        // Tall screens pass both the tall and the normal offset to AspectNormalized; other screens
        // use the fixed normal offset.
        LeanTween.moveLocalY(bottomUI, tallMode ? -DataControl.Instance.AspectNormalized(686, 730) : -730, 1).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveLocalY(buttonUI, tallMode ? -DataControl.Instance.AspectNormalized(675, 719) : -719, 1).setEase(LeanTweenType.easeOutBounce);

        LeanTween.moveY(BadgesUi.GetComponent<RectTransform>(), tallMode ? -DataControl.Instance.AspectNormalized(925, 966) : -966, 1).setEase(LeanTweenType.easeOutBounce);

        if (gameConstructor.IsMultiplayer) {
            int gVariation = MultiplayerController.Instance.GetGameVariation();
            // Variations below 3 skip badge selection: the ready message goes out at once with the
            // total score, an empty badge list and no callback.
            if (gVariation < 3) {
                MultiplayerController.Instance.SendReadyMessage(DataControl.Instance.TotalScore, new System.Collections.Generic.List<int>(), null);
                if (BoostBtn != null) {
                    BoostBtn.gameObject.SetActive(false);
                }
            } else {
                LeanTween.moveLocalY(badgeSelector, 145, 0.7f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);
                if(BoostBtn != null) {
                    LeanTween.moveY(BoostBtn, tallMode ? -DataControl.Instance.AspectNormalized(675,719) : -720, 1).setEase(LeanTweenType.easeOutBounce);
                }
                
                StartCoroutine(PopupSound());
            }
            // Multiplayer ends here, so the versus and tutorial branches below never run for it.
            yield break;
        } else if (gameConstructor.GameMode.Equals(2) || tutoState.Equals(1)) { // Versus or tuto
            if (BoostBtn != null) {
                BoostBtn.gameObject.SetActive(false);
            }
        }

        // Versus is tested before the tutorial states, so a versus game skips the tutorial even
        // when FirstRun is 1 or 2.
        if(gameConstructor.GameMode.Equals(2)) { // Versus
            DoneBtn.doneSelectingNoBadge();
        }  else if (tutoState.Equals(1)) { // Tutorial state 1
            DoneBtn.doneSelectingNoBadge();
            Bugsnag.LeaveBreadcrumb("Started tutorial first state");
        } else if(tutoState.Equals(2)) { // Tutorial state 2
            LeanTween.moveLocalY(badgeSelector, 145, 0.7f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);
            StartCoroutine(PopupSound());

            tutoLock = true;
            if(DataControl.Instance.GetLang().Equals(3)) {
                BadgeTutoPop1Banner.sizeDelta = new Vector2(930, 160);
            }
            BadgeTutoPanel.gameObject.SetActive(true);
            // Tutorial timeline: at 1.2 s the popup's title and description are swapped for the
            // more-info object and the panel fades to 0.4 alpha. At 1.5 s popup 1 slides to Y -669
            // with a sound, and when that move completes, tutoLock is cleared so Next works. From
            // 3 s on, its button pulses every 2.4 s until BadgeTutoPop1Next cancels it.
            Invoke("PutTutoMoreInfoBtn", 1.2f);
            LeanTween.alpha(BadgeTutoPanel, 0.4f, 0.4f).setDelay(1.2f).setRecursive(false);
            BadgeTutoPop1Tween = LeanTween.moveY(BadgeTutoPop1, -669, 0.4f).setEase(LeanTweenType.easeOutCubic).setDelay(1.5f).setOnComplete(TutoUnlock).id;
            Invoke("PopInSound", 1.5f);
            // Invoke and InvokeRepeating take method names as strings, so renaming these methods
            // breaks the calls without a compile error.
            InvokeRepeating("AnimTutoPop1BtnIn", 3, 2.4f);
            Bugsnag.LeaveBreadcrumb("Started tutorial second state");
        } else { // Singleplayer
            // Plain singleplayer first lets BadgeManager check for a giftable badge, then shows
            // the selector.
            GetComponent<BadgeManager>().CheckIfGiftableBadge();
            LeanTween.moveLocalY(badgeSelector, 145, 0.7f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);
            StartCoroutine(PopupSound());
        }
    }

    private void PutTutoMoreInfoBtn() {
        BadgePopTitle.SetActive(false);
        BadgePopDesc.SetActive(false);
        BadgeTutoMoreInfoObject.SetActive(true);
    }

    public void LoopFakeTankIconScale() {
        LeanTween.scale(FakeTankIcon, new Vector3(1.1f, 1.1f, 1.1f), 0.1f).setRepeat(2).setLoopPingPong();
    }

    private void QuitMoreInfoBtn() {
        BadgePopTitle.SetActive(true);
        BadgePopDesc.SetActive(true);
        BadgeTutoMoreInfoObject.SetActive(false);
    }

    private void TutoUnlock () {
        tutoLock = false;
    }

    /// <summary>
    /// Hands over from popup 1 to popup 2: popup 1 slides up to Y 1200 while popup 2 drops to Y
    /// -435 after 0.2 s, and the more-info object is swapped back at 0.32 s. The lock stays set
    /// until PopTuto1Out runs once popup 1 has left.
    /// </summary>
    public void BadgeTutoPop1Next () {
        if(tutoLock) { // This stops the clicker spamming and breaking the tuto
            return;
        } 
        tutoLock = true; // On tuto1 Next it locks the next tuto stage being able to trigger again

        BadgeTutoPop2.gameObject.SetActive(true);
        BadgeTutoPop1Tween = LeanTween.moveY(BadgeTutoPop1, 1200, 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(PopTuto1Out).id;
        BadgeTutoPop2Tween = LeanTween.moveY(BadgeTutoPop2, -435, 0.4f).setEase(LeanTweenType.easeOutCubic).setDelay(0.2f).id;
        
        Invoke("QuitMoreInfoBtn", 0.32f);
        // Stops popup 1's pulsing button; popup 2's pulse starts in PopTuto1Out.
        CancelInvoke("AnimTutoPop1BtnIn");
        AudioManager.Instance.PopupIn();
    }

    private void PopTuto1Out () {
        BadgeTutoPop1.gameObject.SetActive(false);
        TutoUnlock();
        InvokeRepeating("AnimTutoPop2BtnIn", 2.4f, 2.4f);
    }

    /// <summary>
    /// Opens the tank badge details and hides popup 1 after 0.15 s; BadgeTutoMoreInfoOut is passed
    /// as the callback, and when it runs it shows popup 1 again after 0.15 s.
    /// </summary>
    public void BadgeTutoMoreInfo () {
        BadgeInfoPop.ShowMoreInfoTankTuto(5, TankBadgeIco, BadgeTutoMoreInfoOut);
        Invoke("QuickHidePop1", 0.15f);
    }

    public void BadgeTutoMoreInfoOut() {
        Invoke("QuickShowPop1", 0.15f);
    }
    
    private void QuickHidePop1 () {
        BadgeTutoPop1.gameObject.SetActive(false);
    }

    private void QuickShowPop1 () {
        BadgeTutoPop1.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Last tutorial step: tells gameConstructor to show its badge popup, sends popup 2 up to Y
    /// 1400 and stops its button pulse. tutoLock is never released after this.
    /// </summary>
    public void BadgeTutoPopEnd () {
        if (tutoLock) { // This stops the clicker spamming and breaking the tuto
            return;
        }
        tutoLock = true;

        GetComponent<gameConstructor>().WillShowBadgeTutoPop = true;
        BadgeTutoPop2Tween = LeanTween.moveY(BadgeTutoPop2, 1400, 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(PopTuto2Out).id;
        AudioManager.Instance.PopupOut();
        CancelInvoke("AnimTutoPop2BtnIn");
    }

    /// <summary>
    /// Once popup 2 has left, the dim panel fades out and the tutorial tank is equipped. The match
    /// starts one second later through doneSelecting, and the panel is destroyed a further second
    /// after that.
    /// </summary>
    private void PopTuto2Out () {
        BadgeTutoPop2.gameObject.SetActive(true);
        LeanTween.alpha(BadgeTutoPanel, 0, 0.4f).setRecursive(false);
        GetComponent<BadgeManager>().EquipTutorialTank();
        Invoke("StartAfterBadgeTuto", 1);
    }

    private void StartAfterBadgeTuto() {
        DoneBtn.doneSelecting();
        Invoke("DestroyTutoPanel", 1);
    }

    private void DestroyTutoPanel() {
        Destroy(BadgeTutoPanel.gameObject);
    }
    
    public void DoneSelectingVersusBadges(bool willSkip) {
        if(willSkip) {
            DoneBtn.doneSelectingNoBadge();
        } else {
            DoneBtn.doneSelecting();
        }
    }

    /// <summary>
    /// Clears the static BadgeSlideBg.locked and clears BlobOut, so the next Done press reaches
    /// doneSelecting instead of pulsing the blob.
    /// </summary>
    public void BadgeTutoSelected() {
        BadgeSlideBg.locked = false;
        DoneBtn.BlobOut = false;
        TxtBlob.ForceHide();
    }

    public void HideBlob(bool FromBack) {
        TxtBlob.ForceHide();
        HideBoostBtn();
    }

    private void HideBoostBtn() {
        if(BoostBtn != null && BoostBtn.gameObject.activeSelf) {
            // Only an active button is animated; it shrinks to zero and is then deactivated rather
            // than destroyed.
            LeanTween.scale(BoostBtn, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(SetBoostBtnInactive);
        }
    }

    private void SetBoostBtnInactive() {
        if(BoostBtn != null) {
            BoostBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends any visible tutorial popup down to Y -1700. A tween still running on that popup is
    /// cancelled first so the two moves don't fight over its position.
    /// </summary>
    public void HideAllObjects() {
        HideBlob(true);
        if(BadgeTutoPop1.gameObject.activeSelf) {
            QuitMoreInfoBtn();
            if (LeanTween.isTweening(BadgeTutoPop1Tween)) {
                LeanTween.cancel(BadgeTutoPop1Tween);
            }
            LeanTween.moveY(BadgeTutoPop1, -1700, 0.4f).setEase(LeanTweenType.easeInCubic);
        } 
        if(BadgeTutoPop2.gameObject.activeSelf) {
            if (LeanTween.isTweening(BadgeTutoPop2Tween)) {
                LeanTween.cancel(BadgeTutoPop2Tween);
            }
            LeanTween.moveY(BadgeTutoPop2, -1700, 0.4f).setEase(LeanTweenType.easeInCubic);
        }
    }

    public void ShowSlotBlob() {
        TxtBlob.BlobOn(4);
    }

    private IEnumerator PopupSound() {
        // The 0.5 s wait matches the selector tween's 0.5 s delay, so the sound starts as the
        // selector starts to move.
        yield return new WaitForSeconds(.5f);
        AudioManager.Instance.PlayEffect2(PopupIntro);

    }

    private void PopInSound() {
        AudioManager.Instance.PopupIn();
    }

    private void PopOutSound() {
        AudioManager.Instance.PopupOut();
    }

    /// <summary>
    /// One pulse takes 0.25 s to grow and 0.3 s to shrink back, which fits inside the 2.4 s repeat
    /// interval.
    /// </summary>
    private void AnimTutoPop1BtnIn() {
        LeanTween.scale(BadgeTutoPop1Btn, new Vector3(1.2f, 1.2f, 1.2f), 0.25f).setEase(LeanTweenType.easeInOutQuart).setOnComplete(AnimTutoPop1BtnOut);
    }

    private void AnimTutoPop1BtnOut() {
        LeanTween.scale(BadgeTutoPop1Btn, Vector3.one, 0.3f).setEase(LeanTweenType.easeInOutQuart);
    }

    private void AnimTutoPop2BtnIn() {
        LeanTween.scale(BadgeTutoPop2Btn, new Vector3(1.15f, 1.15f, 1.15f), 0.25f).setEase(LeanTweenType.easeInOutQuart).setOnComplete(AnimTutoPop2BtnOut);
    }

    private void AnimTutoPop2BtnOut() {
        LeanTween.scale(BadgeTutoPop2Btn, Vector3.one, 0.3f).setEase(LeanTweenType.easeInOutQuart);
    }
}
