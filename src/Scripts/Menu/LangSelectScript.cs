/*
 * Runs a language picker panel in one of two modes, main menu or tutorial, chosen by InitPanel.
 * InitPanel must run first, because it sets the mode, the handler that receives choices and the
 * current language index. ButtonPressed forwards a chosen language to MainMenuHandler or
 * TutorialControl. ChangeLangState takes a language and a BundleState value and updates that
 * language's nail and icon: a spinning circle while downloading, a green/gray swap when done or
 * changing, and a blue arrow plus the download-failed panel on error. The fields CurLangIcon and
 * CurLangNail track which button is green, LangDownFailNum keeps the failed language for a retry,
 * and OnDownFailedPanel blocks language presses while the failure panel is up.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LangSelectScript : MonoBehaviour {

    public Sprite GreenNail;
    public Sprite GreenCheck;
    public Sprite GrayNail;
    public Sprite GrayCheck;
    public Sprite BlueNail;
    public Sprite BlueArrow;
    public Sprite BlueCircle;

    public Sprite TopSkull;

    public Image TopImg;

    public Image EnNail;
    public Image EnIcon;
    public Image BrNail;
    public Image BrIcon;
    public Image DeNail;
    public Image DeIcon;
    public Image EsNail;
    public Image EsIcon;
    public Image FrNail;
    public Image FrIcon;
    public Image ItNail;
    public Image ItIcon;
    public Image RuNail;
    public Image RuIcon;

    public RectTransform DownloadFailPanel;
    public RectTransform DownFailTryAgainTxt;
    public GameObject DownFailCloseBtn;
    public GameObject Tutodesc;
    public GameObject Separator;
    public GameObject BlayBtn;

    public TextMeshProUGUI Title;
    public TextMeshProUGUI TutoTxt;

    public TextMeshProUGUI DfTitle;
    public TextMeshProUGUI DfDesc;
    public TextMeshProUGUI DfTutoDesc;
    public TextMeshProUGUI DfTryAgainBtn;
    public TextMeshProUGUI DfPlayBtn;

    /// <summary>
    /// Only one of these is assigned, depending on the mode passed to InitPanel; NewLangSelected
    /// uses the matching one.
    /// </summary>
    MainMenuHandler MenuHandler;
    TutorialControl TutoControl;

    bool OnMenu;
    /// <summary>
    /// True from the moment the failure panel is shown until its hide tween completes, so presses
    /// made during the 0.4 s slide-out are still ignored.
    /// </summary>
    bool OnDownFailedPanel;
    /// <summary>
    /// LeanTween id of the endless spin started for DOWNLOADING; only the latest id is kept, so
    /// starting a second download overwrites the first one's id.
    /// </summary>
    int CircleTween;
    /// <summary>
    /// Language index whose download last failed, or -1; ChangeLangState resets it on every call
    /// and only ERROR sets it.
    /// </summary>
    int LangDownFailNum;

    int curLang;
    /// <summary>
    /// Target button of the latest ChangeLangState call; these two keep their old value when the
    /// language index matches no case.
    /// </summary>
    Image IconToSet;
    Image NailToSet;
    /// <summary>
    /// The button currently shown green; filled lazily from curLang on the first ChangeLangState
    /// call, then moved by DONE and CHANGING_LANG.
    /// </summary>
    Image CurLangIcon;
    Image CurLangNail;
    /// <summary>
    /// Makes the tutorial-only reshaping of the failure panel happen once, since that layout stays
    /// in place afterwards.
    /// </summary>
    bool ShownFailPanel;

    //Initial panel setup
    public void InitPanel(bool onMenu, int lang) {
        // curLang is stored in both modes, but in tutorial mode the UI text follows the system
        // language instead of this value.
        curLang = lang;
        OnMenu = onMenu;
        if (OnMenu) {
            MenuHandler = Camera.main.GetComponent<MainMenuHandler>();
            SetUILang(curLang);
        } else {
            SetUILang(DataControl.Instance.GetSystemLanguage());
            TutoControl = Camera.main.GetComponent<TutorialControl>();
            // Tutorial mode swaps the top image for the skull at 232x232 and stops it catching
            // clicks, the same treatment DictCorruptedMode applies.
            TopImg.sprite = TopSkull; 
            TopImg.rectTransform.sizeDelta = new Vector2(232f, 232f);
            TopImg.raycastTarget = false;

            TutoTxt.gameObject.SetActive(true);
        }

        //Set nails and icons based on downloaded langs and selected lang
        for (int i = 0; i < DataControl.Instance.DownloadedLangs.Length; i++) {
            if (DataControl.Instance.DownloadedLangs[i]) {
                switch (i) {
                    case (int)DataControl.Languages.English:
                        // English is only marked green, and only on the menu; it never gets the
                        // gray sprites here, unlike every other language below.
                        if (OnMenu) {
                            if (DataControl.Instance.GetLang().Equals(i)) {
                                EnNail.sprite = GreenNail;
                                EnIcon.sprite = GreenCheck;
                                EnIcon.SetNativeSize();
                            }
                        }
                        break;
                    case (int)DataControl.Languages.Spanish:
                        if (DataControl.Instance.GetLang().Equals(i)){
                            EsNail.sprite = GreenNail;
                            EsIcon.sprite = GreenCheck;
                        } else {
                            EsNail.sprite = GrayNail;
                            EsIcon.sprite = GrayCheck;
                        }
                        // SetNativeSize resizes the icon to the new sprite, because the check
                        // sprites may differ in size.
                        EsIcon.SetNativeSize();
                        break;
                    case (int)DataControl.Languages.Russian:
                        if (DataControl.Instance.GetLang().Equals(i)){
                            RuNail.sprite = GreenNail;
                            RuIcon.sprite = GreenCheck;
                        } else {
                            RuNail.sprite = GrayNail;
                            RuIcon.sprite = GrayCheck;
                        }
                        RuIcon.SetNativeSize();
                        break;
                    case (int)DataControl.Languages.Portuguese:
                        if (DataControl.Instance.GetLang().Equals(i)){
                            BrNail.sprite = GreenNail;
                            BrIcon.sprite = GreenCheck;
                        } else {
                            BrNail.sprite = GrayNail;
                            BrIcon.sprite = GrayCheck;
                        }
                        BrIcon.SetNativeSize();
                        break;
                    case (int)DataControl.Languages.French:
                        if (DataControl.Instance.GetLang().Equals(i)){
                            FrNail.sprite = GreenNail;
                            FrIcon.sprite = GreenCheck;
                        } else {
                            FrNail.sprite = GrayNail;
                            FrIcon.sprite = GrayCheck;
                        }
                        FrIcon.SetNativeSize();
                        break;
                    case (int)DataControl.Languages.German:
                        if (DataControl.Instance.GetLang().Equals(i)){
                            DeNail.sprite = GreenNail;
                            DeIcon.sprite = GreenCheck;
                        } else {
                            DeNail.sprite = GrayNail;
                            DeIcon.sprite = GrayCheck;
                        }
                        DeIcon.SetNativeSize();
                        break;
                    case (int)DataControl.Languages.Italian:
                        if (DataControl.Instance.GetLang().Equals(i)){
                            ItNail.sprite = GreenNail;
                            ItIcon.sprite = GreenCheck;
                        } else {
                            ItNail.sprite = GrayNail;
                            ItIcon.sprite = GrayCheck;
                        }
                        ItIcon.SetNativeSize();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Reuses the tutorial's top-image look and puts the localized dictionary-corrupted warning in
    /// the tutorial text; pairs with button code -4 in ButtonPressed.
    /// </summary>
    public void DictCorruptedMode() {
        TopImg.sprite = TopSkull; 
        TopImg.rectTransform.sizeDelta = new Vector2(232f, 232f);
        TopImg.raycastTarget = false;

        TutoTxt.text = LangManager.instance.GetText("DictCorruptedWarning");
        TutoTxt.gameObject.SetActive(true);
    }

    #region NAILS

    /// <summary>
    /// Negative codes come from the failure panel and always start its hide first. Non-negative
    /// codes are language indices and are dropped while that panel is open.
    /// </summary>
    public void ButtonPressed(int code) {
        if (code < 0) { //DLFailedPanel Buttons
            HideDownloadFailPanel();
            // Play passes -2 itself on to the handler rather than a language index.
            if (code.Equals(-2)) { //Play
                NewLangSelected(code);
            } else if (code.Equals(-1) && LangDownFailNum >= 0) { //Retry
                NewLangSelected(LangDownFailNum);
            } else if (code.Equals(-4)) { //PlayDueTextCorrupted
                NewLangSelected(0);
            }
        } else if (!OnDownFailedPanel) {
            NewLangSelected(code);
        }
    }

    /// <summary>
    /// Routes a selection to whichever handler InitPanel looked up for the current mode.
    /// </summary>
    private void NewLangSelected(int code) {
        if (OnMenu) {
            MenuHandler.ChangeLangMenu(code);
        } else {
            TutoControl.ChangeLangBtn(code);
        }
    }

    //Change user interface visuals of a language button to the given state
    public void ChangeLangState(int btn, int state) {
        // Cleared first, so a retry only works while the most recent state change was an ERROR.
        LangDownFailNum = -1;

        switch(btn) {
            case (int)DataControl.Languages.English:
                IconToSet = EnIcon;
                NailToSet = EnNail;
                break;
            case (int)DataControl.Languages.Spanish:
                IconToSet = EsIcon;
                NailToSet = EsNail;
                break;
            case (int)DataControl.Languages.Russian:
                IconToSet = RuIcon;
                NailToSet = RuNail;
                break;
            case (int)DataControl.Languages.Portuguese:
                IconToSet = BrIcon;
                NailToSet = BrNail;
                break;
            case (int)DataControl.Languages.French:
                IconToSet = FrIcon;
                NailToSet = FrNail;
                break;
            case (int)DataControl.Languages.German:
                IconToSet = DeIcon;
                NailToSet = DeNail;
                break;
            case (int)DataControl.Languages.Italian:
                IconToSet = ItIcon;
                NailToSet = ItNail;
                break;
            default:
                break;
        }
            
        // Unity's object bool test is false for null or destroyed images, so this lookup runs only
        // until a current button has been found.
        if (!CurLangIcon) {
            switch (curLang) {
                case (int)DataControl.Languages.English:
                    CurLangIcon = EnIcon;
                    CurLangNail = EnNail;
                    break;
                case (int)DataControl.Languages.Spanish:
                    CurLangIcon = EsIcon;
                    CurLangNail = EsNail;
                    break;
                case (int)DataControl.Languages.Russian:
                    CurLangIcon = RuIcon;
                    CurLangNail = RuNail;
                    break;
                case (int)DataControl.Languages.Portuguese:
                    CurLangIcon = BrIcon;
                    CurLangNail = BrNail;
                    break;
                case (int)DataControl.Languages.French:
                    CurLangIcon = FrIcon;
                    CurLangNail = FrNail;
                    break;
                case (int)DataControl.Languages.German:
                    CurLangIcon = DeIcon;
                    CurLangNail = DeNail;
                    break;
                case (int)DataControl.Languages.Italian:
                    CurLangIcon = ItIcon;
                    CurLangNail = ItNail;
                    break;
                default:
                    break;
            }
        }

        // A state value with no case here changes no sprites, though the button lookup and the
        // LangDownFailNum reset above have still happened.
        switch (state) {
            case (int)BundleState.DOWNLOADING:
                if (IconToSet) {
                    IconToSet.sprite = BlueCircle;
                    IconToSet.SetNativeSize();
                    // rotateAround turns the icon 360 degrees per second about the back axis;
                    // setRepeat(-1) makes it loop until canceled.
                    CircleTween = LeanTween.rotateAround(IconToSet.rectTransform, Vector3.back, 360f, 1f).setRepeat(-1).id;
                }
                break;
            case (int)BundleState.DONE:
                // The spin must be stopped before the swap, or the green check would keep
                // rotating.
                if (LeanTween.isTweening(CircleTween)) LeanTween.cancel(CircleTween);

                // The old current button is grayed before the new one is greened, so when both are
                // the same button it ends up green. Example: current Spanish, DONE for Spanish
                // leaves Spanish green.
                CurLangNail.sprite = GrayNail;
                CurLangIcon.sprite = GrayCheck;
                CurLangIcon.SetNativeSize();

                NailToSet.sprite = GreenNail;
                IconToSet.sprite = GreenCheck;
                IconToSet.SetNativeSize();

                // Cancelling leaves the icon at whatever angle the spin reached, so the rotation
                // is reset to upright.
                IconToSet.rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
                CurLangIcon = IconToSet;
                CurLangNail = NailToSet;
                break;
            // Same swap as DONE, but with no spin to cancel or rotation to reset, so it suits a
            // language that needs no download.
            case (int)BundleState.CHANGING_LANG:
                CurLangNail.sprite = GrayNail;
                CurLangIcon.sprite = GrayCheck;
                CurLangIcon.SetNativeSize();

                NailToSet.sprite = GreenNail;
                IconToSet.sprite = GreenCheck;
                IconToSet.SetNativeSize();
                CurLangIcon = IconToSet;
                CurLangNail = NailToSet;
                break;
            case (int)BundleState.ERROR:
                // The arrow replaces the spinner. The failed index is kept so that the Retry code
                // -1 can resend it.
                if (LeanTween.isTweening(CircleTween)) LeanTween.cancel(CircleTween);

                IconToSet.sprite = BlueArrow;
                IconToSet.SetNativeSize();
                IconToSet.rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
                LangDownFailNum = btn;

                ShowDownloadFailPanel();
                break;
        }
    }

    #endregion

    #region DOWNLOAD_FAILED_PANEL

    private void ShowDownloadFailPanel() {
        // In tutorial mode, the first failure enlarges the panel to 975x877, hides its close
        // button, shows the tutorial description, separator and play button, and moves the
        // try-again label. On the menu, the panel keeps its scene layout.
        if (!OnMenu && !ShownFailPanel) { //if for tutorial
            DownloadFailPanel.sizeDelta = new Vector2(975f, 877f);
            DownFailCloseBtn.SetActive(false);
            Tutodesc.SetActive(true);
            Separator.SetActive(true);
            BlayBtn.SetActive(true);
            DownFailTryAgainTxt.anchoredPosition = new Vector2(-240f, 36f);

            ShownFailPanel = true;
        }

        // The flag is set before the tween starts, so language presses are blocked during the
        // slide-in as well.
        OnDownFailedPanel = true;
        DownloadFailPanel.gameObject.SetActive(true);
        AudioManager.Instance.PopupIn();

        // Slides the panel up to y=346 over 0.4 s; HideDownloadFailPanel slides it back down to
        // -1056.
        LeanTween.moveY(DownloadFailPanel, 346f, .4f).setEase(LeanTweenType.easeOutCubic);
    }

    private void HideDownloadFailPanel() {
        // Guards against a second hide and a second PopupOut sound when no panel is showing.
        if (!OnDownFailedPanel) return;

        AudioManager.Instance.PopupOut();
        // The panel is only deactivated and the flag cleared once the slide-out finishes, through
        // the completion callback.
        LeanTween.moveY(DownloadFailPanel, -1056, .4f).setEase(LeanTweenType.easeInCubic).setOnComplete(DownFailPanelHideCompelte);
    }

    private void DownFailPanelHideCompelte() {
        DownloadFailPanel.gameObject.SetActive(false);
        OnDownFailedPanel = false;
    }

    #endregion

    /// <summary>
    /// Fills the title, tutorial hint and failure-panel texts with hard-coded strings for the given
    /// language. English has no case, so for English or any unmatched value the texts keep what
    /// they already hold.
    /// </summary>
    private void SetUILang(int lang) {
        switch(lang) {
            case (int)DataControl.Languages.Spanish:
                Title.text = "E L I G E   T U\nI D I O M A";
                TutoTxt.text = "<color=#f4aa62>P U E D E S   C A M B I A R L O   D E S P U É S\nE N   E L   M E N Ú   P R I N C I P A L .</color>";

                DfTitle.text = "D E S C A R G A   F A L L I D A";
                DfDesc.text = "<color=#e54c58>¡Oh oh! Algo salió mal, humano.</color>\nAsegúrate de:\n\n<color=#f4aa62>1.</color> Estar conectado <color=#7fa5da>a internet.</color>\n<color=#f4aa62>2.</color> Tener <color=#7fa5da>espacio libre</color> en tu dispositivo.";
                DfTutoDesc.text = "Puedes jugar en inglés ahora <color=#f4aa62>e intentar\ndescargar tu idioma más tarde</color> en el\nmenú principal.";
                DfTryAgainBtn.text = "Reintentar";
                DfPlayBtn.text = "Jugar";
            break;
            case (int)DataControl.Languages.Russian:
                Title.text = "В Ы Б Е Р И Т Е\nВ А Ш   Я З Ы К";
                TutoTxt.text = "<color=#f4aa62>В А Ш   Я З Ы К\nЕ Г О   П О З Ж Е   В   М Е Н Ю .</color>";

                DfTitle.text = "З А Г Р У З К А   Н Е   У Д А Л А С Ь";
                DfDesc.text = "<color=#e54c58>УПС! что-то пошло не так, человек.</color>\nУбедитесь, что:\n\n<color=#f4aa62>1.</color> Вы <color=#7fa5da>подключены к интернету.</color>\n<color=#f4aa62>2.</color> На вашем <color=#7fa5da>устройстве есть место.</color>";
                DfTutoDesc.text = "Вы можете поиграть на английском и позже\nпопытаться <color=#f4aa62>загрузить ваш язык</color> в разделе\nглавном меню.";
                DfTryAgainBtn.text = "Попробуйте снова";
                DfPlayBtn.text = "Играть";
            break;
            case (int)DataControl.Languages.Portuguese:
                Title.text = "C H O O S E   Y O U R\nL A N G U A G E";
                TutoTxt.text = "<color=#f4aa62>Y O U   C A N   C H A N G E   I T\nL A T E R   I N   T H E   M A I N   M E N U .</color>";

                DfTitle.text = "D O W N L O A D   F A I L E D";
                DfDesc.text = "<color=#e54c58>OOPS! Something went wrong, human.</color>\nBe sure that:\n\n<color=#f4aa62>1.</color> You have an <color=#7fa5da>internet connection.</color>\n<color=#f4aa62>2.</color> There is <color=#7fa5da>enough space</color> in your device.";
                DfTutoDesc.text = "You can play in English now and <color=#f4aa62>try to\ndownload your language later</color> in the main\nmenu section.";
                DfTryAgainBtn.text = "Try again";
                DfPlayBtn.text = "Play";
            break;
            case (int)DataControl.Languages.French:
                Title.text = "C H O I S I   T A\nL A N G U E";
                TutoTxt.text = "<color=#f4aa62>T U   P E U X   L E   C H A N G E R   A P R È S\nD A N S   L E   M E N U   P R I N C I P A L E";

                // The size tag shrinks this longer title so it fits the panel; the German title
                // below does the same.
                DfTitle.text = "<size=41>É C H E C   D U   T É L É C H A R G E M E N T</size>";
                DfDesc.text = "<color=#e54c58>Oups! Quelque chose s'est mal passée, humain.</color> Sois sûr que:\n\n<color=#f4aa62>1.</color> <color=#7fa5da>Tu as internet.</color>\n<color=#f4aa62>2.</color> Il y a <color=#7fa5da>suffisamment d'espace</color> dans ton appareil.";
                DfTutoDesc.text = "Tu peux jouer en anglais maintenant et\n<color=#f4aa62>essayer de télécharger ta langue aprés</color>\ndans la section du menu principale.";
                DfTryAgainBtn.text = "Réessayer";
                DfPlayBtn.text = "Jouer";
            break;
            case (int)DataControl.Languages.German:
                Title.text = "W Ä H L E   D E I N E\nS P R A C H E";
                TutoTxt.text = "<color=#f4aa62>D U   K A N N S T   S I E   S P Ä T E R\nI M   H A U P T M E N Ü   Ä N D E R N .</color>";

                DfTitle.text = "<size=39>D O W N L O A D   F E H L G E S C H L A G E N</size>";
                DfDesc.text = "<color=#e54c58>OOPS! Etwas ist schief gelaufen, Erdling.</color>\nStelle sicher, dass:\n\n<color=#f4aa62>1.</color> Eine <color=#7fa5da>Internetverbindung besteht.</color>\n<color=#f4aa62>2.</color> <color=#7fa5da>Genug Speicherplatz</color> auf dem Gerät vorhanden ist.";
                DfTutoDesc.text = "Du kannst in Englisch spielen und\n<color=#f4aa62>deine Sprache später im</color> Hauptmenü\nherunterladen.";
                DfTryAgainBtn.text = "Erneut versuchen";
                DfPlayBtn.text = "Spielen";
            break;
            case (int)DataControl.Languages.Italian:
                Title.text = "S C E G L I   L A\nT U A   L I N G U A";
                TutoTxt.text = "<color=#f4aa62>P O T R A I   C A M B I A R L A\nN E L   M E N U   P R I N C I P A L E .</color>";

                DfTitle.text = "D O W N L O A D   F A L L I T O";
                DfDesc.text = "<color=#e54c58>OOPS! Qualcosa è andato storto, umano.</color>\nAssicurati che:\n\n<color=#f4aa62>1.</color> Hai una connessione ad <color=#7fa5da>internet attiva.</color>\n<color=#f4aa62>2.</color> C'è <color=#7fa5da>abbastanza spazio</color> nel tuo dispositivo.";
                DfTutoDesc.text = "Puoi giocare in inglese\n<color=#f4aa62>e successivamente scaricare la tua lingua</color>\nnel menu principale.";
                DfTryAgainBtn.text = "Riprova";
                DfPlayBtn.text = "Gioca";
            break;
        }
    }
}
