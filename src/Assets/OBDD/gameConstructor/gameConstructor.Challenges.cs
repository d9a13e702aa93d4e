using System.Collections.Generic;
using TMPro;
using UnityEngine;

// The daily challenges and the tutorials' parts of the round.
// A challenge (the menu sets GameMode 2, onChallenge and curChallengeType) is played on a board of letters that
// stays put: no gravity, nothing falls, touchController destroys no tile. A header says what to type, a clock
// counts down, three strikes end it. touchController asks WordIsValidForChallenge about each word of the
// dictionary and reports it to CheckChallengeWin (wrongWord: it broke the rule); the letters typed are dealt
// again (TilesController.AnimUsedTilesReroll), the whole board when a command, a dictated word or a board of
// bombs is done (AnimChallengeBoardReroll). The end hands base + bonus - rest to LostHandler's reward bar.
//   BaikohSays: a word that starts or ends with a letter, holds it or avoids it (DataControl.MeetsCondition);
//     deadly: a word that is no word is a strike too.
//   BaikohSaysOnlyWords (dictation): the word shown; it sends itself once typed.
//   WordList: the words of a list, on a board made of their letters; a word found leaves the board.
//   NoRepeatFixedLetters: balanced letters that never change; a word typed again is a strike.
//   BombChallenge: bombs tick on the board; each word must use one, which defuses it; a bomb that goes off is
//     a strike.
public partial class gameConstructor
{
    public static bool onChallenge;
    public static ChallengeType curChallengeType;
    public static bool deadlyMode; // a word that is no word is a strike too

    #region CHALLENGES
    public GameObject ChallengeHeader; // the goal, the clock and the strikes
    public TextMeshProUGUI ChallengeTxt, ChallengeClockTxt, StrikesTxt;
    public bool RerollingBoard;
    public string wordForChallenge;
    public int pointsToWinChallenge;
    public List<int> posOfChallengeTraps = new List<int>();

    // Columns (0: 3 to 5), rows, seconds, points that end it won (0: none), bonus for each thing done (the word
    // list: for each second left), points off for each strike.
    static readonly Dictionary<ChallengeType, int[]> Challenges = new Dictionary<ChallengeType, int[]>
    {
        { ChallengeType.BaikohSays, new[] { 4, 4, 120, 300, 50, 50 } },
        { ChallengeType.BaikohSaysOnlyWords, new[] { 4, 3, 90, 100, 40, 40 } },
        { ChallengeType.WordList, new[] { 5, 5, 120, 0, 10, 50 } },
        { ChallengeType.NoRepeatFixedLetters, new[] { 0, 3, 120, 400, 100, 100 } },
        { ChallengeType.BombChallenge, new[] { 5, 4, 120, 0, 100, 100 } },
    };
    int[] Challenge;
    char[] Board;
    ChallengeType SaysRule;
    char SaysLetter;
    List<string> ChallengeWords = new List<string>(); // the word list: the words left; else the words dictated or typed
    int Strikes, Done, TimeLeft, Boards, ListLetters, Cleared;

    // Before TilesController sizes its tiles by the board's columns.
    void ChallengeAwake()
    {
        Challenge = Challenges[curChallengeType];
        boardSize.width = Challenge[0] > 0 ? Challenge[0] : Random.Range(3, 6);
    }

    void StartChallenge()
    {
        DataControl.Instance.CheckChallengeAd();
        deadlyMode = curChallengeType.Equals(ChallengeType.BaikohSays);
        TimeLeft = Challenge[2];
        pointsToWinChallenge = Challenge[3];
        ChallengeHeader.SetActive(true);
        NewChallengeBoard();
        RerollingBoard = true; // the board falls in, then stays put (the bombs wait for that: ObstacleBehavior.WaitForGravityOff)
        TilesC.SetGravity(true);
        for (int i = 0; i < Board.Length; i++)
        {
            GameObject tile = TilesC.GetFreeTile();
            tile.name = Board[i].ToString();
            tile.GetComponent<letterProperties>().SetSpawnVals(false, i % boardSize.width + 1, posOfChallengeTraps.Contains(i) ? 2 : 1);
            tile.transform.position = GetNewTilePosByIndex(i) + Vector3.up * 0.3f;
            tile.SetActive(true);
        }
        ShowChallenge();
        Invoke("ChallengeBoardIn", 1f);
    }

    void ChallengeBoardIn()
    {
        TilesC.SetGravity(false);
        RerollingBoard = false;
        InvokeRepeating("ChallengeClock", 1f, 1f);
    }

    // The board's letters: the words it must hold, then balanced letters, shuffled.
    void NewChallengeBoard()
    {
        string letters = string.Empty;
        int size = boardSize.width * Challenge[1];
        switch (curChallengeType)
        {
            case ChallengeType.BaikohSays: // the rule's letter comes from a word that keeps it; a rule to avoid it gets a word that does
                SaysRule = (ChallengeType)Random.Range((int)ChallengeType.FirstFixedLetter, (int)ChallengeType.WordList);
                letters = ChallengeWord(5);
                SaysLetter = SaysRule.Equals(ChallengeType.FirstFixedLetter) ? letters[0] : SaysRule.Equals(ChallengeType.LastFixedLetter) ? letters[letters.Length - 1] : letters[Random.Range(0, letters.Length)];
                if (SaysRule > ChallengeType.WordContains) { letters += DataControl.Instance.GetRareWord(5, SaysRule, SaysLetter); }
                break;
            case ChallengeType.BaikohSaysOnlyWords:
                letters = wordForChallenge = ChallengeWord(6);
                break;
            case ChallengeType.WordList:
                while (ChallengeWords.Count < 5 && letters.Length <= size - 6) { letters += ChallengeWord(6); }
                ListLetters = letters.Length;
                break;
            case ChallengeType.NoRepeatFixedLetters:
                letters = new string(Spawner.BuildBalancedBoard(size));
                break;
            case ChallengeType.BombChallenge:
                Boards++;
                while (posOfChallengeTraps.Count < Mathf.Min(Boards + 1, 5))
                {
                    int pos = Random.Range(0, size);
                    if (!posOfChallengeTraps.Contains(pos)) { posOfChallengeTraps.Add(pos); }
                }
                break;
        }
        List<char> board = new List<char>(letters);
        while (board.Count < size) { board.AddRange(Spawner.BuildBalancedBoard(Mathf.Min(8, size - board.Count))); }
        for (int i = board.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            char c = board[i];
            board[i] = board[j];
            board[j] = c;
        }
        Board = board.ToArray();
    }

    // A common word of the dictionary not used yet in this challenge.
    string ChallengeWord(int maxLength)
    {
        string word;
        do { word = DataControl.Instance.GetAnyCommonWord(maxLength); } while (ChallengeWords.Contains(word) || !DataControl.Instance.checkForMatch(word));
        ChallengeWords.Add(word);
        return word;
    }

    void ShowChallenge()
    {
        switch (curChallengeType)
        {
            case ChallengeType.BaikohSays:
                ChallengeTxt.text = string.Format(LangManager.instance.GetText("BaikohSays" + SaysRule), char.ToUpper(SaysLetter));
                break;
            case ChallengeType.BaikohSaysOnlyWords:
                ChallengeTxt.text = wordForChallenge.ToUpper();
                break;
            case ChallengeType.WordList:
                ChallengeTxt.text = string.Join("  ", ChallengeWords).ToUpper();
                break;
            default:
                ChallengeTxt.text = LangManager.instance.GetText(OnTrapChallenge() ? "BombChallengeMoreInfoDesc" : "NoRepeatMoreInfoDesc");
                break;
        }
        selectedController words = GetComponent<selectedController>();
        if (OnListChallenge()) { words.UpdateWordListChallengeScore(Done, Done + ChallengeWords.Count); }
        else if (OnTrapChallenge()) { words.UpdateTrapChallengeScore(Boards - 1); }
        else { words.UpdateChallengeScore(); }
        ChallengeClockTxt.text = TimeLeft.ToString();
        StrikesTxt.text = new string('X', Strikes);
    }

    void ChallengeClock()
    {
        ChallengeClockTxt.text = (--TimeLeft).ToString();
        if (TimeLeft < 1) { CheckChallengeWin(null, true, false); }
    }

    // Challenges that score a point a letter (the word list two).
    public bool OnWordChallenge()
    {
        return onChallenge && (curChallengeType.Equals(ChallengeType.BaikohSaysOnlyWords) || OnListChallenge());
    }

    public bool OnListChallenge()
    {
        return onChallenge && curChallengeType.Equals(ChallengeType.WordList);
    }

    public bool OnTrapChallenge()
    {
        return onChallenge && curChallengeType.Equals(ChallengeType.BombChallenge);
    }

    // Asked about a word of the dictionary while its tiles are still pressed.
    public bool WordIsValidForChallenge(string word)
    {
        switch (curChallengeType)
        {
            case ChallengeType.BaikohSays: return DataControl.Instance.MeetsCondition(word, SaysRule, SaysLetter);
            case ChallengeType.BaikohSaysOnlyWords: return word.Equals(wordForChallenge);
            case ChallengeType.WordList: return ChallengeWords.Contains(word);
            case ChallengeType.NoRepeatFixedLetters: return !ChallengeWords.Contains(word);
            case ChallengeType.BombChallenge: return TilesC.GetNumOfBombsOnWord() > 0;
        }
        return true;
    }

    // A word sent (wrongWord: it broke the rule), or the clock ran out.
    public void CheckChallengeWin(string word, bool timeOut, bool wrongWord)
    {
        if (timeOut) { EndChallenge(); }
        if (GameOver) { return; }
        List<int> used = TilesC.GetIndexOfTypedTiles();
        if (wrongWord)
        {
            RerollBoard(false);
            ChallengeStrike();
            return;
        }
        if (!OnTrapChallenge()) { Done++; }
        switch (curChallengeType)
        {
            case ChallengeType.WordList:
                ChallengeWords.Remove(word);
                Cleared += used.Count;
                foreach (GameObject tile in touchController.wordFormedObjects)
                {
                    LeanTween.scale(tile, Vector3.zero, 0.2f).setOnComplete(() => tile.SetActive(false));
                }
                break;
            case ChallengeType.NoRepeatFixedLetters:
                ChallengeWords.Add(word);
                RerollBoard(false);
                break;
            case ChallengeType.BombChallenge:
                foreach (int i in used)
                {
                    if (posOfChallengeTraps.Remove(i))
                    {
                        Done++;
                        TilesC.StopBombTics(i);
                    }
                    Board[i] = Spawner.selectLetter()[0];
                }
                bool cleared = posOfChallengeTraps.Count.Equals(0);
                if (cleared) { NewChallengeBoard(); }
                RerollBoard(cleared);
                break;
            default: // the next command, the next word
                NewChallengeBoard();
                RerollBoard(true);
                break;
        }
        ShowChallenge();
        if (pointsToWinChallenge > 0 && touchController.score >= pointsToWinChallenge || OnListChallenge() && ChallengeWords.Count.Equals(0)) { EndChallenge(); }
    }

    void RerollBoard(bool all)
    {
        RerollingBoard = true;
        if (all) { TilesC.AnimChallengeBoardReroll(Board); }
        else { TilesC.AnimUsedTilesReroll(Board); }
    }

    public void BoardRerollOutFinished()
    {
        RerollingBoard = false;
    }

    void ChallengeStrike()
    {
        Strikes++;
        StrikesTxt.text = new string('X', Strikes);
        if (Strikes > 2) { EndChallenge(); }
    }

    // A bomb of the bomb challenge went off: a strike, a letter in its place.
    bool ChallengeBomb(GameObject bomb)
    {
        int index = TilesC.GetIndexOfTile(bomb);
        if (GameOver || !posOfChallengeTraps.Remove(index)) { return true; }
        TilesC.StopBombTics(index);
        ShakeCam(0.3f, 0.15f);
        Board[index] = Spawner.selectLetter()[0];
        if (posOfChallengeTraps.Count.Equals(0))
        {
            NewChallengeBoard();
            RerollBoard(true);
        }
        else // only its tile
        {
            List<int> others = new List<int>();
            for (int i = 0; i < Board.Length; i++) { if (i != index) { others.Add(i); } }
            RerollingBoard = true;
            TilesC.AnimChallengeBoardReroll(Board, others);
        }
        ShowChallenge();
        ChallengeStrike();
        return true;
    }

    void EndChallenge()
    {
        if (GameOver) { return; }
        GameOver = true;
        ObstacleBehavior.GameEnded = true;
        CancelInvoke();
        TilesC.StopBombTics();
        TilesC.ReturAllTiles();
        GetComponent<selectedController>().ResetTypingZone();
        ChallengeHeader.SetActive(false);
        int score = touchController.score;
        int bonus = Challenge[4] * (OnListChallenge() ? (ChallengeWords.Count.Equals(0) ? TimeLeft : 0) : Done);
        int rest = Challenge[5] * Strikes;
        int final = Mathf.Max(0, score + bonus - rest);
        LostHandler lost = GetComponent<LostHandler>();
        lost.SetChallengeScoreValues(score, bonus, rest, final, Strikes);
        lost.ChallengeGameOver();
        DataControl.Instance.LogChallengeEvent(curChallengeType, Done, final, Challenge[2] - TimeLeft, Done + ChallengeWords.Count,
            Cleared * 100 / Mathf.Max(1, ListLetters), boardSize.width, Boards);
    }
    #endregion

    #region TUTORIALS
    public bool onTrapTuto, OnSkillbarTuto, WillShowBadgeTutoPop;
    public InteractiveSwipeTutoScript SwipeTuto; // the swipe hint of a new player's rounds
    public GameObject TutoRayBlocker; // takes the touches meant for the board while a tutorial shows something
    public GameObject UseBadgeBtn; // on the blob: uses the tutorial's badge (BadgeManager.ActivateTutoBadgeFromBlob)
    int TrapOnTuto;
    static readonly TrapType[] TrapTypes = { TrapType.None, TrapType.Bomb, TrapType.Ice, TrapType.Spy, TrapType.Eye, TrapType.Mag, TrapType.Big };

    // A new player's rounds (FirstRun 1) show how to send a word; the round after the badge tutorial, how to
    // use the badge.
    void StartTutos()
    {
        OnSkillbarTuto = PlayerProgress.Equals(1) && GameMode.Equals(1) && !IsMultiplayer;
        if (WillShowBadgeTutoPop) { Invoke("BadgeTutoPop", 3f); }
    }

    // The word being built is a word: the hand shows the swipe.
    public void CheckSwipeAnimOnTuto(bool valid)
    {
        if (valid) { SwipeTuto.AnimIn(); }
        else { SwipeTuto.AnimOut(); }
    }

    void EndSwipeTuto()
    {
        OnSkillbarTuto = false;
        SwipeTuto.AnimOut(true);
    }

    void BadgeTutoPop()
    {
        TutoRayBlocker.SetActive(true);
        UseBadgeBtn.SetActive(true);
        Blob.BlobOn(1);
    }

    public void HideTutoRayBlocker()
    {
        TutoRayBlocker.SetActive(false);
        UseBadgeBtn.SetActive(false);
        if (!onTrapTuto) { Blob.ForceHide(); }
    }

    // A trap the player never destroyed falls in a solo round of the first-run tutorial (the slides done, FirstRun
    // below 4: until the badge is used): no letter falls and the board takes no touch while its card shows; then
    // the player destroys it (a word with the ice or the ghost, taps on the big stone or the spy: touchController
    // refuses other words). The bomb's and the magnet's tutorial is the card.
    void TrapTutoCheck(int trap)
    {
        if (onTrapTuto || PlayerProgress > 3 || !PlayerPrefs.HasKey("TutoEnded") || !GameMode.Equals(1) || IsMultiplayer || DataControl.Instance.ShownTrapTuto(TrapTypes[trap])) { return; }
        onTrapTuto = true;
        TrapOnTuto = trap;
        TutoRayBlocker.SetActive(true);
        GetComponent<BadgeManager>().ShowTutoTrapInfoPanel(TrapTypes[trap]);
    }

    public void TrapTutoInfoPanelDismissed()
    {
        HideTutoRayBlocker();
        if (TrapOnTuto.Equals(1) || TrapOnTuto.Equals(5)) { TrapOnTrapTutoDestroyed(); }
        else { Blob.BlobOn(2); }
    }

    public void TrapOnTrapTutoDestroyed()
    {
        onTrapTuto = false;
        Blob.ForceHide();
    }
    #endregion
}
