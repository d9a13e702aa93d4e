/*
 * Runs the in-game back, retry, restart, quit and popup-dismiss buttons. TouchedDown records the
 * action code and shows the pressed sprite, TouchedExit cancels the press, and TouchedUp acts on
 * it. Most actions slide the HUD off screen and then load the title, multiplayer-select or
 * singleplayer scene after a short delay. Restart and quit instead show a confirmation text that
 * needs a second tap with the same code within two seconds. The static fields are shared by every
 * instance, so one accepted press blocks the other buttons until Pressable is set again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class backButtonScript : MonoBehaviour
{
    public GameObject uiBottom;
    public GameObject uiButton;
    public GameObject scoreTextHolder;
    public GameObject TopUi;
    public GameObject BadgesBar;

    public GameObject BadgesPopup;
    public GameObject LostPopup;

    public GameObject BetPanel;

    /// <summary>
    /// Taken from the main camera in Start; the scene-changing paths depend on it.
    /// </summary>
    LostHandler lostHandler;
    gameConstructor gameC;
    private Image myImg;
    public Sprite Pressed;
    public Sprite UnPressed;
    bool Touched;
    /// <summary>
    /// Static and shared by every button: the first accepted release clears it, so later releases
    /// on any button do nothing until Unpause or a new Start sets it back to true.
    /// </summary>
    static bool Pressable;

    /// <summary>
    /// The action code from the last TouchedDown. TouchedUp, the coroutines and OnDisable all read
    /// it later.
    /// </summary>
    int Type;
    TextMeshProUGUI ButtonText;

    public MoreOptionsToggle Mot;

    public TextMeshProUGUI QuitConfirmTxt;
    private RectTransform QuitConfirmTxtTransform;
    /// <summary>
    /// True while a restart or quit confirmation is showing. ModeToConfirm holds the action code
    /// that raised it, and ConfirmTxtAnim holds the LeanTween id so a running slide can be
    /// cancelled.
    /// </summary>
    static bool BackConfirm;
    static int ConfirmTxtAnim;
    static int ModeToConfirm;//0-5


    // Use this for initialization
    void Start()
    {
        // Static fields keep their values across scene loads, so each Start resets the shared
        // press and confirmation state.
        Pressable = true;
        lostHandler = Camera.main.GetComponent<LostHandler>();
        gameC = Camera.main.GetComponent<gameConstructor>();
        BackConfirm = false;
        ConfirmTxtAnim = 0;
        ModeToConfirm = 0;
        myImg = GetComponent<Image>();
    }

    //0-back 1-retry 2-restart 3-gotomenu 4-blobToMenu 5BetPanel
    public void TouchedDown(int T)
    {
        AudioManager.Instance.AudioTouch();
        Type = T;
        // Only the retry button shrinks while held; TouchedUp and TouchedExit scale it back to
        // one.
        if (T.Equals(1))
        {
            LeanTween.scale(this.gameObject, new Vector3(0.95f, 0.95f, 0.95f), 0.1f);
        }
        Touched = true;
        // A Sprite field tests false when unassigned, so the image stays unchanged if no pressed
        // sprite is set.
        if (Pressed)
        {
            myImg.sprite = Pressed;
        }
    }

    public void TouchedUp()
    {
        if (UnPressed)
        {
            myImg.sprite = UnPressed;
        }

        // Until LostHandler.ReadyToGo is set, a release only restores the sprite.
        if (!LostHandler.ReadyToGo) { return; }

        if (Type.Equals(1))
        {
            if (ButtonText == null)
            {
                ButtonText = GetComponentInChildren<TextMeshProUGUI>();
            }
            LeanTween.scale(this.gameObject, Vector3.one, 0.1f);

            // In multiplayer, retry never reaches the scene-change path. It only updates the
            // label, and then either leaves the game when the player has no lives or asks for a
            // rematch while the opponent is still present with lives left. It returns in every
            // case.
            if (gameConstructor.IsMultiplayer)
            {
                if (!DataControl.Instance.UserHasLives())
                {
                    ButtonText.text = LangManager.instance.GetText("GameOverVsNoLivesBtn");

                    MultiplayerController.Instance.LeaveGame(false);
                }
                else
                {
                    if (!MultiplayerController.Instance.DidOpLeft() && MultiplayerController.Instance.OpLives > 0)
                    {
                        ButtonText.text = LangManager.instance.GetText("WaitingOpponent");

                        MultiplayerController.Instance.IwantRematch();
                    }
                    else
                    {
                        ButtonText.text = LangManager.instance.GetText("GameOverVsP2LeftBtn");
                    }
                }
                return;
            }
        }
        // Touched is false after the pointer exits, so dragging off the button before release does
        // nothing.
        if (Touched && Pressable)
        {
            // Cleared before any action runs, so a second release during the 0.5 s slide is
            // ignored.
            Pressable = false;
            persistentTitle.started = false;
            if (Type.Equals(0) || Type.Equals(1))
            {
                lostHandler.BadgeUnlockDismiss();
            }
            if (Type.Equals(4))
            {
                Camera.main.GetComponent<animateSingleplayerIntro>().HideBlob(true);
            }
            // Restart (2) and quit (3) go through the two-tap confirmation. Every other code
            // slides the top UI and score up, and the bottom bars down, over 0.4 s.
            if (Type.Equals(2) || Type.Equals(3))
            {
                Unpause();
            }
            else
            {
                Camera.main.GetComponent<selectedController>().rePositionSelecteds(false);
                LeanTween.moveLocalY(TopUi, 1217f, 0.4f).setEase(LeanTweenType.easeInBack);
                LeanTween.moveLocalY(uiBottom, -1100f, 0.4f).setEase(LeanTweenType.easeInBack);
                LeanTween.moveLocalY(scoreTextHolder, 1200f, 0.4f).setEase(LeanTweenType.easeInBack);
                LeanTween.moveLocalY(uiButton, -1100f, 0.4f).setEase(LeanTweenType.easeInBack);
                LeanTween.moveLocalY(BadgesBar, -1100f, 0.4f).setEase(LeanTweenType.easeInBack);
                if (Type.Equals(0) || Type.Equals(4) || Type.Equals(5))
                {
                    StartCoroutine(GoBack());
                }
                else if (Type.Equals(1))
                {
                    StartCoroutine(RetryGame());
                }
                gameC.IgnoreDeath = true;

                DataControl.Instance.SaveData();
            }
        }
    }

    public void TouchedExit()
    {
        Touched = false;
        if (Type.Equals(1))
        {
            LeanTween.scale(this.gameObject, Vector3.one, 0.1f);
        }
        if (UnPressed)
        {
            myImg.sprite = UnPressed;
        }
    }

    /// <summary>
    /// Drops the popup that matches the action code, then waits 0.5 s so the 0.4 s slides finish
    /// before the audio changes and the scene changes.
    /// </summary>
    IEnumerator GoBack()
    {
        if (gameC.GameHasStarted) { 
            DataControl.Instance.FreeBadgeTypes.Clear();
        }

        if (Type.Equals(4))
        {
            LeanTween.moveLocalY(BadgesPopup, -1800f, 0.4f).setEase(LeanTweenType.easeInBack);
        }
        else if (Type.Equals(0))
        {
            LeanTween.moveLocalY(LostPopup, -1900f, 0.4f).setEase(LeanTweenType.easeInBack);
        }
        else if (Type.Equals(5))
        {
            LeanTween.moveLocalY(BetPanel, -1950f, 0.4f).setEase(LeanTweenType.easeInBack);
        }
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.LowPassOn();

        if (gameConstructor.IsMultiplayer)
        {
            // Marks an early exit only when ObstacleBehavior.GameEnded is still false.
            if (!ObstacleBehavior.GameEnded) { VersusMenuManager.IleftMidMatch = true; }

            MultiplayerController.Instance.LeaveGame(false);

            SceneManager.LoadScene("multiplayerSelect");
        }
        else
        {
            // The skill reset check runs only in game mode 1, mid-game, and when the run did not
            // start on the last tier.
            if (gameConstructor.GameMode.Equals(1) && (gameC.OnMidGame() && !gameConstructor.startedOnLastTier))
            {
                DataControl.Instance.CheckForSkillReset();
            }

            MainMenuHandler.FromMenu = false;

            // When the challenge ad is shown, this coroutine does not load the title scene itself;
            // it hands off to TryShowChallengeInterstitial(true).
            if (gameConstructor.onChallenge && DataControl.Instance.showChallengeAd)
            {
                AppodealManager.instance.TryShowChallengeInterstitial(true);
            }
            else { 
                SceneManager.LoadScene("titlescreen");
            }
        }
    }

    /// <summary>
    /// Retry in multiplayer was already handled in TouchedUp, so this exits at once. Unlike GoBack,
    /// the lost popup moves up (+1900), and the low-pass filter is turned off rather than on.
    /// </summary>
    IEnumerator RetryGame()
    {
        if (gameConstructor.IsMultiplayer) { yield break; }

        if (gameC.GameHasStarted)
        {
            DataControl.Instance.FreeBadgeTypes.Clear();
        }
        if (Type.Equals(1))
        {
            LeanTween.moveLocalY(LostPopup, 1900f, 0.4f).setEase(LeanTweenType.easeInBack);
        }
        yield return new WaitForSeconds(0.5f);

        AudioManager.Instance.LowPassOff();

        if (gameConstructor.onChallenge && DataControl.Instance.showChallengeAd)
        {
            AppodealManager.instance.TryShowChallengeInterstitial(false);
        }
        else
        {
            SceneManager.LoadScene("singleplayerGame");
        }
    }

    /// <summary>
    /// Ignores Pressable and ReadyToGo. It fetches gameC itself in case it runs before Start.
    /// </summary>
    public void BackFromAndroidBtn(bool IsGameOver)
    {
        if (gameC == null)
        {
            gameC = Camera.main.GetComponent<gameConstructor>();
        }
        LeanTween.moveLocalY(TopUi, 1217f, 0.4f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocalY(uiBottom, -1100f, 0.4f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocalY(scoreTextHolder, 1200f, 0.4f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveLocalY(uiButton, -1100f, 0.4f).setEase(LeanTweenType.easeInBack);
        // The scene change is chained with setOnComplete to this slide, so ToMenuFromAndroidButton
        // runs after 0.4 s.
        LeanTween.moveLocalY(BadgesBar, -1100f, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(ToMenuFromAndroidButton);
        if (IsGameOver)
        {
            if (LostPopup)
            {
                LeanTween.moveLocalY(LostPopup, -1900f, 0.4f).setEase(LeanTweenType.easeInBack);
            }
        }
        else
        {
            if (BadgesPopup != null)
            {
                Camera.main.GetComponent<animateSingleplayerIntro>().HideAllObjects();

                LeanTween.moveLocalY(BadgesPopup, -1800f, 0.4f).setEase(LeanTweenType.easeInBack);
            }
        }
        
        // All exit bookkeeping here, including saving and IgnoreDeath, happens only once the game
        // has started.
        if (gameC.GameHasStarted) {
            if(gameConstructor.GameMode.Equals(1) && !gameConstructor.IsMultiplayer && !gameConstructor.startedOnLastTier && gameC.OnMidGame()) {
                DataControl.Instance.CheckForSkillReset();
            }

            DataControl.Instance.FreeBadgeTypes.Clear();
            DataControl.Instance.SaveData();
            gameC.IgnoreDeath = true;
        }
    }

    void ToMenuFromAndroidButton()
    {
        AudioManager.Instance.LowPassOn();

        if (gameConstructor.IsMultiplayer)
        {
            // Unlike GoBack, this path decides on an early exit with gameC.OnMidGame() and calls
            // LeaveGame(true).
            if (gameC.OnMidGame()) { VersusMenuManager.IleftMidMatch = true; }

            MultiplayerController.Instance.LeaveGame(true);

            SceneManager.LoadScene("multiplayerSelect");
        }
        else
        {
            MainMenuHandler.FromMenu = false;

            if (gameConstructor.onChallenge && DataControl.Instance.showChallengeAd)
            {
                AppodealManager.instance.TryShowChallengeInterstitial(true);
            }
            else {
                SceneManager.LoadScene("titlescreen");
            }
        }
    }

    /// <summary>
    /// Two-tap confirmation. The first tap shows the text and starts a timer. A second tap with the
    /// same code while BackConfirm is set saves and calls Mot.ResumeFromBtn. For example, quit (3)
    /// then quit within the timer confirms, but quit then restart (2) only switches the text and
    /// restarts the timer.
    /// </summary>
    void Unpause()
    {
        if (QuitConfirmTxtTransform == null)
        {
            QuitConfirmTxtTransform = QuitConfirmTxt.GetComponent<RectTransform>();
        }
        // StopCoroutine by name stops only a CancelConfirm started on this same component.
        StopCoroutine("CancelConfirm");

        // So quando clica de novo
        if (BackConfirm && ModeToConfirm.Equals(Type))
        {
            DataControl.Instance.SaveData();

            if (gameC.GameHasStarted)
            {
                DataControl.Instance.FreeBadgeTypes.Clear();
            }

            gameC.IgnoreDeath = true;

            Mot.ResumeFromBtn(Type);
        }
        else
        {
            if (Type.Equals(2))
            {
                QuitConfirmTxt.text = LangManager.instance.GetText("RestartConfirmTxt");
                // Restart text sits at x 375 and quit text at x -375. Both rest at y 660 and slide
                // to 300 when shown.
                QuitConfirmTxtTransform.anchoredPosition = new Vector2(375f, 660f);
            }
            else if (Type.Equals(3))
            {
                QuitConfirmTxt.text = LangManager.instance.GetText("QuitConfirmTxt");
                QuitConfirmTxtTransform.anchoredPosition = new Vector2(-375f, 660f);
            }

            // In
            if (LeanTween.isTweening(ConfirmTxtAnim))
            {
                LeanTween.cancel(ConfirmTxtAnim);
            }

            // setIgnoreTimeScale keeps the slide moving even when Time.timeScale is zero.
            ConfirmTxtAnim = LeanTween.moveY(QuitConfirmTxtTransform, 300f, 0.3f).setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true).id;
            

            StartCoroutine("CancelConfirm");
            // Set back to true so the confirming second tap can get past the check in TouchedUp.
            Pressable = true;
            BackConfirm = true;
        }
    }

    void OnDisable()
    {
        // Only the quit button resets the text here. The static confirmation state would otherwise
        // still be set the next time it is shown.
        if (Type.Equals(3))
        {
            if (QuitConfirmTxtTransform == null)
            {
                QuitConfirmTxtTransform = QuitConfirmTxt.GetComponent<RectTransform>();
            }

            if (LeanTween.isTweening(ConfirmTxtAnim))
            {
                LeanTween.cancel(ConfirmTxtAnim);
            }

            QuitConfirmTxtTransform.anchoredPosition = new Vector2(0f, 660f);

            ModeToConfirm = 0;
            BackConfirm = false;
        }
    }

    IEnumerator CancelConfirm()
    {
        // Runs synchronously when StartCoroutine is called, so ModeToConfirm is set before Unpause
        // sets BackConfirm.
        ModeToConfirm = Type;
        yield return CoroutineUtilities.WaitForRealTime(2f);
        ConfirmOut();
    }

    /// <summary>
    /// Clears the confirmation and slides the text back to y 660 with easeInCubic, again ignoring
    /// time scale.
    /// </summary>
    void ConfirmOut()
    {
        ModeToConfirm = 0;
        BackConfirm = false;
        if (LeanTween.isTweening(ConfirmTxtAnim))
        {
            LeanTween.cancel(ConfirmTxtAnim);
        }

        ConfirmTxtAnim = LeanTween.moveY(QuitConfirmTxtTransform, 660f, 0.3f).setEase(LeanTweenType.easeInCubic).setIgnoreTimeScale(true).id;
    }
}
