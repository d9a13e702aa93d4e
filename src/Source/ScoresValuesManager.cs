/*
 * Fills the scores popup texts once from DataControl. AssignValues waits one frame, then copies
 * the last and best solo and versus values. These come from DataControl itself when GetLang() is
 * 0, or from CurLangScores otherwise. The totals come from DataControl in both cases. Finally it
 * picks the won or lost wording for the last and best versus results.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ScoresValuesManager : MonoBehaviour {
    /// <summary>
    /// In language 0, each label gets the DataControl value of the same name. In other languages,
    /// the Lm and Bm labels read the Lv and Bv fields of CurLangScores, with WinScore and Stole
    /// mapped to LvOpScore and BvOpScore.
    /// </summary>
    public TextMeshProUGUI LsTiles, LsTraps, LsWords, LastScore,
        LmWinScore, LmTraps, LmBet, LmTotal,
        BsTiles, BsTraps, BsWords, BestScore,
        BmStole, BmTraps, BmBet, BmTotal,
        TsTiles, TsTraps, TsWords, TsPoints, TsGames,
        TmScoreB, TmTraps, TmBetB, TmPoints,
        Crowns, TmLost,
        LastVsPoitnsTxt, BestVsPointsTxt, LastBetTxt, BestBetTxt,
        LastBetSign, BestBetSign;

    void Start(){
        StartCoroutine("AssignValues");
    }

    IEnumerator AssignValues(){
        // yield return null defers the reads to the next frame, after every Start of the current
        // frame has run.
        yield return null;
        // Both default to false, so when CurLangScores is null the versus texts below show the
        // lost wording.
        var LastVersusWon = false;
        var BestVersusWon = false;

        // Language 0 reads the fields on DataControl; any other language reads the matching entry
        // of CurLangScores. The totals further down come from DataControl either way.
        if(DataControl.Instance.GetLang().Equals(0)){
            LsTiles.text = DataControl.Instance.LsTiles + string.Empty;
            LsTraps.text = DataControl.Instance.LsTraps + string.Empty;
            LsWords.text = DataControl.Instance.LsWords + string.Empty;
            LastScore.text = DataControl.Instance.LastScore + string.Empty;
            LmWinScore.text = DataControl.Instance.LmWinScore + string.Empty;
            LmTraps.text = DataControl.Instance.LmTraps + string.Empty;
            LmBet.text = DataControl.Instance.LmBet + string.Empty;
            LmTotal.text = DataControl.Instance.LmTotal + string.Empty;
            
            BsTiles.text = DataControl.Instance.BsTiles + string.Empty;
            BsTraps.text = DataControl.Instance.BsTraps + string.Empty;
            BsWords.text = DataControl.Instance.BsWords + string.Empty;
            BestScore.text = DataControl.Instance.BestScore + string.Empty;
            BmStole.text = DataControl.Instance.BmStole + string.Empty;
            BmTraps.text = DataControl.Instance.BmTraps + string.Empty;
            BmBet.text = DataControl.Instance.BmBet + string.Empty;
            BmTotal.text = DataControl.Instance.BmTotal + string.Empty;

            LastVersusWon = DataControl.Instance.LmWon;
            BestVersusWon = DataControl.Instance.BmWon;
        } else {
            // When CurLangScores is null, the last and best texts keep whatever they held before.
            if(DataControl.Instance.CurLangScores != null){
                LsTiles.text = DataControl.Instance.CurLangScores.LsTiles + string.Empty;
                LsTraps.text = DataControl.Instance.CurLangScores.LsTraps + string.Empty;
                LsWords.text = DataControl.Instance.CurLangScores.LsWords + string.Empty;
                LastScore.text = DataControl.Instance.CurLangScores.LsScore + string.Empty;
                LmWinScore.text = DataControl.Instance.CurLangScores.LvOpScore + string.Empty;
                LmTraps.text = DataControl.Instance.CurLangScores.LvTraps + string.Empty;
                LmBet.text = DataControl.Instance.CurLangScores.LvBet + string.Empty;
                LmTotal.text = DataControl.Instance.CurLangScores.LvScore + string.Empty;

                BsTiles.text = DataControl.Instance.CurLangScores.BsTiles + string.Empty;
                BsTraps.text = DataControl.Instance.CurLangScores.BsTraps + string.Empty;
                BsWords.text = DataControl.Instance.CurLangScores.BsWords + string.Empty;
                BestScore.text = DataControl.Instance.CurLangScores.BsScore + string.Empty;
                BmStole.text = DataControl.Instance.CurLangScores.BvOpScore + string.Empty;
                BmTraps.text = DataControl.Instance.CurLangScores.BvTraps + string.Empty;
                BmBet.text = DataControl.Instance.CurLangScores.BvBet + string.Empty;
                BmTotal.text = DataControl.Instance.CurLangScores.BvScore + string.Empty;

                LastVersusWon = DataControl.Instance.CurLangScores.LvWon;
                BestVersusWon = DataControl.Instance.CurLangScores.BvWon;
            }
        }

        //General.
        TsTiles.text = DataControl.Instance.TsTiles +string.Empty;
        TsTraps.text = DataControl.Instance.TsTraps +string.Empty;
        TsWords.text = DataControl.Instance.TsWords +string.Empty;
        TsPoints.text = DataControl.Instance.TsPoints +string.Empty;
        TsGames.text = DataControl.Instance.TsGames +string.Empty;

        TmScoreB.text = DataControl.Instance.TmScoreB+string.Empty;
        TmTraps.text = DataControl.Instance.TmTraps+string.Empty;
        TmBetB.text = DataControl.Instance.TmBetB+string.Empty;
        TmPoints.text = DataControl.Instance.TmPoints+string.Empty;
        Crowns.text = DataControl.Instance.Crowns+string.Empty;
        TmLost.text = DataControl.Instance.TmLost+string.Empty;

        // The plus sign is written only on a win; on a loss LastBetSign keeps its current text.
        if(LastVersusWon){
            LastVsPoitnsTxt.text = LangManager.instance.GetText("ScoresVsLoot");
            LastBetTxt.text = LangManager.instance.GetText("ScoresVsBetWon");
            LastBetSign.text = "+";
        } else {
            LastVsPoitnsTxt.text = LangManager.instance.GetText("ScoresVsLostLoot");
            LastBetTxt.text = LangManager.instance.GetText("ScoresVsBetLost");
        }

        // Same choice for the best versus result, with BestBetSign likewise set only on a win.
        if(BestVersusWon){
            BestVsPointsTxt.text = LangManager.instance.GetText("ScoresVsLoot");
            BestBetTxt.text = LangManager.instance.GetText("ScoresVsBetWon");
            BestBetSign.text = "+";
        } else {
            BestVsPointsTxt.text = LangManager.instance.GetText("ScoresVsLostLoot");
            BestBetTxt.text = LangManager.instance.GetText("ScoresVsBetLost");
        }
    }
}
