/*
 * Shows one best result in a label and, every 3 seconds, flips it between the best word and its
 * numeric value with a short slide up and back. Start picks the values once from DataControl.
 * Language 0 reads its own fields, any other language reads CurLangScores, and BestType 1 to 6
 * selects which of six bests is used.
 */
using UnityEngine;
using TMPro;

public class BestValRotation : MonoBehaviour
{
    /// <summary>
    /// Selects the best record, 1 to 6; other values leave both strings unset.
    /// </summary>
    public int BestType;
    string NumVal, TxtVal;
    TextMeshProUGUI MyTxt;
    /// <summary>
    /// True while NumVal is the text on display; starts false because Start shows TxtVal.
    /// </summary>
    bool IsNum;

    // Use this for initialization
    void Start()
    {
        MyTxt = this.GetComponent<TextMeshProUGUI>();
        if (DataControl.Instance != null)
        {
            if (DataControl.Instance.GetLang().Equals(0))
            {
                switch (BestType)
                {
                    case 1:
                        NumVal = DataControl.Instance.LsBest.ToString();
                        TxtVal = DataControl.Instance.LsBestTxt;
                        break;
                    case 2:
                        NumVal = DataControl.Instance.BsBest.ToString();
                        TxtVal = DataControl.Instance.BsBestTxt;
                        break;
                    case 3:
                        NumVal = DataControl.Instance.LmBest.ToString();
                        TxtVal = DataControl.Instance.LmBestTxt;
                        break;
                    case 4:
                        NumVal = DataControl.Instance.BmBest.ToString();
                        TxtVal = DataControl.Instance.BmBestTxt;
                        break;
                    case 5:
                        NumVal = DataControl.Instance.AbsSbest.ToString();
                        TxtVal = DataControl.Instance.TsBest;
                        break;
                    case 6:
                        NumVal = DataControl.Instance.AbsMbest.ToString();
                        TxtVal = DataControl.Instance.TmBest;
                        break;
                }
            }
            else
                if (DataControl.Instance.CurLangScores != null)
                {
                switch (BestType)
                {
                    case 1:
                        NumVal = DataControl.Instance.CurLangScores.LsBestWordVal.ToString();
                        TxtVal = DataControl.Instance.CurLangScores.LsBestWordTxt;
                        break;
                    case 2:
                        NumVal = DataControl.Instance.CurLangScores.BsBestWordVal.ToString();
                        TxtVal = DataControl.Instance.CurLangScores.BsBestWordTxt;
                        break;
                    case 3:
                        NumVal = DataControl.Instance.CurLangScores.LvBestWordVal.ToString();
                        TxtVal = DataControl.Instance.CurLangScores.LvBestWordTxt;
                        break;
                    case 4:
                        NumVal = DataControl.Instance.CurLangScores.BvBestWordVal.ToString();
                        TxtVal = DataControl.Instance.CurLangScores.BvBestWordTxt;
                        break;
                    case 5:
                        NumVal = DataControl.Instance.CurLangScores.TsBestWordVal.ToString();
                        TxtVal = DataControl.Instance.CurLangScores.TsBestWordTxt;
                        break;
                    case 6:
                        NumVal = DataControl.Instance.CurLangScores.TvBestWordVal.ToString();
                        TxtVal = DataControl.Instance.CurLangScores.TvBestWordTxt;
                        break;
                }

            }
        }
        
        // An empty or missing best word is shown as "-".
        if (string.IsNullOrEmpty(TxtVal))
        {
            TxtVal = "-";
        }

        if(MyTxt != null)
        {
            MyTxt.text = TxtVal;
        }
        

	}

    /// <summary>
    /// Slides the label up to local y 90 over 0.2 s; ReturnVal swaps the text while it is up and
    /// slides it back to 0.
    /// </summary>
    void BestValLoop()
    {
        LeanTween.moveLocalY(this.gameObject, 90f, 0.2f).setOnComplete(ReturnVal).setEase(LeanTweenType.easeOutQuad);
    }

    void ReturnVal()
    {
        // Flips to the other value: with IsNum false the number goes in. So the word shows first,
        // the number after 3 s, and the word again after 6 s.
        if(IsNum)
        {
            MyTxt.text = TxtVal;
        }
        else
        {
            MyTxt.text = NumVal;
        }
        IsNum = !IsNum;
        LeanTween.moveLocalY(this.gameObject, 0f, 0.2f).setEase(LeanTweenType.easeOutQuad);
    }

    void OnEnable()
    {
        // First flip 3 s after enabling, then every 3 s; each flip takes 0.4 s of tweening.
        InvokeRepeating("BestValLoop", 3f, 3f);
    }

    void OnDisable()
    {
        // Stops the flipping while disabled; re-enabling restarts the 3 s delay.
        CancelInvoke();
    }
}
