using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

// The round in the game scene (singleplayerGame), on the main camera beside TilesController, LostHandler,
// BadgeManager and BetController. The menu sets the statics before it loads the scene.
// A round: StartGame (the badge panel's Done) deals the first rows, then SpawnLoop drops a letter (or a trap)
// into a column every SpawnTime seconds, faster at each SpeedUp. touchController scores the words through
// GetLetterVal/StatsCount/GetSkill; a tile resting on the death line calls the LostHandle that ends the round
// and hands it to LostHandler and DataControl.
public partial class gameConstructor : MonoBehaviour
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

    // Solo only: the chance grows at each speed-up and with the tier; one magnet, big stone and spy at a time.
    int NextTrap()
    {
        if (Shielded || !GameMode.Equals(1) || IsMultiplayer || Random.value >= 0.08f * SpeedUps + 0.01f * DataControl.selectedTier) { return 0; }
        int trap = Random.Range(1, 7);
        int[] onBoard = { 0, NumOfBombs, NumOfIce, NumOfSpy, NumOfGhost, NumOfMagnet, NumOfBig };
        return onBoard[trap] < (trap.Equals(3) || trap > 4 ? 1 : 2) ? trap : 0;
    }

    // A letter from the pool at pos over column col; trap: 0 none, else a trap code.
    GameObject SpawnTile(int col, int trap, Vector3 pos)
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
        return tile;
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
        return GameHasStarted && !GameOver && !RerollingBoard;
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

    public void LostHandle()
    {
        if (GameOver || IgnoreDeath) { return; }
        GameOver = true;
        ObstacleBehavior.GameEnded = true;
        CancelInvoke();
        TilesC.SetGravity(false);
        TilesC.ReturAllTiles();
        GetComponent<selectedController>().ResetTypingZone();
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
}
