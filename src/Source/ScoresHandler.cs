/*
 * Drives the scores popup and the leaderboard panel that replaces it. ChangeArea picks one of
 * three tabs (1 Last, 2 Best, 3 Total), and ChangeSection slides between the solo and versus
 * panels of the current tab. Both end in MoveBottomBar, which picks the bottom strip from IsSolo
 * and VisibleArea. ShowLeaderboards swaps the popup for the leaderboard group.
 * RequestLeaderboardData switches boards through a chain of tween callbacks: BoardSwapInAnim, then
 * SwapOutAnim, then LeaderboardDataReady or the no-permission branch of GetSocialData, ending in
 * EndSwap. The flags CanChange, MovingLbPanel and moving each block input while their animation
 * runs.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoresHandler : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by every instance. Start resets it to false, and ShowLeaderboards
    /// sets it to the requested state as soon as the panel starts moving, not when the tween ends.
    /// </summary>
    public static bool ShowingLeaderboards;

    public GameObject ScoresPopup, LastSolo, LastVersus, BestSolo, BestVersus,
        TotalSolo, TotalVersus, TotalVersusBar,
        LastMask, BestMask, TotalMask, LSTotal, LVTotal, BSTotal, BVTotal;
    public TextMeshProUGUI SectionText, LastT, BestT, TotalT, LeaderboardsTitle;
    public Image LastBtn, BestBtn, TotalBtn, Popup, totalBg, TotalBgBanner;
    public CanvasGroup FacebookLogin, Boards;
    public RectTransform LeaderboardSelect, PhraseGroup;
    public LeaderboardsScript LeaderboardsGroup;

    /// <summary>
    /// VisibleArea is the current tab: 1 Last, 2 Best, 3 Total, matching the ChangeArea cases.
    /// theme holds the stored themeMode preference.
    /// </summary>
    private int VisibleArea = 1, theme;
    private bool IsSolo = true, BbarIsVisible = true, TotalVersusBarIsVisible = false, AskFacePerms, MovingLbPanel;
    /// <summary>
    /// The x of 50 matches the target that ChangeSection tweens incoming panels to. Hidden parks a
    /// panel 1000 units left, the same distance ChangeSection slides panels from.
    /// </summary>
    private Vector3 CenteredPos = new Vector3(50, 0, 0);
    private Vector3 Hidden = new Vector3(-1000, 0, 0);
    private Color ClearGray = new Color(0.7f, 0.7f, 0.7f);
    /// <summary>
    /// plat is the board on display, which RequestLeaderboardData compares each request against. It
    /// starts at 0 and becomes 2 (friends) after the first show.
    /// </summary>
    private int PS, plat;
    /// <summary>
    /// Cleared while a solo/versus slide runs; the Change coroutine sets it back.
    /// </summary>
    private bool CanChange = true;
    private GameObject ToIn, ToOut, TitleInstance;
    private float From;
    private bool shownOnce = false;
    /// <summary>
    /// True while a board swap runs or after AnimOut. RequestLeaderboardData ignores requests while
    /// it is set, and EndSwap clears it.
    /// </summary>
    private bool moving = false;

    /// <summary>
    /// Blocks a second write-permission request until WritePermsCallback answers.
    /// </summary>
    private bool CanAskWritePerms = true;

    public Sprite PopupClear;

	void Start () {
        // Slides the popup up to its resting y of -150, the same spot ShowLeaderboards(false)
        // returns it to.
        LeanTween.moveLocalY(ScoresPopup, -150, 0.5f).setEase(LeanTweenType.easeOutQuint);
        AudioManager.Instance.PopupIn();

        theme = PlayerPrefs.GetInt("themeMode", 0);
        // Only theme 1 swaps the sprite; any other stored value keeps the current one.
        if(theme == 1) Popup.sprite = PopupClear;

        // The first pulse runs 2.6 s after start and then every 2.6 s. One pulse takes 0.26 + 0.3
        // = 0.56 s, so it ends well before the next begins.
        InvokeRepeating("PulseSoloBtn", 2.6f, 2.6f);
        ShowingLeaderboards = false;
        moving = false;
        SectionText.text = LangManager.instance.GetText("ScoresSoloBtn");
	}

    void PulseSoloBtn(){
        // Grows the label to 1.2x, and RescaleSoloBtn runs on completion to bring it back to 1x.
        PS = LeanTween.scale(SectionText.rectTransform, new Vector3(1.2f, 1.2f, 1.2f), 0.26f).setEase(LeanTweenType.easeOutQuart).setOnComplete(RescaleSoloBtn).id;
    }

    void RescaleSoloBtn(){
        PS = LeanTween.scale(SectionText.rectTransform, new Vector3(1,1,1), 0.3f).setEase(LeanTweenType.easeInOutQuart).id;
    }

    //Exit button.
    public void AnimOut(){
        // Drops the popup to -1568. Setting moving also stops leaderboard requests during the
        // exit.
        LeanTween.moveLocalY(ScoresPopup, -1568, 0.5f).setEase(LeanTweenType.easeInCubic);
        AudioManager.Instance.PopupOut();
        moving = true;
    }

    //Assign next area (Last, Best, Total)
    public void ChangeArea(int A){
        VisibleArea = A;
        AudioManager.Instance.AudioTouch();
        // Resets every mask and total first, so only the pieces enabled below stay visible. If A
        // is not 1 to 3, everything stays hidden and the bottom bar falls to case 2.
        CleanPopup();
        switch(A){
            case 1:
                LastMask.SetActive(true);
                // The panel of the current section is centered and its twin parked at Hidden, so a
                // later ChangeSection can slide between them.
                if(IsSolo){
                    LastSolo.transform.localPosition = CenteredPos;
                    LastVersus.transform.localPosition = Hidden;
                    LSTotal.SetActive(true);
                } else {
                    LastVersus.transform.localPosition = CenteredPos;
                    LastSolo.transform.localPosition = Hidden;
                    LVTotal.SetActive(true);
                }
                LastBtn.color = Color.white;
                BestBtn.color = Color.clear;
                TotalBtn.color = Color.clear;
                LastT.color = Color.white;
                BestT.color = ClearGray;
                TotalT.color = ClearGray;
                break;
            case 2:
                BestMask.SetActive(true);
                if(IsSolo){
                    BestSolo.transform.localPosition = CenteredPos;
                    BestVersus.transform.localPosition = Hidden;
                    BSTotal.SetActive(true);
                } else {
                    BestVersus.transform.localPosition = CenteredPos;
                    BestSolo.transform.localPosition = Hidden;
                    BVTotal.SetActive(true);
                }
                LastBtn.color = Color.clear;
                BestBtn.color = Color.white;
                TotalBtn.color = Color.clear;
                LastT.color = ClearGray;
                BestT.color = Color.white;
                TotalT.color = ClearGray;
                break;
            case 3:
                TotalMask.SetActive(true);
                if(IsSolo){
                    TotalSolo.transform.localPosition = CenteredPos;
                    TotalVersus.transform.localPosition = Hidden;
                } else {
                    TotalVersus.transform.localPosition = CenteredPos;
                    TotalSolo.transform.localPosition = Hidden;
                }
                LastBtn.color = Color.clear;
                BestBtn.color = Color.clear;
                TotalBtn.color = Color.white;
                LastT.color = ClearGray;
                BestT.color = ClearGray;
                TotalT.color = Color.white;
                break;
        }
        // Solo Total uses strip 1, versus Total uses 3, and any Last or Best tab uses 2.
        if(IsSolo && VisibleArea == 3){
            MoveBottomBar(1);
        } else if(!IsSolo && VisibleArea == 3) {
            MoveBottomBar(3);
        } else {
            MoveBottomBar(2);
        }
    }

    //Changing section (Solo/Versus, and areas Last/Best/Total)
    public void ChangeSection(bool Next){
        // Ignores taps until the Change coroutine re-enables them, so slides cannot overlap.
        if(!CanChange) return;

        CanChange = false;
        // Only the totals are cleared here; the tab masks stay because the tab does not change.
        CleanTotals();
        StartCoroutine("Change");
        AudioManager.Instance.AudioTouch();
        // IsSolo still holds the old section here, so the versus panel of the current tab comes in
        // and the solo one goes out. IsSolo flips only after the switch.
        if(IsSolo){
            switch(VisibleArea){
                case 1:
                    ToIn = LastVersus;
                    ToOut = LastSolo;
                    LVTotal.SetActive(true);
                    break;
                case 2:
                    ToIn = BestVersus;
                    ToOut = BestSolo;
                    BVTotal.SetActive(true);
                    break;
                case 3:
                    ToIn = TotalVersus;
                    ToOut = TotalSolo;
                    break;
            }
            SectionText.text = LangManager.instance.GetText("ScoresVsBtn");
            IsSolo = false;
        } else {
            switch(VisibleArea){
                case 1:
                    ToIn = LastSolo;
                    ToOut = LastVersus;
                    LSTotal.SetActive(true);
                    break;
                case 2:
                    ToIn = BestSolo;
                    ToOut = BestVersus;
                    BSTotal.SetActive(true);
                    break;
                case 3:
                    ToIn = TotalSolo;
                    ToOut = TotalVersus;
                    break;
            }
            SectionText.text = LangManager.instance.GetText("ScoresSoloBtn");
            IsSolo = true;
        }
        // Next true gives From = -1000: the incoming panel starts at x -1000 and slides to 50,
        // while the outgoing one slides to +1000. Next false mirrors this.
        if(Next){
            From = -1000;
        } else {
            From = 1000;
        }
        ToIn.transform.localPosition = new Vector3(From, 0, 0);
        LeanTween.moveLocalX(ToIn, 50, 0.15f);
        LeanTween.moveLocalX(ToOut, From*-1, 0.15f);

        // Runs after IsSolo flipped, so the bar follows the new section.
        if(IsSolo && VisibleArea == 3){
            MoveBottomBar(1);
        } else if(!IsSolo && VisibleArea == 3) {
            MoveBottomBar(3);
        } else {
            MoveBottomBar(2);
        }
    }

    /// <summary>
    /// Waits 0.17 s, just longer than the 0.15 s panel slides, before allowing the next change.
    /// </summary>
    IEnumerator Change(){
        yield return new WaitForSeconds(0.17f);
        CanChange = true;
    }

    /// <summary>
    /// Case 1 hides the total background and lowers the versus bar to -125. Case 2 shows the
    /// background and lowers the bar. Case 3 hides the background and raises the bar to 0.
    /// TotalVersusBarIsVisible keeps a bar tween from repeating.
    /// </summary>
    void MoveBottomBar(int i){
        switch(i){
            case 1:
                totalBg.gameObject.SetActive(false);
                TotalBgBanner.gameObject.SetActive(false);
                if(TotalVersusBarIsVisible){
                    LeanTween.moveLocalY(TotalVersusBar, -125, 0.1f).setEase(LeanTweenType.easeOutQuad);
                    TotalVersusBarIsVisible = false;
                }
                break;
            case 2:
                totalBg.gameObject.SetActive(true);
                TotalBgBanner.gameObject.SetActive(true);
                if(TotalVersusBarIsVisible){
                    LeanTween.moveLocalY(TotalVersusBar, -125, 0.1f).setEase(LeanTweenType.easeOutQuad);
                    TotalVersusBarIsVisible = false;
                }
                break;
            case 3:
                totalBg.gameObject.SetActive(false);
                TotalBgBanner.gameObject.SetActive(false);
                if(!TotalVersusBarIsVisible){
                    // The 0.15 s delay lets the section slide finish before the bar rises.
                    LeanTween.moveLocalY(TotalVersusBar, 0, 0.1f).setEase(LeanTweenType.easeOutQuad).setDelay(0.15f);
                    TotalVersusBarIsVisible = true;
                }
                break;
        }
    }

    /// <summary>
    /// Clears all three tab masks and all four total blocks; CleanTotals below clears only the
    /// totals.
    /// </summary>
    void CleanPopup(){
        LastMask.SetActive(false);
        BestMask.SetActive(false);
        TotalMask.SetActive(false);
        LSTotal.SetActive(false);
        LVTotal.SetActive(false);
        BSTotal.SetActive(false);
        BVTotal.SetActive(false);
    }

    void CleanTotals(){
        LSTotal.SetActive(false);
        LVTotal.SetActive(false);
        BSTotal.SetActive(false);
        BVTotal.SetActive(false);
    }

    public void ShowLeaderboards(bool show){
        // Looked up by tag on the first call and kept once found.
        if(TitleInstance == null)
            TitleInstance = GameObject.FindGameObjectWithTag("Title");

        // Ignores calls while a panel move runs. LeaderboardsIn or LeaderboardsOut clears
        // MovingLbPanel when the tween ends.
        if(MovingLbPanel || TitleInstance == null) return;
        MovingLbPanel = true;

        ShowingLeaderboards = show;
        if(show)
            AudioManager.Instance.PopupIn();
        else
            AudioManager.Instance.PopupOut();

        if(show){
            //First time, by default we ask for friends.
            if(!shownOnce){
                // Board 2 is friends. The boards and the login prompt start invisible with loading
                // on, until GetSocialData runs in LeaderboardsIn.
                LeaderboardsGroup.BoardToDisplay = 2;
                LeaderboardsTitle.text = LangManager.instance.GetText("LeaderboardFriendsTitle");
                Boards.alpha = 0;
                FacebookLogin.alpha = 0;
                LeaderboardsGroup.SetLoading(true);
            }

            LeaderboardsGroup.gameObject.SetActive(true);
            LeanTween.moveLocalY(TitleInstance, 13.11f, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveLocalY(ScoresPopup, 1740, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveY(PhraseGroup, 2384, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            // All four tweens take 0.5 s; only this one carries the completion callback.
            LeanTween.moveLocalY(LeaderboardsGroup.gameObject, -100, 0.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(LeaderboardsIn);
        } else {
            // Reactivates the popup and phrase group first, since LeaderboardsIn deactivated them
            // once they were off screen.
            ScoresPopup.SetActive(true);
            PhraseGroup.gameObject.SetActive(true);
            LeanTween.moveLocalY(TitleInstance, 3.27f, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveLocalY(ScoresPopup, -150, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveY(PhraseGroup, 494, 0.5f).setEase(LeanTweenType.easeInOutCubic);
            LeanTween.moveLocalY(LeaderboardsGroup.gameObject, -1990, 0.5f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(LeaderboardsOut);
        }
    }

    void LeaderboardsIn(){
        // Data is fetched only on the first show, after the panel has arrived. Setting plat = 2
        // matches the friends board chosen in ShowLeaderboards, so a later request for board 2 is
        // ignored.
        if(!shownOnce){
            LeaderboardsGroup.DataReadyCallback(LeaderboardDataReady);
            GetSocialData();
            shownOnce = true;
            plat = 2;
        }

        MovingLbPanel = false;
        ScoresPopup.SetActive(false);
        PhraseGroup.gameObject.SetActive(false);
    }

    void LeaderboardsOut(){
        MovingLbPanel = false;
        LeaderboardsGroup.gameObject.SetActive(false);
    }

    public void RequestLeaderboardData(int platform){
        // Drops requests while a swap runs or the popup is exiting.
        if(moving)
            return;

        // Board 1 needs an authenticated MultiplayerController. Otherwise sign-in starts, and
        // GoogleSignCallback retries this call with 1 on success.
        if(platform.Equals(1) && !MultiplayerController.Instance.IsAuthenticated()){
            MultiplayerController.Instance.SocialSignIn(GoogleSignCallback);
            return;
        }

        AudioManager.Instance.AudioTouch();
        // The touch sound plays even when the board is already shown; nothing else happens then.
        if(plat.Equals(platform))
            return;

        moving = true;
        plat = platform;
        // SwapOutAnim reads plat, not BoardToDisplay, and runs only after the 0.15 s title tween,
        // so BoardToDisplay is set by then.
        BoardSwapInAnim();
        LeaderboardsGroup.BoardToDisplay = platform;
    }

    void BoardSwapInAnim(){
        LeaderboardsGroup.DataReadyCallback(LeaderboardDataReady);
        // The title drops to y -90 while the boards fade out, both over 0.15 s; SwapOutAnim runs
        // when the title tween ends.
        LeanTween.moveY(LeaderboardsTitle.rectTransform, -90, 0.15f).setEase(LeanTweenType.easeInQuad).setOnComplete(SwapOutAnim);
        LeanTween.alphaCanvas(Boards, 0, 0.15f);
    }

    void SwapOutAnim(){
        // Case 1 is the global board and case 2 is friends; the selector moves to x 130 or -130 to
        // mark the choice.
        switch(plat){
            case 1:
                // Hides the friends login prompt, if it is shown, before the global board loads.
                if(FacebookLogin.alpha > 0.1f)
                    FacebookLogin.alpha = 0;

                LeaderboardSelect.anchoredPosition = new Vector2(130, -615.15f);
                LeaderboardsTitle.text = LangManager.instance.GetText("LeaderboardGlobalTitle");
                LeaderboardsGroup.SetLoading(true);

                if(Boards.alpha > 0.1f)
                    Boards.alpha = 0;

                MultiplayerController.Instance.GetGlobalLeaderboard(LeaderboardsGroup);
                break;
            case 2:
                LeaderboardSelect.anchoredPosition = new Vector2(-130, -615.15f);
                LeaderboardsTitle.text = LangManager.instance.GetText("LeaderboardFriendsTitle");
                GetSocialData();
                break;
        }
    }

    void LeaderboardDataReady(){
        // Reverses BoardSwapInAnim: the title returns to y 0 and the boards fade in over 0.15 s,
        // then EndSwap clears moving.
        LeanTween.moveY(LeaderboardsTitle.rectTransform, 0, 0.15f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.alphaCanvas(Boards, 1, 0.15f).setOnComplete(EndSwap);
    }

    void EndSwap(){
        moving = false;
    }

    /// <summary>
    /// Retries board 1 only on a successful sign-in; a failure leaves the current board shown.
    /// </summary>
    public void GoogleSignCallback(bool b){
        if(b)
            RequestLeaderboardData(1);
    }

    void GetSocialData(){
        // With write permission, the social scores load into the group. Without it, the login
        // prompt fades in and EndSwap is chained to that fade, so moving is cleared on this path
        // too.
        if(FacebookManager.instance.HasWritePerms()){
            if(FacebookLogin.alpha > 0.1f)
                FacebookLogin.alpha = 0;

            LeaderboardsGroup.SetLoading(true);
            FacebookManager.instance.GetSocialSocres(LeaderboardsGroup);
        } else {
            LeaderboardsGroup.SetFaceLoginScore();
            LeanTween.moveY(LeaderboardsTitle.rectTransform, 0, 0.15f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.alphaCanvas(FacebookLogin, 1, 0.15f).setOnComplete(EndSwap);
        }
    }

    /// <summary>
    /// FaceBtnDown, FaceBtnUp and FaceBtnExit form a tap: the request goes out only when a press is
    /// released without leaving the button first.
    /// </summary>
    public void FaceBtnDown(){
        AskFacePerms = true;
    }

    public void FaceBtnUp(){
        // CanAskWritePerms stays false until WritePermsCallback runs, so repeat taps during a
        // pending request do nothing.
        if(AskFacePerms && CanAskWritePerms){
            CanAskWritePerms = false;
            FacebookManager.instance.AskForWritePerms(WritePermsCallback);
        }

        AskFacePerms = false;
    }

    public void FaceBtnExit(){
        AskFacePerms = false;
    }

    public void WritePermsCallback(bool b){
        // On success the social scores load and the login prompt is hidden; in either case asking
        // is allowed again.
        if(b){
            GetSocialData();
            FacebookLogin.alpha = 0;
        }

        CanAskWritePerms = true;
    }

    //Show achievements.
    public void RequestAchievements(){
        MultiplayerController.Instance.ShowAchievements();
    }
}
