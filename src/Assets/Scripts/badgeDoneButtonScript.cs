/*
 * Ends the pre-game badge phase and starts the match. doneSelecting, doneSelectingNoBadge and
 * DoneBet each check and set DoneWithDone, raise the top UI to TopUiGamePosY and call
 * gameConstructor.StartGame through CallStartGame. In multiplayer variations above 2, Start shows
 * a coin counter and a once-per-second CountDown from 30 that locks the panel near the end and
 * sends the ready message itself if the player hasn't. In multiplayer, pressing Done sends ready
 * and waits. A ready-message timer and an opponent-wait timer report a lost connection through
 * MultiplayerController unless they are cancelled in time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class badgeDoneButtonScript : MonoBehaviour {

    public GameObject badgeSelectGroupObject;
    public GameObject TopUI;
    public GameObject BadgesPanelBlocker;
    public GameObject BadgesDescPop;
    public GameObject TopUIbg;
    public TextMeshProUGUI BetVal;
    public TextMeshProUGUI CoinCounter01;
    public TextMeshProUGUI CoinCounter02;
    public TextMeshProUGUI DoneBtnText;
    public Image PeekOp;
    public Image Coin;
    public Sprite MpCoinBorder;
    public RectTransform CoinBg01;
    public RectTransform CoinBg02;
    public RectTransform BoostBtn;
    public RectTransform TopCoverRect;
    public RectTransform CountdownRect;
    public RectTransform Blob;
    /// <summary>
    /// While true, pressing Done pulses the blob instead of finishing; BadgeTutoSelected clears it.
    /// </summary>
    public bool BlobOut = false;
    private int BlobAnimId;

    private BadgeManager badgeManager;
    private BetController BetC;
    /// <summary>
    /// Set by whichever of doneSelecting, doneSelectingNoBadge or DoneBet runs first, so later
    /// calls to any of the three do nothing.
    /// </summary>
    bool DoneWithDone = false;
    public AudioClip PopupOut;
    /// <summary>
    /// Seconds shown on the coin counter; counts down from 30 to -1, the point where the ready
    /// message is sent automatically.
    /// </summary>
    private int TimeLeft;
    /// <summary>
    /// Local Y the top UI bounces to when the match starts; Start recalculates it once for tall
    /// screens.
    /// </summary>
    private float TopUiGamePosY = 835;
    /// <summary>
    /// Tells which of the two coin backgrounds shows the current number; they swap every tick.
    /// </summary>
    private bool OnBg2;
    /// <summary>
    /// Set when the player presses Done in multiplayer; after that the countdown only animates and
    /// skips its lock and auto-send steps.
    /// </summary>
    private bool MpReady;
	// Use this for initialization
	void Start () {
        // BetController and BadgeManager are looked up on the main camera, so that camera must
        // carry both.
        BetC = Camera.main.GetComponent<BetController>();
        badgeManager = Camera.main.GetComponent<BadgeManager>();

        if(gameConstructor.IsMultiplayer) {
            // Only variations above 2 have the timed badge phase: the coin gets a static bordered
            // sprite, the counter is shown, and CountDown ticks every second starting after 2 s.
            // Solo games remove the counter entirely.
            if(MultiplayerController.Instance.GetGameVariation() > 2) {
                Destroy(Coin.GetComponent<Animator>());
                Coin.sprite = MpCoinBorder;
                CoinBg01.transform.parent.gameObject.SetActive(true);
                TimeLeft = 30;
                InvokeRepeating("CountDown", 2, 1);
            }
        } else {
            Destroy(CoinBg01.transform.parent.gameObject);
        }

        if(DataControl.Instance.IsTallRatio()) {
            TopUiGamePosY = DataControl.Instance.AspectNormalized(798, TopUiGamePosY);
            TopCoverRect.anchoredPosition = new Vector2(0, DataControl.Instance.AspectNormalized(753, 790));
            CountdownRect.anchoredPosition = new Vector2(0, DataControl.Instance.AspectNormalized(753, 790));
        }

        // Falls back to the first TextMeshPro label among this object's children when none is
        // assigned.
        if (DoneBtnText == null) {
            DoneBtnText = this.GetComponentInChildren<TextMeshProUGUI>();
        }
    }

    private void CountDown() {
        // Runs one tick after TimeLeft reaches -1: the countdown stops, and if the opponent isn't
        // ready yet, a new 12 s wait starts, after which the connection counts as lost.
        if (TimeLeft < 0) {
            CancelInvoke("CountDown");
            if(!MultiplayerController.Instance.OpReadyToStart()) {
                if(IsInvoking("WaitForOpReadyTimeout")) {
                    CancelInvoke("WaitForOpReadyTimeout");
                }
                Invoke("WaitForOpReadyTimeout", 12);
            }
            return;
        }
        TimeLeft--;

        // Timeline: the first tick at 2 s shows 29, so 3 appears at about 28 s. At that point the
        // button shows the time-up text, the panel is blocked, and the boost button, description
        // popup, ad panel and badge info are dismissed. The ready message is sent at about 32 s,
        // when TimeLeft reaches -1.
        if (!MpReady) {
            if (TimeLeft.Equals(3)) {
                DoneBtnText.text = LangManager.instance.GetText("BetTimeUpBtn");
                BadgesPanelBlocker.SetActive(true);
                if(BadgesDescPop.activeSelf) {
                    BadgesDescPop.GetComponent<BadgesDescHandler>().DissmissBadgesBack(false);
                }
                if (BoostBtn != null) {
                    if (BoostBtn.gameObject.activeSelf) {
                        LeanTween.scale(BoostBtn, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(KillBoostBtn);
                    } else {
                        KillBoostBtn();
                    }

                }
                badgeManager.DismissAdPanel();
                badgeManager.BadgeInfo.ForceDismiss();
            } else if (TimeLeft.Equals(-1)) {
                if (IsInvoking("SendReadyMsjTimeout")) {
                    CancelInvoke("SendReadyMsjTimeout");
                }
                // SendReadyMsjSuccess cancels this 10 s timer; if no success comes first,
                // SendReadyMsjTimeout reports a lost connection.
                Invoke("SendReadyMsjTimeout", 10);
                MultiplayerController.Instance.SendReadyMessage(badgeManager.PointsToSpend, badgeManager.BadgesList, SendReadyMsjSuccess);
                return;
            }
        }

        if (TimeLeft < 0) {
            return;
        }

        // Writes the new number on the background that is out of view and slides it to 0 while the
        // other one drops to -256. ReadyNextTick then moves the one that left back to +256, ready
        // for the next tick.
        if (OnBg2) {
            CoinCounter01.text = TimeLeft.ToString();
            LeanTween.moveY(CoinBg02, -256, 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.moveY(CoinBg01, 0, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(ReadyNextTick);
        } else {
            CoinCounter02.text = TimeLeft.ToString();
            LeanTween.moveY(CoinBg01, -256, 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.moveY(CoinBg02, 0, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(ReadyNextTick);
        }
        OnBg2 = !OnBg2;
    }

    private void ReadyNextTick() {
        if (OnBg2) {
            CoinBg01.localPosition = new Vector3(0, 256);
        } else {
            CoinBg02.localPosition = new Vector3(0, 256);
        }
    }

    public void DoneBtnPressed () {
        // Presses are ignored while the badge description popup is open.
        if(BadgesDescPop.activeSelf) {
            return;
        }

        AudioManager.Instance.AudioTouch();
        // In multiplayer this only sends ready and waits, without calling doneSelecting. It arms a
        // 12 s timeout, locks the panel, sets MpReady so the countdown won't send again, and marks
        // BetController as betting.
        if (gameConstructor.IsMultiplayer) {
            if (IsInvoking("SendReadyMsjTimeout")) {
                CancelInvoke("SendReadyMsjTimeout");
            }
            Invoke("SendReadyMsjTimeout", 12);
            MultiplayerController.Instance.SendReadyMessage(badgeManager.PointsToSpend, badgeManager.BadgesList, SendReadyMsjSuccess);
            DoneBtnText.text = LangManager.instance.GetText("Waiting");
            BadgesPanelBlocker.SetActive(true);
            MpReady = true;
            BetC.Betting = true;
            if(BoostBtn != null) {
                if(BoostBtn.gameObject.activeSelf) {
                    LeanTween.scale(BoostBtn, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(KillBoostBtn);
                } else {
                    KillBoostBtn();
                }
            }
            return;
        }
        if (BlobOut) {
            // A new pulse starts only when no earlier pulse is still running, so repeated presses
            // don't stack tweens.
            if (!LeanTween.isTweening(BlobAnimId)) {
                BlobAnimId = LeanTween.scale(Blob, new Vector3(1.1f, 1.1f, 1.1f), .1f).setEase(LeanTweenType.easeInOutQuad).setRepeat(2).setLoopPingPong().id;
            }
            return;
        } else {
            doneSelecting();
        }
    }

    public void doneSelecting() {
        if(!DoneWithDone) {
            // Solo mode 1 may put a boost panel between the badges and the match:
            // HideBadgesPanel(true) holds back DoneBoostCheck until BadgeManager calls it after
            // that panel. DoneWithDone is set right away either way.
            if (gameConstructor.GameMode.Equals(1) && !gameConstructor.IsMultiplayer) {
                if (!badgeManager.WillShowBoostPanelAtSoloStart()) {
                    DoneBoostCheck();
                    HideBadgesPanel(false);
                } else {
                    HideBadgesPanel(true);
                }
            } else {
                DoneBoostCheck();
                HideBadgesPanel(false);
            }
            DoneWithDone = true;
        }
    }

    /// <summary>
    /// Shared start sequence: shows the top bar, bounces it to TopUiGamePosY with PeekIn on
    /// landing, starts the game and activates passive badges.
    /// </summary>
    private void DoneBoostCheck () {
        TopUIbg.SetActive(true);
        LeanTween.moveLocalY(TopUI, TopUiGamePosY, 1).setEase(LeanTweenType.easeOutBounce).setOnComplete(PeekIn); 
        CallStartGame(false);
        badgeManager.ActivatePassives();
    }

    /// <summary>
    /// Starts the match without badges: the same top UI move, but StartGame receives true and
    /// passives aren't activated.
    /// </summary>
    public void doneSelectingNoBadge() {
        if (!DoneWithDone) {
            TopUIbg.SetActive(true);
            LeanTween.moveLocalY(TopUI, TopUiGamePosY, 1).setEase(LeanTweenType.easeOutBounce).setOnComplete(PeekIn);
            Invoke("PopupSound", 0.1f);
            CallStartGame(true);
            DoneWithDone = true;
        }
    }

    public void PopupSound() {
        AudioManager.Instance.PlayEffect2(PopupOut);
    }

    /// <summary>
    /// Slides the selector up to 1950 and deactivates it when it arrives. With callBoost, the
    /// badge-done flag and the ad dismissal are left to the boost path; the opponent-ready timeout
    /// is cancelled in both cases.
    /// </summary>
    public void HideBadgesPanel(bool callBoost) {
        LeanTween.moveLocalY(badgeSelectGroupObject, 1950, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
            badgeSelectGroupObject.SetActive(false);
            if (callBoost) {
                badgeManager.BoostPanelAfterBadges(DoneBoostCheck);
            }
        });
        BadgesPanelBlocker.SetActive(true);
        if (!callBoost) {
            badgeManager.BadgeSelectDone = true;
            badgeManager.DismissAdPanel(); 
        }
        Invoke("PopupSound", 0.1f);
        if (IsInvoking("WaitForOpReadyTimeout")) {
            CancelInvoke("WaitForOpReadyTimeout");
        }
    }

    /// <summary>
    /// Bet path: shows the bet amount and starts the match the same way DoneBoostCheck does,
    /// guarded by DoneWithDone.
    /// </summary>
    public void DoneBet(int Betval) {
        if(!DoneWithDone) {
            BetVal.text = Betval.ToString();
            TopUIbg.SetActive(true);
            LeanTween.moveLocalY(TopUI, TopUiGamePosY, 1).setEase(LeanTweenType.easeOutBounce).setOnComplete(PeekIn);
            Invoke("PopupSound", 0.1f);
            CallStartGame(false);
            badgeManager.ActivatePassives();
            DoneWithDone = true; 
        }
    
    }

    /// <summary>
    /// Runs when the top UI finishes its bounce; in multiplayer it places the opponent's badges,
    /// shows the peek image, and shows the bet only when its text isn't "0".
    /// </summary>
    private void PeekIn() {
        if(gameConstructor.IsMultiplayer) {
            if(DataControl.Instance.IsTallRatio()) {
                BetVal.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, DataControl.Instance.AspectNormalized(648, 680));
                PeekOp.GetComponent<RectTransform>().anchoredPosition = new Vector2(-84, DataControl.Instance.AspectNormalized(648, 680));
            }
            badgeManager.PutOpBadges();
            if (BetVal.text != "0") {
                BetVal.gameObject.SetActive(true);
            }
            PeekOp.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Also destroys the boost button once the game starts.
    /// </summary>
    private void CallStartGame (bool NoBadgePopup) {
        Camera.main.GetComponent<gameConstructor>().StartGame(badgeSelectGroupObject, NoBadgePopup);
        KillBoostBtn();
    }

    private void KillBoostBtn() {
        if(BoostBtn != null) {
            Destroy(BoostBtn.gameObject);
        }
    }

    /// <summary>
    /// Cancels the ready-message timeout armed by CountDown or DoneBtnPressed.
    /// </summary>
    private void SendReadyMsjSuccess() {
        Debug.Log("Send ready msj success");
        if (IsInvoking("SendReadyMsjTimeout")) {
            CancelInvoke("SendReadyMsjTimeout");
        }
    }

    /// <summary>
    /// Passes true to ConnectionLost, while the opponent-wait timeout below passes false.
    /// </summary>
    private void SendReadyMsjTimeout() {
        Debug.Log("Send ready msj timeout");
        MultiplayerController.Instance.ConnectionLost(true);
    }

    private void WaitForOpReadyTimeout() {
        Debug.Log("OP lost connection timeout");
        MultiplayerController.Instance.ConnectionLost(false);
    }
}
