/*
 * Gives main menu buttons a pressed look and reports clicks to MainMenuHandler by BtnCode.
 * OnPointerDown swaps in the pressed sprite, shrinks the font and dims any nail child.
 * OnPointerExit and OnPointerUp restore the normal look, but BtnSelected is called only on a
 * pointer-up while Pressed is still true, so dragging off a button cancels the click. Start caches
 * the handler from the main camera along with the button's image and text. When LangManager.Lang
 * is not 0, Start also replaces the label with localized text keyed by BtnCode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;

public class MainMenuBtns : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public int BtnCode; // 1- Start(3) | 2- Play Solo | 3 - Zen | 4-Versus | 5-Scores | 6-Settings | 7-How to 9 -Solo Tuto | 10 - Vs Tuto | 11 - store
    // 12 Trap | 13 Freeze | 14 Cracked | 15 Eye | 16 Magnet | 17 spy | 18 bomb | 20 challenge base
    // 21 baikohsays | 22 dictation | 23 wordlist | 24 no repeat | 25 Bomb challenge
    public Sprite BtnPressSprite;
    MainMenuHandler MenuHandler;
    TextMeshProUGUI BtnText;
    Sprite BtnSprite;
    Image MyImg;
    Image MyNail;
    /// <summary>
    /// Set on pointer down and cleared on exit, this flag decides whether a release counts as a
    /// click.
    /// </summary>
    bool Pressed;

    // Start is called before the first frame update
    void Start()
    {
        MenuHandler = Camera.main.GetComponent<MainMenuHandler>();
        BtnText = GetComponentInChildren<TextMeshProUGUI>();
        // The normal sprite is cached so it can be restored after the pressed sprite has been
        // shown.
        BtnSprite = this.gameObject.GetComponent<Image>().sprite;        
        MyImg = this.gameObject.GetComponent<Image>();
        // Codes below 12 other than 2, 3, 9 and 10 expect a child named Nail; e.g. 4 looks it up,
        // while 2 or 13 leave MyNail null and the null checks below skip it.
        if(BtnCode!=2 && BtnCode!=3 && BtnCode!=9 &&  BtnCode!=10 && BtnCode<12)
        MyNail = transform.Find("Nail").GetComponent<Image>();

        if(LangManager.Lang!=0)
        SetBtnTxt();
    }

    public void OnPointerDown(PointerEventData eventData){
        AudioManager.Instance.AudioTouch();
        // Show pressed btn
        Pressed = true;
        MyImg.sprite = BtnPressSprite;
        // The font drops from 52 to 51 while pressed, matching the nail's 0.98 scale.
        BtnText.fontSize = 51f;
        if(MyNail!=null){
        MyNail.color = new Color(.8f,.8f,.8f,1);
        MyNail.rectTransform.localScale = new Vector3(.98f,.98f,.98f);
        }
    }

    public void OnPointerExit(PointerEventData eventData){
        // Pointer moved away while pressed
        Pressed=false;
        MyImg.sprite = BtnSprite;
        BtnText.fontSize = 52f;
        if(MyNail!=null){
        MyNail.color = new Color(1,1,1,1);
        MyNail.rectTransform.localScale = new Vector3(1f,1f,1f);
        }        
    }

    public void OnPointerUp(PointerEventData eventData){
        if(Pressed){             
            MenuHandler.BtnSelected(BtnCode);
            // Cleared after firing, so one press gives one BtnSelected call.
            Pressed = false;
        }
        // Show normal btn
        MyImg.sprite = BtnSprite;
        BtnText.fontSize = 52f;
        if(MyNail!=null){
        MyNail.color = new Color(1,1,1,1);
        MyNail.rectTransform.localScale = new Vector3(1f,1f,1f);
        }
    }

    void SetBtnTxt(){
        // Stays empty for codes without a key, such as 8 or 20, so those labels keep their scene
        // text.
        string str = string.Empty;
        switch(BtnCode){
            case 1:
            str = "MenuBtnStart";
            break;
            case 2:
            str = "MenuBtnSolo";
            break;
            case 3:
            str = "MenuBtnZen";
            break;
            case 4:
            str = "MenuBtnVersus";
            break;
            case 5:
            str = "MenuBtnScores";
            break;
            case 6:
            str = "MenuBtnSettings";
            break;
            case 7:
            str = "MenuBtnTuto";
            break;
            case 9:
            str = "MenuBtnSoloTuto";
            break;
            case 10:
            str = "MenuBtnVsTuto";
            break;
            case 11:
            str = "MenuBtnStore";
            break;
            case 12:
            str = "MenuBtnTrapTuto";
            break;
            case 13:
            str = "MenuBtnIceTuto";
            break;
            case 14:
            str = "MenuBtnBigTuto";
            break;
            case 15:
            str = "MenuBtnEyeTuto";
            break;
            case 16:
            str = "MenuBtnMagTuto";
            break;
            case 17:
            str = "MenuBtnSpyTuto";
            break;
            case 18:
            str = "MenuBtnBombTuto";
            break;
            case 21:
            str = "BaikohSaysBtnTxt";
            break;
            case 22:
            str = "DictationBtnTxt";
            break;
            case 23:
            str = "WordListBtnTxt";
            break;
            case 24:
            str = "NoRepeatBtnTxt";
            break;
            case 25:
            str = "BombChallengeBtnTxt";
            break;
        }    
        // Only a non-empty key reaches LangManager, so unmatched codes never overwrite the label.
        if(!string.IsNullOrEmpty(str)){
            BtnText.text = LangManager.instance.GetText(str);
        }        
    }
}
