/*
 * Serializable containers for saved player progress. BaikohData holds overall and per-mode
 * counters, flags, best-word texts and scores, badge and tag unlock flags, per-language records
 * and owned store items. LangScoreData holds one language's figures, and SuggestedData wraps a
 * plain object list.
 */
using System.Collections.Generic;

[System.Serializable]
public class BaikohData
{
    public bool PillC;
    public bool LmWon, BmWon, GotLucky, GotBrass, GotPinball;

    public int TotalScore, BestScore, LastScore, MaxBadges, Crowns, TotalG, Defused, NoBadgeP, Shot;
    public int LsTiles, LsTraps, LsWords, LsBest, LmWinScore, LmTraps, LmBet, LmBest, LmTotal, BsTiles, BsTraps, BsWords, BsBest, BmStole, BmTraps, BmBet, BmBest, BmTotal;
    public int TsTiles, TsTraps, TsWords, TsPoints, TsGames, TmScoreB, TmTraps, TmBetB, TmPoints, TmLost;
    public int AbsSbest, AbsMbest, AboveMin, TotalTiles, TotalWords, TotalTraps, Chomped, CoinScore, Healed, Tier, VersusLives, VersusExp, Chickens;

    public string TsBest, TmBest, LsBestTxt, LmBestTxt, BsBestTxt, BmBestTxt;

    public float PlayerSkill;

    /// <summary>
    /// Both arrays start with 18 false entries, so a newly constructed record has nothing unlocked.
    /// LangData and OwnedBadges are not initialized here and stay null until assigned.
    /// </summary>
    public bool[] UnlockedBadgesB = new bool[18];
    public bool[] UnlockedTags = new bool[18];
    public List<LangScoreData> LangData;
    public List<StoreItemCode> OwnedBadges;
}

[System.Serializable]
class SuggestedData
{
    public List<object> SuggestedList;

    public SuggestedData() { }

    public SuggestedData(List<object> list)
    {
        SuggestedList = list;
    }
}

[System.Serializable]
public class LangScoreData
{
    public bool LvWon, BvWon;

    public float skill;

    public int lang, tier, LsTiles, LsTraps, LsWords, LsScore, LsBestWordVal, LvOpScore, LvTraps, LvBet, LvScore, LvBestWordVal, BsTiles, BsTraps, BsWords, BsScore, BsBestWordVal, BvOpScore, BvTraps, BvBet, BvScore, BvBestWordVal, TsBestWordVal, TvBestWordVal;

    public string LsBestWordTxt, LvBestWordTxt, BsBestWordTxt, BvBestWordTxt, TsBestWordTxt, TvBestWordTxt;
}
