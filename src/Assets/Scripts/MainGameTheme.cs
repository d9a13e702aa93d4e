/*
 * Applies an alternate look to the game UI when the saved themeMode preference is 1. Start loads
 * the preference into the static theme field and swaps the top circle mesh material at once. It
 * then starts UpdateTheme, which waits one frame before swapping sprites, calling ChangeTheme on
 * several components and setting text to dark grey. The bet popup is changed only when BetBg is
 * assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GSMiniJSON;
using System;
using TMPro;

public class MainGameTheme : MonoBehaviour
{
    /// <summary>
    /// Static, so other scripts can read the mode loaded here; it is 0 when themeMode was never
    /// saved.
    /// </summary>
    public static int theme;
    // General
    public Image LostPop;
    public Image ExtrasUi;
    public Image ExtrasUiBtn;
    public Image BadgesBottom;
    public Image Erase;
    public Image SecretPopBg;
    public Image BetBg;
    public Image TopUiCircMesh;

      public Sprite LostPopC;
      public Sprite ExtrasUiC;
      public Sprite ExtrasUiBtnC;
      public Sprite BadgesBottomC;
      public Sprite BottomUiC;
      public Sprite SecretPopBgT;
      public Sprite BetBgC;

      // UI clear button
      public Sprite DarkBg; // default
      public Sprite ClearBg; // theme switch

      // Settings
      public Text Music;
      public Text Sfx;
      public Text Vibrate;

      // Plus pts
      public Text PlusText;

      // Secret pop
      public Text SecretPopDesc;

      // Bet pop
      public Text BetTitle;
      public Text BetDesc;
      public Text YourBetTxt;
      public Text AcceptBetTxt;
      public Text DeclineBetTxt;
      
      // Top game ui circles
      public MeshRenderer TopUiMesh;
      public Material TopUiMat;

      // bottom ui
      public GameObject BottomUi;
    
    // Start is called before the first frame update
    void Start()
    {
        theme = PlayerPrefs.GetInt("themeMode",0);
        if(theme.Equals(1)){
            StartCoroutine("UpdateTheme");
            TopUiMesh.material = TopUiMat;
        }
        
    }

    IEnumerator UpdateTheme(){
        // Waiting one frame lets the other scripts' Start methods run before their ChangeTheme is
        // called.
        yield return null;
        Camera.main.GetComponent<BadgeManager>().ChangeTheme();
        LostPop.sprite = LostPopC;
        TopUiCircMesh.sprite = ClearBg;
        ExtrasUi.sprite = ExtrasUiC;
        ExtrasUiBtn.sprite = ExtrasUiBtnC;
        BadgesBottom.sprite = BadgesBottomC;
        BottomUi.GetComponent<Image>().sprite = BottomUiC;
        Erase.GetComponent<clearUIscript>().ChangeTheme();
        Music.GetComponent<buttonSwitchControllerForSingleplayer>().ChangeTheme();
        Sfx.GetComponent<buttonSwitchControllerForSingleplayer>().ChangeTheme();
        Vibrate.GetComponent<buttonSwitchControllerForSingleplayer>().ChangeTheme();
        // All recoloured text uses the same near-black grey (0.1, 0.1, 0.1).
        PlusText.color = new Color(.1f,.1f,.1f);
        SecretPopBg.sprite = SecretPopBgT;
        SecretPopDesc.color = new Color(.1f,.1f,.1f);
        // The bet popup is optional; its texts are recoloured only when BetBg is assigned.
        if(BetBg!=null){         
        BetBg.sprite = BetBgC;
        BetTitle.color = new Color(.1f,.1f,.1f);
        BetDesc.color = new Color(.1f,.1f,.1f);     
        YourBetTxt.color = new Color(.1f,.1f,.1f);
        AcceptBetTxt.color = new Color(.1f,.1f,.1f);
        DeclineBetTxt.color = new Color(.1f,.1f,.1f);         
        }
    } 
}
