using UnityEngine;

// The versus side of the round (IsMultiplayer: the menu's match found and accepted). Each player drops letters
// into a well of their own; the board goes to the opponent every second (TilesController.SendTilesToOp, shown
// on the opponent's OpTilesController), a good word may bring a summon tile, and a word typed with one sends the
// opponent its trap (touchController, MultiplayerController 'S'). The first whose well fills loses: it sends its
// score ('L'); the winner ends its round and answers with its own ('W'); both see the result, which DataControl
// saves: the winner takes both scores' coins and the bet, the loser pays the bet and a life.
public partial class gameConstructor
{
    public static bool IsMultiplayer; // a versus match

    public BetController BetC;
    public int TrapsSent; // summon tiles typed: the traps sent to the opponent
    public float SummonChance = 0.04f; // the chance a word brings a summon tile, by point of its value

    // The summon codes touchController sends (1 big, 2 magnet, 3 bomb, 4 ghost, 5 ice, 6 spy) as SpawnTile's traps.
    static readonly int[] SummonTrap = { 0, 6, 5, 1, 4, 2, 3 };
    bool MpWon;
    int OpFinalScore;

    // From StartGame: the opponent sees the board from now on, and is awaited.
    void StartMpGame()
    {
        InvokeRepeating("SendBoard", 1f, 1f);
        GetComponent<OpTilesController>().GameStarted(1f);
    }

    void SendBoard()
    {
        TilesC.SendTilesToOp();
    }

    // The trap the opponent sent falls into my well.
    public void MpSpawnTrap(int summon)
    {
        if (OnMidGame()) { DropTile(SummonTrap[summon]); }
    }

    // A word may bring a summon tile (a vowel that, typed, sends its trap to the opponent).
    public void MpSummonChance(float wordValue)
    {
        if (Random.value >= wordValue * SummonChance) { return; }
        int col = Random.Range(1, boardSize.width + 1);
        GameObject tile = TilesC.GetFreeTile();
        tile.name = Spawner.SelectVowel();
        tile.GetComponent<letterProperties>().SummonData(Random.Range(1, 7), col, true);
        NumOfVocals++;
        tile.transform.position = ReturnPosFromRand(col);
        tile.SetActive(true);
    }

    // The opponent's well filled (or the opponent left): my round ends, and I won.
    public void WonMpGame(int opScore)
    {
        OpFinalScore = opScore;
        if (GameOver) // both wells filled at once: nobody wins
        {
            MpResult(false);
            return;
        }
        MpWon = true;
        IgnoreDeath = false; // set by LeaveGame when the opponent left; the round ends all the same
        LostHandle();
    }

    // The winner's score, after my well filled.
    public void GetWinnerScore(int opScore)
    {
        OpFinalScore = opScore;
        MpResult(false);
    }

    // From LostHandle, the round over.
    void MpGameOver()
    {
        GetComponent<LostHandler>().MpScores(TrapsSent, BetC.BettingVal(), BestWord, GetComponent<BadgeManager>().CheckUnusedBadges(), touchController.score, BestWordTxt);
        if (!MpWon)
        {
            MultiplayerController.Instance.SendLostMessage(touchController.score);
            return;
        }
        MultiplayerController.Instance.SendWinnerScore(touchController.score);
        MpResult(true);
    }

    void MpResult(bool won)
    {
        int score = touchController.score;
        bool high = score > DataControl.Instance.GetLangBestScore();
        LostHandler lost = GetComponent<LostHandler>();
        lost.MpOpScore(OpFinalScore, won);
        DataControl.Instance.SaveLastMp(TrapsSent, BetC.BettingVal(), BestWord, score, won, high, CreditBadge, BestWordTxt, Tiles, Words, Traps);
        DataControl.Instance.SaveOpScore(OpFinalScore, won, high);
        lost.AnimMpLost(won);
        GetComponent<OpTilesController>().GameEnded();
    }
}
