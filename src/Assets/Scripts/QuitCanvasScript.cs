/*
 * A single popup is reused as the quit confirmation, the GrannyInfo card, the Everyplay recording
 * tutorial and the challenge info cards. Each opener sets a mode flag, locks input through
 * CanInteract, restyles the shared background, title, description and button, then slides the
 * popup in with AnimIn. QuitRequest is the confirm button. In an info mode it stores the tutorial
 * as seen and slides the panel down. Otherwise it either opens the quit panel or, when that panel
 * is already out, flies it upward and quits the app. DismissFinish runs when the slide down ends,
 * restores input and clears every mode flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class QuitCanvasScript : MonoBehaviour
{
    public GameObject QuitPopup;
    public GameObject ChallengeInfoObjs;
    public Image Bg;
    public TextMeshProUGUI Desc, Title, Btn;
    public Sprite BgClear, BgClean, BgTopping;
    public RectTransform BtnTxt, QuitBackPanel, CancelBtn;
    public EveryplayRecordBtn RecBtn;    
    public AudioClip PopIn, PopOut;

    /// <summary>
    /// Cleared whenever a panel opens or closes, and set back to true only in AnimInFinish and
    /// DismissFinish, so presses made during a slide are ignored.
    /// </summary>
    private bool CanInteract = true;
    private int PopAnimId;
    private MainMenuHandler MenuHandler;
    private int theme, BtnTxtAnimId;
    public bool IsPanelOut = false;
    /// <summary>
    /// These flags choose what QuitRequest does, and DismissFinish clears them all after the slide
    /// down.
    /// </summary>
    public bool InfoMode, RecTuto, ChallengeInfo;

    void Start()
    {
        // Theme value 1 switches to the BgClear sprite and dark grey description text; any other
        // value keeps the inspector defaults.
        theme = PlayerPrefs.GetInt("themeMode", 0);

        if (theme.Equals(1))
        {
            Bg.sprite = BgClear;
            Desc.color = new Color(0.2f, 0.2f, 0.2f);
        }

        MenuHandler = Camera.main.GetComponent<MainMenuHandler>();
    }

    void OnEnable()
    {
        // OnEnable runs again each time the panel is reactivated, so the pulse restarts after 1s
        // and repeats every 2.2s. dismissQuit and programKillAnimation cancel it.
        InvokeRepeating("AnimBtnTxt", 1f, 2.2f);
    }

    public void QuitRequest(bool FromAndroidBtn)
    {
        // The quit path is not entered while a tween is running or while DataControl.IsSaving is
        // set.
        if (!CanInteract || DataControl.IsSaving)
            return;

        CanInteract = false;

        // The info modes are checked in this order before the quit logic. For them the confirm
        // button means "done": the PlayerPrefs flag is set to 1 and the owner is told true.
        if (InfoMode)
        {
            PlayerPrefs.SetInt("GrannyTuto", 1);
            MenuHandler.GrannyTutoEnd(true);
            dismissQuit(false);
            return;
        }

        if(RecTuto)
        {
            PlayerPrefs.SetInt("RecTuto", 1);
            RecBtn.RecTutoEnd(true);
            dismissQuit(false);
            return;
        }

        if (ChallengeInfo)
        {
            dismissQuit(false);
            return;
        }

        // A second confirm while the quit panel is out flies it up and calls Application.Quit when
        // that tween completes.
        if (IsPanelOut)
        {
            programKillAnimation();

            IsPanelOut = false;
        }
        else
        {
            IsPanelOut = true;

            // This layout matches GrannyInfo, except that the description here is centred at full
            // width (930).
            Bg.sprite = BgTopping;
            Bg.rectTransform.sizeDelta = new Vector2(990, 690);
            Title.fontSize = 50;
            Title.rectTransform.anchoredPosition = new Vector2(0, -135);
            Desc.rectTransform.anchoredPosition = new Vector2(0, -18);
            Desc.rectTransform.sizeDelta = new Vector2(930, 200);
            Desc.alignment = TextAlignmentOptions.Midline;
            CancelBtn.anchoredPosition = new Vector2(-415, 112);
            BtnTxt.anchoredPosition = new Vector2(0, 115);
            ChallengeInfoObjs.SetActive(false);

            Title.text = LangManager.instance.GetText("QuitPanelTitle");
            Desc.text = LangManager.instance.GetText("QuitPanelDesc");
            Btn.text = LangManager.instance.GetText("QuitPanelBtn");

            // Activated before AnimIn so the popup is visible while it slides in.
            gameObject.SetActive(true);
            AnimIn();
        }
    }

    public void GrannyInfo()
    {
        if (!CanInteract)
            return;

        InfoMode = true;
        CanInteract = false;
        IsPanelOut = true;

        Bg.sprite = BgTopping;
        Bg.rectTransform.sizeDelta = new Vector2(990, 690);
        Title.fontSize = 50;
        Title.rectTransform.anchoredPosition = new Vector2(0, -135);
        // Language index 5 gets a 320-wide description and every other language gets 300.
        if (DataControl.Instance.GetLang().Equals(5))
            Desc.rectTransform.sizeDelta = new Vector2(320, 200);
        else
            Desc.rectTransform.sizeDelta = new Vector2(300, 200);
        
        // The narrow description is moved 40 right and left-aligned, unlike the centred quit
        // layout.
        Desc.rectTransform.anchoredPosition = new Vector2(40, -18);
        CancelBtn.anchoredPosition = new Vector2(-415, 112);
        BtnTxt.anchoredPosition = new Vector2(0, 115);
        
        Desc.alignment = TextAlignmentOptions.MidlineLeft;
        ChallengeInfoObjs.SetActive(false);

        Title.text = LangManager.instance.GetText("ZenInfoTitle");
        Desc.text = LangManager.instance.GetText("ZenInfoDesc");
        Btn.text = LangManager.instance.GetText("ZenInfoBtn");

        gameObject.SetActive(true);
        AnimIn();
    }

    public void Challengeinfo(int challenge)
    {
        if (!CanInteract)
            return;

        ChallengeInfo = true;
        CanInteract = false;
        IsPanelOut = true;

        // Challenge cards use BgClean, a smaller title and button positions 10 higher than the
        // other layouts.
        Bg.sprite = BgClean;        
        Title.fontSize = 37;
        Title.rectTransform.anchoredPosition = new Vector2(0, -139);
        Desc.rectTransform.anchoredPosition = new Vector2(45, -8);
        Desc.rectTransform.sizeDelta = new Vector2(930, 200);
        CancelBtn.anchoredPosition = new Vector2(-415, 122);
        BtnTxt.anchoredPosition = new Vector2(0, 125);

        Desc.alignment = TextAlignmentOptions.MidlineLeft;
        ChallengeInfoObjs.SetActive(true);

        Btn.text = LangManager.instance.GetText("ZenInfoBtn");
        
        // Only codes 21 to 25 set the background height and texts. For example, 23 gives a height
        // of 860. Any other code keeps the title, description and size left by the previous panel.
        switch (challenge)
        {
            case 21:
                Bg.rectTransform.sizeDelta = new Vector2(990, 785);
                Title.text = LangManager.instance.GetText("BaikohSaysMoreInfoTitle");
                Desc.text = LangManager.instance.GetText("BaikohSaysMoreInfoDesc");
                break;
            case 22:
                Bg.rectTransform.sizeDelta = new Vector2(990, 730);
                Title.text = LangManager.instance.GetText("DictationMoreInfoTitle");
                Desc.text = LangManager.instance.GetText("DictationMoreInfoDesc");
                break;
            case 23:
                Bg.rectTransform.sizeDelta = new Vector2(990, 860);
                Title.text = LangManager.instance.GetText("WordListMoreInfoTitle");
                Desc.text = LangManager.instance.GetText("WordListMoreInfoDesc");
                break;
            case 24:
                Bg.rectTransform.sizeDelta = new Vector2(990, 830);
                Title.text = LangManager.instance.GetText("NoRepeatMoreInfoTitle");
                Desc.text = LangManager.instance.GetText("NoRepeatMoreInfoDesc");
                break;
            case 25:
                Bg.rectTransform.sizeDelta = new Vector2(990, 830);
                Title.text = LangManager.instance.GetText("BombChallengeMoreInfoTitle");
                Desc.text = LangManager.instance.GetText("BombChallengeMoreInfoDesc");
                break;
        }

        gameObject.SetActive(true);
        AnimIn();
    }

    public void EveryplayInfo()
    {
        if (!CanInteract)
            return;

        RecTuto = true;
        CanInteract = false;
        IsPanelOut = true;

        // EveryplayInfo does not change the sprite, background size, title font or button
        // positions, so those keep whatever the last panel set.
        gameObject.SetActive(true);
        AnimIn();
        Desc.rectTransform.anchoredPosition = new Vector2(0, -18);
        Desc.rectTransform.sizeDelta = new Vector2(930, 200);
        Desc.alignment = TextAlignmentOptions.Midline;

        Title.text = LangManager.instance.GetText("RecInfoTitle");
        Desc.text = LangManager.instance.GetText("RecInfoDesc");
        Btn.text = LangManager.instance.GetText("RecInfoBtn");
    }

    public void DismissRequest()
    {
        if (!CanInteract)
            return;

        // The mode flags are still set here, because DismissFinish clears them only after the
        // slide down ends.
        dismissQuit(false);
        CanInteract = false;

        if (InfoMode)
        {
            MenuHandler.GrannyTutoEnd(false);
        }
        if(RecTuto)
        {
            RecBtn.RecTutoEnd(false);
        }
    }

    private void AnimIn()
    {
        // When a tween on the popup is already running, the slide, the fade and the sound are all
        // skipped.
        if (!LeanTween.isTweening(QuitPopup))
        {
            LeanTween.alpha(QuitBackPanel, 0.4f, 0.3f);

            // Challenge cards rest at local y -70 and the other panels at 0. AnimInFinish unlocks
            // input once the 0.4s slide ends.
            PopAnimId = LeanTween.moveLocalY(QuitPopup, ChallengeInfo ? -70 : 0, 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(AnimInFinish).id;

            AudioManager.Instance.PlaySingle(PopIn);
        }
    }

    private void dismissQuit(bool ToTop)
    {
        if (!LeanTween.isTweening(QuitPopup))
        {
            LeanTween.alpha(QuitBackPanel, 0.0f, 0.3f);

            // The popup slides down to -1350 while the back panel fades out, and DismissFinish
            // deactivates the panel afterwards.
            PopAnimId = LeanTween.moveLocalY(QuitPopup, -1350, 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete(DismissFinish).id;

            AudioManager.Instance.PlaySingle(PopOut);
        }

        // The pulse is stopped and the scale reset to 1, so the button text is not left at 1.2.
        CancelInvoke("AnimBtnTxt");
        if (LeanTween.isTweening(BtnTxtAnimId))
        {
            LeanTween.cancel(BtnTxtAnimId);
            BtnTxt.localScale = Vector3.one;
        }
    }

    private void programKillAnimation()
    {
        // The popup exits upward to 1400 instead of down, and the back panel is not faded.
        LeanTween.moveLocalY(QuitPopup, 1400, 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(QuitBaikoh);

        AudioManager.Instance.PlaySingle(PopOut);

        CancelInvoke("AnimBtnTxt");
        if (LeanTween.isTweening(BtnTxtAnimId))
        {
            LeanTween.cancel(BtnTxtAnimId);
            BtnTxt.localScale = Vector3.one;
        }
    }

    private void AnimBtnTxt()
    {
        // One pulse grows the text to 1.2 over 0.3s, then RescaleBtnTxt shrinks it back over 0.3s,
        // so 0.6s of each 2.2s cycle moves. BtnTxtAnimId always holds the half that is currently
        // running so it can be cancelled.
        BtnTxtAnimId = LeanTween.scale(BtnTxt, new Vector3(1.2f, 1.2f, 1.2f), 0.3f).setEase(LeanTweenType.easeOutQuart).setOnComplete(RescaleBtnTxt).id;
    }

    private void RescaleBtnTxt()
    {
        BtnTxtAnimId = LeanTween.scale(BtnTxt, Vector3.one, 0.3f).setEase(LeanTweenType.easeInOutQuart).id;
    }

    void QuitBaikoh()
    {
        Application.Quit();
    }

    private void AnimInFinish()
    {
        CanInteract = true;
    }

    /// <summary>
    /// Every flag returns to its idle value, so the next opener starts from a clean state.
    /// </summary>
    private void DismissFinish()
    {
        CanInteract = true;
        gameObject.SetActive(false);
        IsPanelOut = false;
        InfoMode = false;
        RecTuto = false;
        ChallengeInfo = false;
    }
}
