using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

// The round in the game scene (singleplayerGame), on the main camera beside TilesController, LostHandler,
// BadgeManager and BetController. The menu sets the statics before it loads the scene.
// A round: StartGame (the badge panel's Done) deals the first rows, then SpawnLoop drops a letter (or a trap)
// into a column every SpawnTime seconds, faster at each SpeedUp. touchController scores the words through
// GetLetterVal/StatsCount/GetSkill; a tile resting on the death line calls the LostHandle that ends the round
// and hands it to LostHandler and DataControl.
public class gameConstructor : MonoBehaviour
{
    public struct BoardSize
    {
        public int width;
    }

    #region STATICS
    public static int GameMode = 1; // 1 solo (tier mode), 2 zen and challenges; the tutorial's first round sets none
    public static BoardSize boardSize = new BoardSize { width = 8 }; // columns of the well: 8 in solo and zen
    public static bool startedOnLastTier; // the round started on the player's top tier: its end keeps the skill
    #endregion

    #region ROUND
    public Text gameScore; // the score label
    public TextBlobScript Blob;
    public MoreOptionsToggle PauseBtn;
    public SkillBarScript SkillBar;
    public TierAnimHandler TierAnim;
    public FasterSignHandler FasterSign;
    public GameObject MagnetSparks;
    public Image BombRadial; // the radial timer shown over a bomb in the bomb challenge
    public AudioSource Drums;
    public AudioClip Cymbal, WrongWord;
    public LayerMask BoomMask; // the tiles' layer (blasts, magnet, big stone)
    public int StartRows = 3, PenaltyTiles = 2;
    public float SpawnTime = 2.2f, MinSpawnTime = 0.8f, ZenSpawnTime = 4f, SpeedUpTime = 15f, BombRadius = 0.75f;

    public bool GameHasStarted, IgnoreDeath;
    public int BestWord, PlayerProgress;
    public string BestWordTxt = string.Empty;
    public TilesController TilesC;
    public GameObject MagnetOnGame;
    public int NumOfBig, NumOfBombs, NumOfGhost, NumOfIce, NumOfMagnet, NumOfSpy, NumOfVocals;

    spawnProbability Spawner;
    bool GameOver;
    int Tiles, Traps, Words, SpeedUps;
    // by trap code: 1 bomb, 2 ice, 3 spy, 4 ghost, 5 magnet, 6 big stone (touchController's TrapTypedCount codes)
    int[] TrapsSpawned = new int[7], TrapsTyped = new int[7];
    static readonly int[] SeenCode = { 0, 7, 10, 11, 9, 6, 5 }; // DataControl.TrapSeen codes
    List<GameObject> DeathObjs = new List<GameObject>();
    Dictionary<Transform, Image> BombRads = new Dictionary<Transform, Image>();
    Vector3 CamPos;

    void Awake()
    {
        TilesC = GetComponent<TilesController>();
        Spawner = new spawnProbability();
        Spawner.Initialize();
        CamPos = transform.position;
        ObstacleBehavior.GameEnded = false;
        touchController.score = 0;
        touchController.Punch = 0;
        touchController.SpyActive = 0;
        touchController.wordFormed.Clear();
        touchController.wordFormedObjects.Clear();
        if (onChallenge) { ChallengeAwake(); }
        if (IsMultiplayer) { GameMode = 1; boardSize.width = 8; } // versus: the solo well
    }

    void Start()
    {
        TierAnim.InitTierAnim(this);
    }

    public void StartGame(GameObject badgePanel, bool noBadgePopup)
    {
        if (GameHasStarted) { return; }
        GameHasStarted = true;
        PlayerProgress = PlayerPrefs.GetInt("FirstRun", 1);
        if (PlayerProgress.Equals(2)) // the badge tutorial round
        {
            PlayerProgress = 3;
            PlayerPrefs.SetInt("FirstRun", 3);
            Analytics.CustomEvent("PlayerProgress", new Dictionary<string, object> { { "progress", 3 } });
        }
        startedOnLastTier = DataControl.selectedTier >= DataControl.Instance.GetTier();
        DataControl.Instance.GameStartSkill(DataControl.selectedTier);
        AudioManager.Instance.LowPassOff();
        GetComponent<LostHandler>().StartTime();
        PauseBtn.AnimInBtn();
        SkillBar.SetBar();
        gameScore.text = "0";
        if (onChallenge) { StartChallenge(); return; }
        StartTutos();
        TilesC.SetGravity(true);
        if (GameMode.Equals(2)) { SpawnTime = ZenSpawnTime; }
        else { InvokeRepeating("SpeedUp", SpeedUpTime, SpeedUpTime); }
        Invoke("DealBoard", 0.6f);
        if (IsMultiplayer) { StartMpGame(); }
        StartBadges(noBadgePopup);
    }

    void DealBoard()
    {
        for (int i = 0; i < boardSize.width * StartRows; i++)
        {
            SpawnTile(i % boardSize.width + 1, 0, GetNewTilePosByIndex(i) + Vector3.up * (0.3f + 0.1f * i));
        }
        Invoke("SpawnLoop", SpawnTime);
    }

    // A letter (or a trap) falls into a column, then the next one after SpawnTime.
    void SpawnLoop()
    {
        if (!onTrapTuto) { DropTile(NextTrap()); } // a trap's tutorial holds the letters
        Invoke("SpawnLoop", SpawnTime);
    }

    void DropTile(int trap)
    {
        int col = trap.Equals(6) ? Random.Range(2, boardSize.width) : Random.Range(1, boardSize.width + 1);
        Vector3 pos = ReturnPosFromRand(col);
        if (trap.Equals(6)) { pos.y = Mathf.Max(pos.y, Mathf.Max(ReturnPosFromRand(col - 1).y, ReturnPosFromRand(col + 1).y)) + 0.7f; } // three columns wide
        SpawnTile(col, trap, pos);
    }

    void SpeedUp()
    {
        SpeedUps++;
        SpawnTime = Mathf.Max(MinSpawnTime, SpawnTime * 0.9f);
        FasterSign.FasterSignal(true);
        Invoke("FasterSignOff", 2f);
    }

    void FasterSignOff()
    {
        FasterSign.FasterSignal(false);
    }

    // Solo only: the chance grows at each speed-up and with the tier; one magnet, big stone and spy at a time (the
    // chances and the limits are our pick: the code leaves them open).
    int NextTrap()
    {
        if (Shielded || !GameMode.Equals(1) || IsMultiplayer || Random.value >= 0.08f * SpeedUps + 0.01f * DataControl.selectedTier) { return 0; }
        int trap = Random.Range(1, 7);
        int[] onBoard = { 0, NumOfBombs, NumOfIce, NumOfSpy, NumOfGhost, NumOfMagnet, NumOfBig };
        return onBoard[trap] < (trap.Equals(3) || trap > 4 ? 1 : 2) ? trap : 0;
    }

    // A letter from the pool at pos over column col; trap: 0 none, else a trap code.
    void SpawnTile(int col, int trap, Vector3 pos)
    {
        GameObject tile = TilesC.GetFreeTile();
        letterProperties lp = tile.GetComponent<letterProperties>();
        int active = TilesC.ActiveTilesNum();
        bool vowel = Spawner.VowelOverride(active, NumOfVocals) || !Spawner.ConsonantOverride(active, NumOfVocals) && Random.Range(0f, 100f) < Spawner.VowelPercentage();
        tile.name = vowel ? Spawner.SelectVowel() : Spawner.SelectConsonant();
        lp.SetSpawnVals(vowel, col, trap.Equals(0));
        if (vowel) { NumOfVocals++; }
        switch (trap)
        {
            case 1: lp.Bomb = 2; lp.OriginalBomb = true; NumOfBombs++; break;
            case 2: lp.Ice = 2; lp.OriginalIce = true; lp.IsFrozen = true; NumOfIce++; break;
            case 3: lp.IsSpy = true; NumOfSpy++; break;
            case 4: lp.Ghost = 1; lp.OriginalGhost = true; NumOfGhost++; break;
            case 5: lp.IsMagnet = true; NumOfMagnet++; MagnetOnGame = tile; InvokeRepeating("PullToMagnet", 3f, 3f); break;
            case 6: lp.IsBig = true; lp.BigHealth = 12; NumOfBig++; break;
        }
        tile.transform.position = pos;
        tile.SetActive(true);
        if (trap > 0)
        {
            changeTileset tileset = tile.GetComponent<changeTileset>();
            tileset.SetTrapTail();
            if (trap.Equals(3)) { tileset.InfectedSpy(); }
            TrapsSpawned[trap]++;
            DataControl.Instance.TrapSeen(SeenCode[trap]);
            TrapTutoCheck(trap);
        }
    }

    public Vector3 GetNewTilePosByIndex(int index)
    {
        float w = boardSize.width;
        return new Vector3((index % boardSize.width - (w - 1f) / 2f) * 5.44f / w, (index / boardSize.width + 0.5f) * 5.6f / w - 3.2f, 0f);
    }

    // Above the top of the screen over column col (1 to width), and above the letters still falling there.
    public Vector3 ReturnPosFromRand(int col)
    {
        Vector3 pos = GetNewTilePosByIndex(col - 1);
        pos.y = GetComponent<Camera>().orthographicSize + 0.6f;
        foreach (letterProperties lp in TilesC.ActiveTiles(false))
        {
            if (Mathf.Abs(lp.Column - col) <= (lp.IsBig ? 1 : 0)) { pos.y = Mathf.Max(pos.y, lp.transform.position.y + (lp.IsBig ? 1.4f : 0.7f)); }
        }
        return pos;
    }

    public void SetTallModeCam(float size)
    {
        GetComponent<Camera>().orthographicSize = size;
    }

    public bool OnMidGame()
    {
        return GameHasStarted && !GameOver;
    }

    public bool OnGameOver()
    {
        return GameOver;
    }

    public bool CanType()
    {
        return OnMidGame() && !RerollingBoard;
    }

    public void OnMute(bool mute)
    {
        foreach (letterProperties lp in TilesC.ActiveTilesLp())
        {
            lp.GetComponent<ObstacleBehavior>().UpdateTrapAudioMute(mute);
        }
    }

    public void ShakeCam(float time, float strength)
    {
        StartCoroutine(ShakeCamCo(time, strength));
    }

    IEnumerator ShakeCamCo(float time, float strength)
    {
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            transform.position = CamPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * strength * (1f - t / time);
            yield return null;
        }
        transform.position = CamPos;
    }
    #endregion

    #region SCORE
    public float GetLetterVal(string letter)
    {
        return Spawner.GetLetterValue(letter);
    }

    // 1 tile, 2 trap, 3 word
    public void StatsCount(int type)
    {
        if (type.Equals(1)) { Tiles++; }
        else if (type.Equals(2)) { Traps++; }
        else { Words++; }
    }

    public void TrapTypedCount(int trap)
    {
        TrapsTyped[trap]++;
    }

    // Solo: each word moves the skill by its value less the tier; a full bar changes the tier.
    public void GetSkill(int wordValue)
    {
        if (!GameMode.Equals(1) || IsMultiplayer || onChallenge || DataControl.lockTierChange) { return; }
        DataControl.Instance.AddSkill(wordValue - DataControl.selectedTier);
        float skill = DataControl.Instance.GetSkill();
        bool up = skill >= (DataControl.selectedTier.Equals(0) ? 30 : 200) && DataControl.selectedTier < DataControl.Instance.maxTierLim;
        if (up || skill <= -50 && DataControl.selectedTier > 0)
        {
            DataControl.Instance.SetTier(up);
            DataControl.Instance.SetSkill(0f);
            SkillBar.ResetSkillBar();
            TierAnim.AnimTierSignal(up, DataControl.selectedTier);
        }
        else
        {
            SkillBar.SetBar();
        }
    }

    public void TierChangeAnimFinished()
    {
        DataControl.Instance.SaveData();
    }

    public void SkillBarToBack()
    {
        SkillBar.transform.parent.SetAsFirstSibling();
    }

    public void AnimateSelectedTiles(int count)
    {
        foreach (GameObject tile in touchController.wordFormedObjects)
        {
            touchController tc = tile.GetComponent<touchController>();
            if (tc != null) { tc.LengthBonusCandy(0.1f + 0.3f / count); }
        }
    }

    public void CymbalSplash(int letters)
    {
        if (letters < 0) { AudioManager.Instance.PlayEffect3(WrongWord); }
        else if (letters > 4) { AudioManager.Instance.PlayEffect3(Cymbal); }
    }

    public void DrumOnGameOver(bool start)
    {
        if (start) { Drums.Play(); }
        else { Drums.Stop(); }
    }

    // The debug panel of the development build; the release scene has none.
    public void UpdateDebugData(int type, int value) { }

    // A word that leaves less than the first rows on the board brings its letters back at once.
    public void UpdateSpawnFromWordSent(int letters)
    {
        if (OnSkillbarTuto) { EndSwipeTuto(); }
        if (onChallenge) { return; } // a challenge deals its board again in CheckChallengeWin
        DropLetters(Mathf.Min(letters, boardSize.width * StartRows - TilesC.ActiveTilesNum() + letters));
    }

    // An invalid word drops penalty letters.
    public void SpawnExtra()
    {
        if (onChallenge) { if (deadlyMode) { ChallengeStrike(); } return; }
        DropLetters(PenaltyTiles);
    }

    // Letters fall into neighbouring columns from a random one.
    void DropLetters(int count)
    {
        int col = Random.Range(0, boardSize.width);
        for (int i = 0; i < count; i++)
        {
            int c = (col + i) % boardSize.width + 1;
            SpawnTile(c, 0, ReturnPosFromRand(c));
        }
    }
    #endregion

    #region TRAPS
    public void ShowSpy()
    {
        AudioManager.Instance.SpyYawn();
    }

    // The magnet pulls the nearest resting letter of another column into its own.
    void PullToMagnet()
    {
        if (MagnetOnGame == null || GameOver) { RemoveSparks(); return; }
        if (onTrapTuto && RerollingBoard) { return; } // the magnet waits under its card
        int col = MagnetOnGame.GetComponent<letterProperties>().Column;
        touchController pulled = null;
        int dist = boardSize.width;
        foreach (letterProperties lp in TilesC.ActiveTiles(true))
        {
            touchController tc = lp.GetComponent<touchController>();
            int d = Mathf.Abs(lp.Column - col);
            if (d > 0 && d < dist && tc.clickable && tc.collided && !tc.Destroying)
            {
                dist = d;
                pulled = tc;
            }
        }
        if (pulled == null) { return; }
        Vector3 from = pulled.transform.position;
        pulled.GetComponent<letterProperties>().Column = col;
        pulled.collided = false;
        pulled.transform.position = ReturnPosFromRand(col);
        pulled.MagnetPull(from);
        MagnetOnGame.GetComponent<ObstacleBehavior>().PlayMagnet();
        MagnetSparks.transform.position = from;
        MagnetSparks.SetActive(true);
    }

    public void RemoveSparks()
    {
        CancelInvoke("PullToMagnet");
        MagnetSparks.SetActive(false);
    }

    // The bomb's time is up: it burns the letters around it. False while it still falls (asked again).
    public bool BombBehavior(GameObject bomb)
    {
        if (onChallenge) { return ChallengeBomb(bomb); }
        if (!bomb.GetComponent<touchController>().collided) { return false; }
        int burned = 0;
        foreach (Collider c in Physics.OverlapSphere(bomb.transform.position, BombRadius, BoomMask))
        {
            letterProperties lp = c.GetComponent<letterProperties>();
            if (c.gameObject == bomb || lp == null || !lp.Normal.Equals(1) || c.GetComponent<touchController>().Destroying) { continue; }
            lp.GetBombed();
            Burn(c.gameObject, ++burned);
        }
        bomb.GetComponent<letterProperties>().Boomed();
        Burn(bomb, 0);
        NumOfBombs--;
        ShakeCam(0.3f, 0.15f);
        return true;
    }

    void Burn(GameObject tile, int delay)
    {
        if (tile.GetComponent<letterProperties>().IsVowel) { NumOfVocals--; }
        tile.GetComponent<touchController>().reAssignPreviousSpriteToBombedTiles(delay.Equals(0));
        tile.GetComponent<changeTileset>().TileBurned(delay, delay % 2 == 0 ? Vector3.forward : Vector3.back);
    }

    public Image GetBombRadRef(Transform bomb)
    {
        if (!BombRads.ContainsKey(bomb)) { BombRads[bomb] = Instantiate(BombRadial, BombRadial.transform.parent); }
        BombRads[bomb].fillAmount = 0f;
        BombRads[bomb].color = Color.white;
        return BombRads[bomb];
    }

    public void ReleaseBombRadRef(Transform bomb)
    {
        if (BombRads.ContainsKey(bomb)) { BombRads[bomb].gameObject.SetActive(false); }
    }
    #endregion

    #region DEATH LINE AND GAME OVER
    // A letter rests in the top rows: it shakes until it goes down.
    public void AddDeathObj(GameObject tile)
    {
        if (!DeathObjs.Contains(tile)) { DeathObjs.Add(tile); }
        CutIfCharged();
        if (!IsInvoking("ShakeDeathObjs")) { InvokeRepeating("ShakeDeathObjs", 0f, 1f); }
    }

    void ShakeDeathObjs()
    {
        DeathObjs.RemoveAll(t => !t.activeInHierarchy || t.transform.position.y <= 1.8f);
        foreach (GameObject tile in DeathObjs)
        {
            tile.GetComponent<touchController>().ShakeTile(0.6f);
        }
        if (DeathObjs.Count.Equals(0)) { CancelInvoke("ShakeDeathObjs"); }
    }

    // A letter rests on the death line: no new letter falls while its DeathDelay decides.
    public void GameoverNOPause(bool isBig)
    {
        CancelInvoke("SpawnLoop");
        ShakeCam(0.3f, 0.1f);
        if (!GameOver) { Invoke("SpawnLoop", (isBig ? 2.5f : 1f) + SpawnTime); }
    }

    // Nothing falls, ticks or is typed any more; the tiles go. False when the round had ended.
    bool RoundOver()
    {
        if (GameOver) { return false; }
        GameOver = true;
        ObstacleBehavior.GameEnded = true;
        CancelInvoke();
        TilesC.ReturAllTiles();
        GetComponent<selectedController>().ResetTypingZone();
        return true;
    }

    public void LostHandle()
    {
        if (IgnoreDeath || !RoundOver()) { return; }
        TilesC.SetGravity(false);
        if (IsMultiplayer) { MpGameOver(); return; }
        int score = touchController.score;
        bool solo = GameMode.Equals(1) && !onChallenge;
        bool high = solo && score > DataControl.Instance.GetLangBestScore();
        LostHandler lost = GetComponent<LostHandler>();
        lost.GetScores(Tiles, Traps, Words, BestWord, score, GetComponent<BadgeManager>().CheckUnusedBadges(), BestWordTxt, PaidToContinue);
        DataControl.Instance.GetGameData(Words);
        DataControl.Instance.GetTrapData(TrapsSpawned[1], TrapsSpawned[2], TrapsSpawned[3], TrapsSpawned[4], TrapsSpawned[5], TrapsSpawned[6],
            TrapsTyped[1], TrapsTyped[2], TrapsTyped[3], TrapsTyped[4], TrapsTyped[5], TrapsTyped[6]);
        if (solo)
        {
            DataControl.Instance.SaveLastSp(Tiles, Traps, Words, BestWord, score, high, CreditBadge, BestWordTxt, PaidToContinue);
            MultiplayerController.Instance.ScoreToLeaderboards(score, true);
        }
        lost.AnimateLostPop(high);
    }
    #endregion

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
    // list: for each second left), points off for each strike. The scripts leave these numbers open: they are ours,
    // set so that a near-perfect game fills LostHandler's reward bar (1000, 1200, 1500, 3000, 3000) to its gold chest.
    static readonly Dictionary<ChallengeType, int[]> Challenges = new Dictionary<ChallengeType, int[]>
    {
        { ChallengeType.BaikohSays, new[] { 4, 4, 120, 300, 50, 50 } },
        { ChallengeType.BaikohSaysOnlyWords, new[] { 4, 3, 90, 100, 60, 40 } },
        { ChallengeType.WordList, new[] { 5, 5, 120, 0, 15, 50 } },
        { ChallengeType.NoRepeatFixedLetters, new[] { 0, 3, 120, 400, 100, 100 } },
        { ChallengeType.BombChallenge, new[] { 5, 4, 120, 0, 100, 100 } },
    };
    int[] Challenge;
    char[] Board;
    ChallengeType SaysRule;
    char SaysLetter;
    List<string> ChallengeWords = new List<string>(); // the word list: the words left; else the words dictated or typed
    int Strikes, Done, TimeLeft, Boards, Lost, ListLetters, Cleared; // Lost: the bomb boards whose last bomb went off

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
        else if (OnTrapChallenge()) { words.UpdateTrapChallengeScore(Boards - 1 - Lost); }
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
        ChallengeStrike();
        if (GameOver) { return true; } // the third strike: no board after the end
        Board[index] = Spawner.selectLetter()[0];
        if (posOfChallengeTraps.Count.Equals(0))
        {
            Lost++;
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
        return true;
    }

    void EndChallenge()
    {
        if (!RoundOver()) { return; }
        TilesC.StopBombTics();
        ChallengeHeader.SetActive(false);
        int score = touchController.score;
        int bonus = Challenge[4] * (OnListChallenge() ? (ChallengeWords.Count.Equals(0) ? TimeLeft : 0) : Done);
        int rest = Challenge[5] * Strikes;
        int final = Mathf.Max(0, score + bonus - rest);
        LostHandler lost = GetComponent<LostHandler>();
        lost.SetChallengeScoreValues(score, bonus, rest, final, Strikes);
        lost.ChallengeGameOver();
        DataControl.Instance.LogChallengeEvent(curChallengeType, Done, final, Challenge[2] - TimeLeft, Done + ChallengeWords.Count,
            Cleared * 100 / Mathf.Max(1, ListLetters), boardSize.width, posOfChallengeTraps.Count);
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
        RerollingBoard = true; // the traps wait under the card (ObstacleBehavior)
        TrapOnTuto = trap;
        TutoRayBlocker.SetActive(true);
        GetComponent<BadgeManager>().ShowTutoTrapInfoPanel(TrapTypes[trap]);
    }

    public void TrapTutoInfoPanelDismissed()
    {
        HideTutoRayBlocker();
        RerollingBoard = false;
        if (TrapOnTuto.Equals(1) || TrapOnTuto.Equals(5)) { TrapOnTrapTutoDestroyed(); }
        else { Blob.BlobOn(2); }
    }

    public void TrapOnTrapTutoDestroyed()
    {
        onTrapTuto = false;
        Blob.ForceHide();
    }
    #endregion

    // The badges in the round and the last chance. The badge panel (BadgeManager, fillBadges) fills the
    // bar and the flags below; StartGame starts the bar (StartBadges) and the badge scripts call the powers here:
    // the tank and its ammo, the big boom, the cutter, the lucky badge's luck, the wild card's words, the savers.
    // A letter resting on the death line stops a solo round once on BadgeManager's last-chance panel: paying (half
    // the round's coins at its end) or an ad clears the top of the well and the round goes on; giving up ends it.
    public static bool OnContinuePanel; // the last-chance panel is up: no touch, no death
    public bool DoneB, badgesAreSelectable; // the bar's badges are the round's now / can be tapped
    public bool StackBadge, BonusBadge, CreditBadge, HasDouble, HasQuad; // passives: fat burner, cutter, credit card, double, quad
    public bool SaverOnGame, SaverPause, ShownRevive, Shielded, TankOut, WildOnWord;
    public GameObject DoubleB, TankB, PunchObj, Lucky, QuadB, BasketB, KnuckleObj, SaverBadge, PinballB, CutB; // the bar's slot holding that badge
    public string[] WildWords; // the words the wild card can make in the word sent
    public float KilledByBadges;
    public TankFire Tank; // the tank's fire button; Tank.TankBody the tank over the well
    public GameObject Flippers; // the pinball's flippers
    public BRadiusScript BoomRadius;
    public Cutter CutterBlades;
    public float TankHeight = 4.4f, ContinueLine = -0.5f, SaverTime = 15f, BoomTime = 5f;
    bool PaidToContinue;
    int TankShots;
    // the lucky badge's bad luck (BadgeBehavior.RandomB: meteor, magnet, sphere, lightning, hook, cobra) as trap
    // codes; the code fixes only the magnet (one at a time), the rest is our pick: big stone, bomb, ice, spy, ghost
    static readonly int[] LuckyTraps = { 0, 6, 5, 1, 2, 3, 4 };

    // Done: the filled slots of the bar can be tapped, the others go; the fat burner starts counting once the
    // passives are on (BadgeManager.ActivatePassives comes right after StartGame).
    void StartBadges(bool noBadges)
    {
        BadgeManager bm = GetComponent<BadgeManager>();
        bm.HideLockedSlots(noBadges);
        bm.ActivateSelectables();
        DoneB = badgesAreSelectable = true;
        OnContinuePanel = false;
        Invoke("StartStacking", 0.1f);
    }

    void StartStacking()
    {
        if (StackBadge) { GetComponent<StackManager>().StartStacking(); }
    }

    #region POWERS
    // The tank comes over the fullest column and fires down it when its button is tapped: 1 bullet, 2 basket,
    // 3 pinball (with the flippers), 4 and 5 the lucky badge's double bullet and double basket (two shots).
    public void ActivateTank(int type)
    {
        TankOut = true;
        TankShots = type > 3 ? 2 : 1;
        GameObject body = Tank.TankBody;
        body.transform.position = new Vector3(ReturnPosFromRand(TilesC.ColWithMostTiles()).x, TankHeight, 0f);
        body.SetActive(true);
        body.GetComponent<TankAnimation>().AnimateIn();
        Tank.PutAmmo(type);
        Tank.gameObject.SetActive(true);
        if (type.Equals(3)) { Flippers.SetActive(true); }
        Invoke("TankReady", 1.2f);
    }

    void TankReady()
    {
        Tank.ReadyToFire = true;
    }

    // The last shot sends the tank away and starts its badge's cooldown.
    public void TankFired(int type)
    {
        if (--TankShots > 0) { Invoke("TankReady", 0.6f); return; }
        TankOut = false;
        GetComponent<BadgeManager>().IsTankRequested = false;
        Tank.TankBody.GetComponent<TankAnimation>().AnimateOut();
        Invoke("TankAway", 1.5f);
        GameObject badge = type > 3 ? Lucky : type.Equals(1) ? TankB : type.Equals(2) ? BasketB : PinballB;
        badge.GetComponent<badgeSelectionController>().ReviveTankB();
    }

    void TankAway()
    {
        Tank.TankBody.SetActive(false);
        Tank.gameObject.SetActive(false);
    }

    public void PinballLost()
    {
        Flippers.SetActive(false);
    }

    // The big boom (a saver): its radius shows over the middle of the well and grows with each tap on it;
    // BoomTime later every letter inside it blows up.
    public void BigBoomStart()
    {
        BoomRadius.gameObject.SetActive(true);
        BoomRadius.DeathMarks();
        Invoke("BigBoom", BoomTime);
    }

    void BigBoom()
    {
        foreach (Collider c in Physics.OverlapSphere(Vector3.zero, BoomRadius.Radius, BoomMask))
        {
            c.GetComponent<touchController>().KillTile(3);
        }
        BoomRadius.gameObject.SetActive(false);
        ShakeCam(0.4f, 0.2f);
        SaverDone();
    }

    // A letter rests on the death line with a saver on the bar: the life saver takes that letter away and holds
    // the letters and the bombs for SaverTime; the big boom goes off. Either saves the round once.
    public void SaverBehavior(GameObject tile)
    {
        SaverOnGame = false;
        SaverPause = true;
        CancelInvoke("SpawnLoop");
        SaverBadge.GetComponent<badgeSelectionController>().SaverUsed();
        if (SaverBadge.GetComponent<BadgeBehavior>().BadgeType.Equals(15))
        {
            tile.GetComponent<touchController>().KillTile(8);
            Invoke("SaverDone", SaverTime);
        }
    }

    void SaverDone()
    {
        SaverPause = false;
        if (!GameOver && !IsInvoking("SpawnLoop")) { Invoke("SpawnLoop", SpawnTime); }
    }

    // The cutter (a passive: BonusBadge) cuts when the letters reach the shaking rows, then recharges (when it
    // cuts is our pick: the code leaves it open).
    void CutIfCharged()
    {
        if (!BonusBadge || !CutB.GetComponent<badgeSelectionController>().selectable) { return; }
        CutB.GetComponent<badgeSelectionController>().CutterDelay();
        LuckyCut();
    }

    // The blades cut the top letter off every column.
    public void LuckyCut()
    {
        CutterBlades.TurnLight();
        CutterBlades.Cutting();
        Dictionary<int, letterProperties> top = new Dictionary<int, letterProperties>();
        foreach (letterProperties lp in TilesC.ActiveTiles(false))
        {
            letterProperties t;
            if (lp.GetComponent<touchController>().collided && (!top.TryGetValue(lp.Column, out t) || lp.transform.position.y > t.transform.position.y)) { top[lp.Column] = lp; }
        }
        foreach (letterProperties lp in top.Values)
        {
            lp.GetComponent<touchController>().KillTile(6);
        }
    }

    public void LuckyTrapSpawn(int trap)
    {
        DropTile(LuckyTraps[trap]);
    }

    public void LuckySpawnLine()
    {
        DropLetters(boardSize.width);
    }

    // A word scored with the double or quad badge: its badge on the bar bounces.
    public void CoinCandy(bool quad, int letters)
    {
        GameObject badge = GetComponent<BadgeManager>().TryGetCoinBadge(quad);
        if (badge != null) { LeanTween.scale(badge, Vector3.one * (1f + 0.03f * letters), 0.1f).setRepeat(2).setLoopPingPong(); }
    }

    // The wild card ("W" in the word) stands for any letter: the words it makes from the letters before it,
    // then each letter after it is added.
    public void GenerateWildWords(string start)
    {
        char[] letters = Spawner.GetLangLetters();
        WildWords = new string[letters.Length];
        for (int i = 0; i < letters.Length; i++) { WildWords[i] = start + letters[i]; }
    }

    public void AddToWords(string letter)
    {
        for (int i = 0; i < WildWords.Length; i++) { WildWords[i] += letter; }
    }
    #endregion

    #region LAST CHANCE
    public void PayToContinue()
    {
        ShownRevive = true;
        OnContinuePanel = true;
        badgesAreSelectable = false;
        Time.timeScale = 0f;
        GetComponent<BadgeManager>().LastChancePanel(CreditBadge);
    }

    // 1: paid (the round's coins are halved at its end, unless the credit card pays), -1: given up.
    public void ContinueGame(int answer)
    {
        if (answer > 0)
        {
            PaidToContinue = true;
            Revive();
        }
        else
        {
            Time.timeScale = 1f;
            LostHandle();
        }
    }

    public void ContinueAfterAd(bool watched)
    {
        if (watched) { Revive(); }
    }

    // The letters above ContinueLine (our pick: the bottom four rows stay) go and the round goes on.
    void Revive()
    {
        Time.timeScale = 1f;
        OnContinuePanel = false;
        badgesAreSelectable = true;
        foreach (letterProperties lp in TilesC.ActiveTiles(false))
        {
            if (lp.transform.position.y > ContinueLine) { lp.GetComponent<touchController>().KillTile(8); }
        }
        if (!IsInvoking("SpawnLoop")) { Invoke("SpawnLoop", SpawnTime); }
    }
    #endregion

    // The versus side of the round (IsMultiplayer: the menu's match found and accepted). Each player drops letters
    // into a well of their own; the board goes to the opponent every second (TilesController.SendTilesToOp, shown
    // on the opponent's OpTilesController), a good word may bring a summon tile, and a word typed with one sends the
    // opponent its trap (touchController, MultiplayerController 'S'). The first whose well fills loses: it sends its
    // score ('L'); the winner ends its round and answers with its own ('W'); both see the result, which DataControl
    // saves: the winner takes both scores' coins and the bet, the loser pays the bet and a life.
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
