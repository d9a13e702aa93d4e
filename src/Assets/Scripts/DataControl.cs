/*
 * Keeps the player's persistent state for a word-tile game in one scene-surviving singleton:
 * LoadData fills scores, coins, tiers, skill, badges, lives and per-language stats from a binary
 * file, and SaveData writes them back through GetBaikohData, which also merges the current
 * language record into LangData. Awake must settle the storage path and language before LoadData
 * runs. Start, ChangeLang and GenWordList then load a Bloom filter of words that checkForMatch
 * queries, plus common words for challenges. A server stamp advanced by Android boot time drives
 * the 30-minute life refill and the quit penalties. English stats sit in plain fields, and other
 * languages keep theirs in CurLangScores.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Random = UnityEngine.Random;
using Facebook.Unity;
using UnityEngine.Networking;

/// <summary>
/// Challenge conditions. MeetsCondition tests only the six letter rules from FirstFixedLetter to
/// AllWordsNoLetter and treats every other value as met. LogChallengeEvent uses the value's name as
/// the analytics event name and adds extra fields for WordList, NoRepeatFixedLetters and
/// BombChallenge.
/// </summary>
public enum ChallengeType{
    None,
    FirstFixedLetter,
    LastFixedLetter,
    WordContains,
    AllWordsNoFirstLetter,
    AllWordsNoLastLetter,
    AllWordsNoLetter,
    WordList,
    BombChallenge,
    UniqueLettersInWord,
    NoRepeatFixedLetters,
    BaikohSays, BaikohSaysOnlyWords
}

/// <summary>
/// Versus-mode event kinds, passed to LogVersusEvent and usable as keys of LastLogPerEvent.
/// </summary>
public enum VersusEvent{
    InviteSend,
    SearchCancelled,
    OppFoundCancelled,
    InviteFinished,
    InviteCancelled,
    RematchInvite,
    RematchStarted,
    RematchFinished,
    RematchCancelled,
    ForcedDisconnectionAndroid,
    ForcedDisconnectionIos,
    SuspendedToRestartReestablishConnection,
    ConnectionRestablished,
    RoomNotStartingServer,
    RoomNotStartingClient,
    RoomLostConnectionNoInternet,
    RoomLostConnectionWithInternet,
    GameStartedWithValidatedConnection,
    GetAvByIdWithParticipants,
    GetAvByIdWithNoParticipants,
    GetAvByIdWithParticipantsAndNoInternet,
    GetAvByIdWithNoParticipantsAndNoInternet,
    VsStartReconnectionCallback,
    GameEnded,
    MatchEnded,
    LostRoomConnectionIgnored
}

/// <summary>
/// Store steps passed to LogStoreEvent; OnLevelFinishedLoading sends StoreTabData when scene 9 is
/// left while tabDataSent is still false.
/// </summary>
public enum StorePurchaseEvent{
    StoreOpened,
    StoreFailedToOpen,
    StoreProductsRetrieved,
    StoreProductsRequestFailed,
    PurchaseStarted,
    PurchaseSucceeded,
    PurchaseFailed,
    PurchaseCancelled,
    None, BuyRemoveAdsBtnPressed, BuySubscriptionBtnPressed, BuyBaikoinsBtnPressed, BuyBadgeBtnPressed, RestoredPurchaseData, StoreTabChanged,
    StoreTabData,
    StoreTabAd
}

/// <summary>
/// Store product codes whose integer values matter. Badge codes equal the badge numbers compared by
/// FreeOrOwnedBadge and OwnedBadge, and AssertOwnedBadges compares them to product ids by value.
/// Numbers 6 and 12 have no code. Coin packs sit at 1004 to 1007, and the ad removal and the
/// subscriptions at 2000 to 2002. The negative values mark purchase outcomes rather than products.
/// </summary>
public enum StoreItemCode{
    NONE,
    BADGE_WILDCARD, BADGE_DOUBLE, BADGE_FIRSTAID, BADGE_CHOMP, BADGE_TANK, //badge numbers 1-5
    BADGE_GETLUCKY = 7, BADGE_QUAD, BADGE_HEALINGSHIELD, BADGE_GOODBOY, BADGE_BASKETBALL, //7-11
    BAIKOINS_TIER1 = 1004,
    BAIKOINS_TIER2,
    BAIKOINS_TIER3,
    BAIKOINS_TIER4,
    BADGE_CREDITCARD = 13,
    BADGE_STACKBONUS,
    BADGE_LIFESAVER,
    BADGE_CUTTER,
    /// <summary>
    /// These two values are set explicitly rather than following the auto-increment after CUTTER
    /// (16): PINBALL is 17 and BIGBOOM is 18, the same numbers NumToBadgeName gives those names.
    /// </summary>
    BADGE_BIGBOOM = 18,
    BADGE_PINBALL = 17,
    SPECIAL_REMOVEADS = 2000,
    SUBSCRIPTION_MONTH,
    SUBSCRIPTION_UNLIMITED,
    UNDEFINED = -1, USER_CANCELLED = -2, PURCHAEE_FAILED = -3
}

/// <summary>
/// Trap kinds; ShownTrapTuto checks only Ice, Big, Eye, Spy, Mag and Bomb against the kill flags.
/// TrapSeen and TrapKilled take plain ints with their own numbering (5 Big, 6 Mag, 7 Bomb, 9 Eye,
/// 10 Ice, 11 Spy), not these enum values.
/// </summary>
public enum TrapType{
    None,
    Ice,
    Big,
    Eye,
    Spy,
    Mag,
    Bomb,
    Bombed,
    SolidLetter,
    ForcedLetter,
    WildTile,
    ForcedDirection,
    ForcedToTop,
    SlowTimer,
    ForcedRepeat,
    BlockBoard
}

/// <summary>
/// Most of the OFF SAVE block is what GetBaikohData copies into the save file. The seen and killed
/// trap flags are not in that file: they live in PlayerPrefs keys.
/// </summary>
public class DataControl : MonoBehaviour
{
    #region CLASS FIELDS
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so this is the one shared instance.
    /// </summary>
    public static DataControl Instance;
    /// <summary>
    /// The order matches langVal, 0 English through 6 Italian, the same numbering used by every
    /// switch on langVal and by GetSystemLanguage.
    /// </summary>
    public enum Languages { English, Spanish, Russian, Portuguese, French, German, Italian } //= langVal
    #region SINGLEPLAYER STATS
    /// <summary>
    /// Tier chosen for the next solo game. GenWordList resets it to GetTier() when it is below 1 or
    /// above that value, AssertBaikohData caps it at GetTier(), and SetTier moves it one step at a
    /// time.
    /// </summary>
    public static int selectedTier;
    /// <summary>
    /// While true, AddSkill ignores every change and CheckForSkillReset does nothing.
    /// </summary>
    public static bool lockTierChange;
    #endregion
    #region MULTIPLAYER STATS
    #endregion
    #region OTHER STATS
    /// <summary>
    /// Flags copied to and from the save data. isFirstSession is set only by Awake, on a launch
    /// that finds neither the 'isFirstSession' nor the 'FirstRun' pref.
    /// </summary>
    public bool PillC,LmWon,BmWon,GotLucky,GotBrass,GotPinball,isFirstSession;
    #endregion
    #region OFF SAVE
    /// <summary>
    /// Not saved; LoadData recomputes it from Chickens against the number of versus games, and
    /// UserIsChicken reads it.
    /// </summary>
    private bool IsChicken;
    /// <summary>
    /// TotalScore is the coin balance: AddBaikoins and AssertBaikohData keep it within 0 to
    /// MaxBaikoins, and versus losses take bets from it directly.
    /// </summary>
    public int TotalScore, BestScore, LastScore, MaxBadges, Crowns, TotalG, Defused, NoBadgeP, Shot;
    /// <summary>
    /// Ls and Lm hold the last English solo and versus game, Bs and Bm the best ones. Non-English
    /// languages keep the same stats in CurLangScores instead.
    /// </summary>
    public int LsTiles, LsTraps, LsWords, LsBest, LmWinScore, LmTraps, LmBet, LmBest, LmTotal;
    public int BsTiles, BsTraps, BsWords, BsBest, BmStole, BmTraps, BmBet, BmBest, BmTotal;
    /// <summary>
    /// Ts and Tm are running totals for solo and versus across all games. TmLost also counts versus
    /// games left early, unless the exit came from a lost connection.
    /// </summary>
    public int TsTiles, TsTraps, TsWords, TsPoints, TsGames, TmScoreB, TmTraps, TmBetB, TmPoints, TmLost;
    public int AbsSbest,AbsMbest,AboveMin,TotalTiles,TotalWords,TotalTraps,Chomped, CoinScore, Healed;
    /// <summary>
    /// Tier is the English unlocked tier, capped at maxTierLim. VersusLives stays within 0 to 3,
    /// VersusExp is capped at MaxBaikoins, and Chickens counts versus games quit early.
    /// </summary>
    public int Tier, VersusLives, VersusExp, Chickens;
    public string TsBest, TmBest, LsBestTxt, LmBestTxt, BsBestTxt, BmBestTxt;
    public float PlayerSkill;
    /// <summary>
    /// Badge achievement flags, length 18. Awake creates them empty, and LoadData replaces them
    /// only when the file holds a non-null array.
    /// </summary>
    public bool[] BadgesDataB;
    public bool[] UnlockedTags;
    /// <summary>
    /// One record per non-English language played. GetBaikohData inserts CurLangScores here, or
    /// replaces the entry with the same lang code, before each save.
    /// </summary>
    public List<LangScoreData> LangData;
    /// <summary>
    /// Purchased badges. LoadNewData merges cloud entries into this list instead of replacing it,
    /// and AssertOwnedBadges removes entries that have no matching product id.
    /// </summary>
    public List<StoreItemCode> OwnedBadges;
    #endregion
    #region ON SAVE - TEMP
    /// <summary>
    /// Whether each trap has been seen or killed. The lasting state is the presence of PlayerPrefs
    /// keys such as 'seenIce' and 'killedIce', which GetTrapSeenData copies in after loading.
    /// </summary>
    public bool SeenIce, SeenBig, SeenEye, SeenMag, SeenSpy, SeenBomb;
    public bool DownloadingWordsList;
    public bool KilledIce,KilledBig,KilledEye,KilledMag,KilledSpy,KilledBomb;
    #endregion
    #region OTHER FIELDS
    /// <summary>
    /// True only while SaveData is writing. It is static, so other scripts can check it without the
    /// instance.
    /// </summary>
    static public bool IsSaving;
    /// <summary>
    /// True while LoadWordsListAsync runs; checkForMatch answers false for that whole time.
    /// </summary>
    public bool LoadingWords;
    /// <summary>
    /// Set when a second load starts while one is still running. CanReloadMenu and checkForMatch
    /// refuse work until the waiting load begins and clears the flag.
    /// </summary>
    public bool StackingWordLoads;
    public List<int> FreeBadgeTypes;
    /// <summary>
    /// Temporary quit penalty. tempChickenStack counts recent early quits, and tempChickenEndStamp
    /// is the Unix millisecond time the penalty ends, also kept in the 'tempChickenEndStamp' pref.
    /// </summary>
    private bool isTempChicken;
    private int tempChickenStack;
    private long tempChickenEndStamp;
    /// <summary>
    /// Directory for the save and suggestion files: the Android app files directory, or
    /// persistentDataPath when that lookup gives nothing usable.
    /// </summary>
    private string DataPath;
    private int LastOppenedVersion;
    /// <summary>
    /// Camera aspect (width / height) and its position between 0.4618 and 0.5625, scaled and
    /// clamped to 0..1; AspectNormalized interpolates with it.
    /// </summary>
    private float deviceRatio,normalizedRatio;
    //wordlist/dict of words
    private BloomFilter.Filter<string> WordsBloomHash;
    /// <summary>
    /// One flag per language, indexed by langVal, saying whether that language's word bundle is
    /// present. It is rebuilt from disk whenever the array is shorter than 7.
    /// </summary>
    public bool[] DownloadedLangs;
    /// <summary>
    /// Ten lists of common words indexed by word length minus 3, so they hold lengths 3 to 12.
    /// LoadExtraWordsList fills them, and the GetAnyCommonWord overloads read them.
    /// </summary>
    private List<string>[] commonWordsByLength;
    private MemoryStream BloomStream;
    private BinaryFormatter BloomFormatter;
    private string tempBundleName;
    /// <summary>
    /// Stats record of the current non-English language, taken from LangData by SetCurLangData;
    /// null while langVal is 0.
    /// </summary>
    public LangScoreData CurLangScores;
    private Guid sessionID;
    private long pauseStamp;
    private int timesStoreOpened;
    private int timesSpecialTabSelected;
    private int timesBadgesTabSelected;
    private int timesBaikoinsTabSelected;
    private bool tabDataSent;
    private Dictionary<VersusEvent, string> LastLogPerEvent;
    private int challengesPlayed;
    public bool showChallengeAd;
    public bool onEditor;
    public bool debugQuickTierUp;
    private int curScene;
    private int prevScene;
    private bool sent;
    private int LangDownNum;
    private int MpBaikoinsMade;
    public int lastPlaytime;
    private string s;
    private int OffsetVal;
    private int TierStart;
    private int adType;
    private float SkillStart;
    #endregion
    #endregion
    #region PUBLIC VALUES
    /// <summary>
    /// Highest tier; AssertBaikohData and SetMaxTier use it as the cap.
    /// </summary>
    public readonly int maxTierLim = 12;
    public Color32 SilverCoinColor = new Color32(196, 212, 214, 255);
    public Color32 GoldCoinColor = new Color32(238, 192, 85, 255);
    public Color32 SilverCoinGrayColor = new Color32(98, 106, 107, 255);
    public Color32 GoldCoinGrayColor = new Color32(119, 96, 43, 255);
    #endregion
    #region WORDLIST CAPACITIES
    //wordlist capacities
    public static int ListCapacity;
    /// <summary>
    /// Expected word counts per bundle; Start, GenWordList and ChangeLang copy the current
    /// language's value into ListCapacity.
    /// </summary>
    public static int EnCapacity = 275000;
    public static int EsCapacity = 1557000;
    public static int RuCapacity = 2626000;
    public static int BrCapacity = 277000;
    public static int FrCapacity = 667000;
    public static int DeCapacity = 2465000;
    public static int ItCapacity = 3002000;
    //error percent rate for words
    public static float ErrorRate = 0.001f; //<-our error percent
    #endregion
    #region PRIVATE FIELDS
    //(time interval in min * 60 secs * 1000 milliseconds) * number of times added
    private int minutesPerChickenStack = 25;
    /// <summary>
    /// Upper bound for coins (TotalScore) and for VersusExp.
    /// </summary>
    private int MaxBaikoins = 999999;
    /// <summary>
    /// Upper bound applied to a game's point total before it is turned into coins.
    /// </summary>
    private int MaxScore = 9999999;
    //wordlist bundles
    private string EnBundle = "WordsEn.bin";
    private string EsBundle = "WordsEs.bin";
    private string RuBundle = "WordsRu.bin";
    private string BrBundle = "WordsBr.bin";
    private string FrBundle = "WordsFr.bin";
    private string DeBundle = "WordsDe.bin";
    private string ItBundle = "WordsIt.bin";
    //Current word list and sys language
    private string list;
    /// <summary>
    /// Current language, 0 to 6 as in Languages; -1 only until Awake reads it from prefs or derives
    /// it from the system language.
    /// </summary>
    private int langVal = -1;
    //client/server time sync fields
    private long deviceBootTimeAtLastServerStamp, timestampOfLastRefillNumber, MonotoneTimeSinceStartup;
    private System.DateTime stampDate;
    /// <summary>
    /// SecondsSinceBoot() when the challenge ad timer last started; -1 until CheckChallengeAd first
    /// runs.
    /// </summary>
    private long secSinceChallengeAd = -1L;
    private int[] LastGames = new int[3];
    private SystemLanguage sl = SystemLanguage.Unknown;
    #endregion
    #region SERVER STAMP FIELDS
    /// <summary>
    /// Unix epoch in UTC; server stamps count milliseconds after it.
    /// </summary>
    public readonly static System.DateTime EpochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
    /// <summary>
    /// GotDay turns true once the first GetBaikohServerDay attempt finishes, online or not.
    /// GotConnection turns true only when a server stamp was parsed.
    /// </summary>
    public bool GotDay;
    public bool GotConnection;
    public bool userHasActiveSubscription;
    public bool userHasUnlimitedSubscription;
    /// <summary>
    /// Last server stamp as text, in Unix milliseconds. It stays empty until one arrives, and every
    /// online refill computation needs it.
    /// </summary>
    private string curSessionServerStamp;
    private bool waitingStampResponse, inOfflineMode;
    /// <summary>
    /// Seconds until the next versus life; 1800 is one full 30-minute interval.
    /// </summary>
    private int secToNextRefill = -1;
    public int CurDay,CurYear;
    #endregion

    #region WORD SUGGESTION FIELDS
    /// <summary>
    /// Most recent word the player sent. The default '-' has one character, so AddToSuggestions
    /// skips it.
    /// </summary>
    public string LastWordSent = "-"; //skip including a word as last word sent
    private List<object> AllSuggestions;
    private List<object> CurSuggestions;
    #endregion

    /// <summary>
    /// Keeps only the first instance alive across scene loads; duplicates destroy themselves and
    /// return before touching any data.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        // Asks the Android activity for its files directory through JNI. The check below falls
        // back to persistentDataPath when the result is empty or does not exist.
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"))
            {
                DataPath = activity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getCanonicalPath");
            }
        }
        if (String.IsNullOrEmpty(DataPath) || !Directory.Exists(DataPath)) DataPath = Application.persistentDataPath;

        // Defaults of size 18, so LoadData and WipeDataWeb can index them even when the file holds
        // no arrays.
        BadgesDataB = new bool[18];
        UnlockedTags = new bool[18];

        LangData = new List<LangScoreData>();
        OwnedBadges = new List<StoreItemCode>();
        FreeBadgeTypes = new List<int>();

        // One formatter is reused for every word bundle that LoadWordsListAsync deserializes.
        BloomFormatter = new BinaryFormatter();
        LastLogPerEvent = new Dictionary<VersusEvent, string>();
        
        forceReconnection = true;
        
        // Ten slots for word lengths 3 to 12; LoadExtraWordsList creates the lists on first use.
        commonWordsByLength = new List<string>[10];

        // The language must be settled before LoadData, because LoadData calls SetCurLangData,
        // which picks CurLangScores by langVal.
        langVal = PlayerPrefs.GetInt("lang",-1); //if player never changed language, its -1, need to set as system language
        if(langVal.Equals(-1)){
            langVal = GetSystemLanguage();
            PlayerPrefs.SetInt("lang",langVal);
        }
        LoadData();

        // Runs after LoadData, so the reset clears the values just loaded. It applies when the
        // 'CurVersion' pref is below 110, including when the pref is absent, and then raises the
        // pref so it happens once.
        LastOppenedVersion = PlayerPrefs.GetInt("CurVersion",0);
        if(LastOppenedVersion < 110){ //buggy score on earlier builds
            ResetHighscores();
            PlayerPrefs.SetInt("CurVersion",110);
        }
        // Marks a first session only when neither 'isFirstSession' nor 'FirstRun' exists. The key
        // is written and saved right away, so later launches skip this block.
        if(!PlayerPrefs.HasKey("isFirstSession")){
            if(!PlayerPrefs.HasKey("FirstRun")) isFirstSession = true; //since first run will only assert after reaching the tutorial page etc
            PlayerPrefs.SetInt("isFirstSession",1);
            PlayerPrefs.Save();
        }

        // Fetches the server day in the background; the life refill and the temp penalty state
        // both depend on its result.
        StartCoroutine( GetBaikohServerDay() );
        //when in tall devices view, increase camera view
        deviceRatio = Camera.main.aspect;
        // Maps the aspect onto 0..1 between 0.4618 and 0.5625. For aspect 0.5 this gives (0.5 -
        // 0.4618) / 0.1007 ≈ 0.379; values outside that range clamp to 0 or 1.
        normalizedRatio = (deviceRatio - 0.4618f) / (0.5625f - 0.4618f);
        if(normalizedRatio > 1f) normalizedRatio = 1f;
        if(normalizedRatio < 0f) normalizedRatio = 0f;
        
        // Subscribed here and removed in OnDisable, so scene loads reach OnLevelFinishedLoading
        // only while this instance is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
        challengesPlayed = PlayerPrefs.GetInt("challengesPlayed",0);

        // Turns off Unity's default logger, so the Debug.Log calls in this class print nothing for
        // the rest of the session.
        Debug.logger.logEnabled = false;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    /// <summary>
    /// Aspects below 0.562 count as tall screens; OnLevelFinishedLoading then runs
    /// AdjustToTallScreen after each scene load.
    /// </summary>
    public bool IsTallRatio(){
        return deviceRatio < 0.562f;
    }

    /// <summary>
    /// Runs after each scene load. Build index 0 returns before any reset, so prevScene also keeps
    /// its older value for that scene.
    /// </summary>
    void OnLevelFinishedLoading(Scene scene,LoadSceneMode mode){
        curScene = scene.buildIndex;
        if(curScene.Equals(0)) return;

        ///Reset callbacks that are not static
        MultiplayerController.Instance.ResetRematch();
        // Drops per-scene callbacks on other managers so they do not call into objects of the
        // scene that was just unloaded.
        MultiplayerController.Instance.SignCallback = null;
        MultiplayerController.Instance.LeaderboardRef = null;
        FacebookManager.instance.FbLoginCallback = null;
        FacebookManager.instance.FbWritePermsCallback = null;
        FacebookManager.instance.leaderboardScript = null;
        AppodealManager.instance.SceneChanged();
        BundleDownloadCallback = null;
        ///

        if(prevScene.Equals(2)){ //main menu
            FirebaseManager.Instance.ResetAllCallbacks();
        }
        else if(curScene.Equals(2)){ //main menu loading
            FirebaseFriendMatch.Instance.OnVersusMenuLoaded();
        }
        else if(prevScene.Equals(9) && prevScene != curScene && !tabDataSent){ //in store, changing scenes even though it was not sent
            LogStoreEvent(StorePurchaseEvent.StoreTabData,null);
        }

        AppodealManager.instance.UserIsPremiumCallback = null;
        PurchaseManager.instance.ActiveSubscriptionCallback = null;

        prevScene = curScene;
        // Each scene brings new text objects, so for language 2 the font swap runs again on every
        // load, as does the tall-screen fix below.
        if(langVal.Equals(2)){ //russian font
            ChangeAllAssetsFonts(true);
        }
        if(IsTallRatio()) AdjustToTallScreen();
    }
    public int GetCurSceneIndex(){
        return curScene;
    }
    ///

    #region FONT CHANGE FOR COMPABILITY
    public void ChangeAllAssetsFonts(bool ToBlogger){
        // FindObjectsOfTypeAll also returns prefab and asset instances, which the hideFlags check
        // skips.
        TextMeshProUGUI[] allTmPro = (TextMeshProUGUI[])Resources.FindObjectsOfTypeAll(typeof(TextMeshProUGUI)); //get all text mesh pro objects
        for(int i = 0; i < allTmPro.Length; i++) //loop through
        {
            if(allTmPro[i].gameObject.hideFlags == HideFlags.NotEditable || allTmPro[i].gameObject.hideFlags == HideFlags.HideAndDontSave) continue; //if a asset object, dont load the font
            // The swap keeps the weight. With ToBlogger, QuicksandBold becomes BloggerMedium and
            // any other font BloggerLight; the reverse maps BloggerMedium to QuicksandBold and
            // everything else to QuicksandRegular.
            if(ToBlogger){
                allTmPro[i].font = allTmPro[i].font == LangManager.instance.QuicksandBold ? LangManager.instance.BloggerMedium : LangManager.instance.BloggerLight; //update each font
            }else{
                allTmPro[i].font = allTmPro[i].font == LangManager.instance.BloggerMedium ? LangManager.instance.QuicksandBold : LangManager.instance.QuicksandRegular; //update each font
            }
        }
    }
    #endregion

    /// <summary>
    /// Resizes cameras and canvas scalers for tall screens. Scene 6 hands the size to
    /// gameConstructor, and scene 4 changes nothing, not even the scalers. Every other scene sets
    /// the orthographic size directly.
    /// </summary>
    private void AdjustToTallScreen(){
        Debug.Log("Ratio is " + deviceRatio + ", adjusting to tall screen");
        if(curScene.Equals(6)){ //game constructor for trap adjustments
            Camera.main.GetComponent<gameConstructor>().SetTallModeCam(AspectNormalized(5.763f,5,1.04f));
        }else if(curScene.Equals(4)){
            return;
        }else{
            Camera.main.orthographicSize = AspectNormalized(5.36f,5,1.04f);
        }

        CanvasScaler[] scalers = (CanvasScaler[])Resources.FindObjectsOfTypeAll(typeof(CanvasScaler));//get all canvas scalers
        for (int i = 0; i < scalers.Length; i++) //loop through
        {
            // Scenes 7 and 8 match canvas width (0). The others blend toward height by the aspect:
            // about 0.596 at aspect 0.5.
            scalers[i].matchWidthOrHeight = curScene.Equals(7) || curScene.Equals(8) ? 0f : AspectNormalized(0.48f,1f);
        }
    }

    /// <summary>
    /// Returns normal when normalizedRatio is 1 and moves toward galaxy, overshooting it by a
    /// factor of 1/0.8, as the ratio falls to 0. Example with galaxy 0.48, normal 1 and ratio
    /// 0.379: Lerp(1 - 0.52 / 0.8, 1, 0.379) = Lerp(0.35, 1, 0.379) ≈ 0.596.
    /// </summary>
    public float AspectNormalized(float galaxy,float normal){
        if(normal < galaxy) return Mathf.Lerp(normal,normal + (galaxy - normal) / 0.8f,1 - normalizedRatio);
        return Mathf.Lerp(normal - (normal - galaxy) / 0.8f,normal,normalizedRatio);
    }
    //expands beyond a galaxy proporiton when used in a very tall screen (eg. iphone ix)
    public float AspectNormalized(float galaxy,float normal, float extraProportion){
        // Same base result times an extra factor. fixProp is 1 at aspect 0.4618 and 0 at 0.4864,
        // giving the factors extraProportion and 1; narrower aspects cap at 1. Above 0.4864
        // fixProp turns negative and is scaled by about 0.375: aspect 0.5 gives fixProp ≈ -0.207
        // and, with extraProportion 1.04, a factor of about 0.992.
        float fixProp = 1 - (deviceRatio - 0.4618f) / 0.0246f;
        if(fixProp < 0f) { //the iphone x camera is horizontal
            fixProp = (-0.5637f * fixProp - 1.522f * fixProp) * -0.18f;
            if(fixProp < -1f) fixProp += 1;
        }
        if(fixProp > 1f) fixProp = 1f;
        if(normal < galaxy) return Mathf.Lerp(normal,normal + (galaxy - normal) / 0.8f,1 - normalizedRatio) * Mathf.LerpUnclamped(1,extraProportion,fixProp);
        return Mathf.Lerp(normal - (normal - galaxy) / 0.8f,normal,normalizedRatio) * Mathf.LerpUnclamped(1,extraProportion,fixProp);
    }

    /// <summary>
    /// Runs after Awake, so langVal is already read. A negative value falls back to English before
    /// the bundle and capacity are chosen.
    /// </summary>
    void Start()
    {
        sessionID = Guid.NewGuid();

        bool savedBd = false;
        //put values in case of some fault
        if(langVal < 0) langVal = 0;
        switch(langVal){
            case 0:
                list = EnBundle;
                ListCapacity = EnCapacity;
            break;
            case 1:
                list = EsBundle;
                ListCapacity = EsCapacity;
            break;
            case 2:
                list = RuBundle;
                ListCapacity = RuCapacity;
            break;
            case 3:
                list = BrBundle;
                ListCapacity = BrCapacity;
            break;
            case 4:
                list = FrBundle;
                ListCapacity = FrCapacity;
            break;
            case 5:
                list = DeBundle;
                ListCapacity = DeCapacity;
            break;
            case 6:
                list = ItBundle;
                ListCapacity = ItCapacity;
            break;
        }
        // atStart is true because LoadData already ran SetCurLangData in Awake.
        GenWordList(true);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // One-time migration: some saves kept three badge achievements only as PlayerPrefs flags.
        // They map to BadgesDataB indices 6, 11 and 16, and the file is rewritten only when at
        // least one was found.
        if(!PlayerPrefs.HasKey("chekdBadges") && BadgesDataB != null){//Some player has old data that did not include the badge achievement list, try to retrieve that data
            PlayerPrefs.SetInt("chekdBadges",1);
            if(PlayerPrefs.GetInt("Lucky",0).Equals(1)){
                BadgesDataB[6] = true;
                savedBd = true;
            }
            if(PlayerPrefs.GetInt("Brass",0).Equals(1)){
                BadgesDataB[11] = true;
                savedBd = true;
            }
            if(PlayerPrefs.GetInt("Pinballed",0).Equals(1)){
                BadgesDataB[16] = true;
                savedBd = true;
            }
        }
        if(savedBd){
            SaveData();
        }
    }
    ///
    
    //Loads word list
    private void GenWordList(bool atStart = false){
        // LangManager.Loading is set before anything else. The switch below refills list and
        // ListCapacity only when list was never set, and that case is reported to Bugsnag.
        LangManager.Loading = true;
        if(String.IsNullOrEmpty(list)){ //should never happen but somehow happened in testflight (probably something to do with langVal causing in returning nothing from switch
            switch(langVal){ //copy paste from start for a fail-safe
                case 0:
                    list = EnBundle;
                    ListCapacity = EnCapacity;
                break;
                case 1:
                    list = EsBundle;
                    ListCapacity = EsCapacity;
                break;
                case 2:
                    list = RuBundle;
                    ListCapacity = RuCapacity;
                break;
                case 3:
                    list = BrBundle;
                    ListCapacity = BrCapacity;
                break;
                case 4:
                    list = FrBundle;
                    ListCapacity = FrCapacity;
                break;
                case 5:
                    list = DeBundle;
                    ListCapacity = DeCapacity;
                break;
                case 6:
                    list = ItBundle;
                    ListCapacity = ItCapacity;
                break;
            }
            Bugsnag.Notify(new Exception("Tried to get dictionary with null list!"));
        }
        // Adds a LangManager to this object when none exists yet, so SetLanguage always has an
        // instance.
        if(LangManager.instance != null){
            LangManager.instance.SetLanguage(langVal,true);
        }else{
            gameObject.AddComponent<LangManager>();
            LangManager.instance.SetLanguage(langVal,true);
        }
        //Async
        StartCoroutine(LoadWordsListAsync());
        // After a language change the per-language record must follow, and at startup LoadData has
        // done it already. The tier clamp then uses the right language's tier.
        if(!atStart) SetCurLangData();
        if(selectedTier < 1 || selectedTier > GetTier()) selectedTier = GetTier();
    }

    #region WORD LIST DOWNLOAD
    /// <summary>
    /// True once loading has finished without a filter, for example after a missing bundle or a
    /// failed deserialize.
    /// </summary>
    public bool WordListFailedToLoad(){
        return WordsBloomHash == null && !LoadingWords;
    }

    /// <summary>
    /// Allows a menu reload when no load runs, or when exactly one is running. Once a second load
    /// is waiting (StackingWordLoads), it returns false.
    /// </summary>
    public bool CanReloadMenu(){
        if(LoadingWords){ //trying to load things while loading main menu
            return !StackingWordLoads; //only returns true if is first time n-1
        }
        return true;
    }

    /// <summary>
    /// Loads the current language's word filter and then the common words; LoadingWords stays true
    /// until both are done.
    /// </summary>
    IEnumerator LoadWordsListAsync()
    {
        // A second call waits here in 0.1 s steps, flagging StackingWordLoads, so two loads never
        // deserialize at the same time.
        if(LoadingWords){
            StackingWordLoads = true;
        }
        while(LoadingWords){ //wait for other loading to finish, probably other scene
            yield return new WaitForSeconds(0.1f);
        }
        StackingWordLoads = false;
        LoadingWords = true;
        // Drops the old filter and forces an asset unload and garbage collection before
        // deserializing, so two large filters are not held at once.
        if(WordsBloomHash != null){
            WordsBloomHash = null;
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
        // Rebuilds the flags when the array is shorter than the 7 languages: English always counts
        // as present, and the others count when their bundle file exists in persistentDataPath.
        if(DownloadedLangs.Length < 7){ //check if langs bundles are downloaded
            DownloadedLangs = new bool[7];
            DownloadedLangs[0] = true; //English is always donwloaded
            DownloadedLangs[1] = File.Exists(Path.Combine(Application.persistentDataPath,EsBundle)); //Try to locate in the download folder
            DownloadedLangs[2] = File.Exists(Path.Combine(Application.persistentDataPath,RuBundle));
            DownloadedLangs[3] = File.Exists(Path.Combine(Application.persistentDataPath,BrBundle));
            DownloadedLangs[4] = File.Exists(Path.Combine(Application.persistentDataPath,FrBundle));
            DownloadedLangs[5] = File.Exists(Path.Combine(Application.persistentDataPath,DeBundle));
            DownloadedLangs[6] = File.Exists(Path.Combine(Application.persistentDataPath,ItBundle));
        }
        string PathToBundle;
        // English ships in streaming assets; the other languages are looked up in
        // persistentDataPath.
        PathToBundle = langVal.Equals(0) ? Path.Combine(Application.streamingAssetsPath,list) : Path.Combine(Application.persistentDataPath,list); //non-english langs are on the download folder
        //Its english, should not need downloading, will check streaming assets mostly for Android
        if(langVal.Equals(0) && PathToBundle.Contains("://")){ //dont work with things like WWW on normal Windows but its fine
            WWW www = new WWW(PathToBundle);
            yield return www;
            if(!String.IsNullOrEmpty(www.error)){
                if(DownloadedLangs[langVal]) DownloadedLangs[langVal] = false; //possibility of failing to acess english, corrupt os?
            }else{
                try{
                    using (BloomStream = new MemoryStream(www.bytes ) ){
                        WordsBloomHash = (BloomFilter.Filter<string>)BloomFormatter.Deserialize(BloomStream);
                    }
                    Debug.Log("Dict binary loaded successfully");
                }catch(Exception){
                    //Not going to crash if word list is not loaded, will just end up with no words available
                    if(DownloadedLangs[langVal]) DownloadedLangs[langVal] = false;
                }
            }
        }else if(!File.Exists(PathToBundle)){
            Debug.LogWarning("No file found! will not load words");
            if(DownloadedLangs[langVal]) DownloadedLangs[langVal] = false;
        }else{
            try{
                using (BloomStream = new MemoryStream(File.ReadAllBytes(PathToBundle))){
                    WordsBloomHash = (BloomFilter.Filter<string>)BloomFormatter.Deserialize(BloomStream);
                }
                Debug.Log("Dict binary loaded successfully");
            }catch(Exception){
                //Not going to crash if word list is not loaded, will just end up with no words available
                if(DownloadedLangs[langVal]) DownloadedLangs[langVal] = false;
            }
        }
        //special challenges words
        yield return StartCoroutine(LoadExtraWordsList());

        LoadingWords = false;
        yield break;
    }

    /// <summary>
    /// Only one bundle download runs at a time; a second request gets callback(false) at once. The
    /// language is marked not downloaded until WordListDownloaded reports success. Lang 0 has no
    /// case, so its bundle name stays empty.
    /// </summary>
    public void StartBundleDownload(int lang,Action<bool> callback){
        if(DownloadingWordsList){ // Another finishing downloading
            if(callback != null) callback(false);
            return;
        }
        DownloadingWordsList = true;
        if(DownloadedLangs[lang]) DownloadedLangs[lang] = false;
        //Tris to get from firebase
        string bundleName = string.Empty;
        switch(lang){
            case 1:
                bundleName = EsBundle;
            break;
            case 2:
                bundleName = RuBundle;
            break;
            case 3:
                bundleName = BrBundle;
            break;
            case 4:
                bundleName = FrBundle;
            break;
            case 5:
                bundleName = DeBundle;
            break;
            case 6:
                bundleName = ItBundle;
            break;
        }
        LangDownNum = lang;
        if(callback != null) BundleDownloadCallback = callback;
        // The result comes back through WordListDownloaded, which reads LangDownNum and the stored
        // callback.
        FirebaseManager.Instance.GetAssetFromStorage(bundleName);

    }

    private Action<bool> BundleDownloadCallback;
    /// <summary>
    /// On success marks LangDownNum as downloaded, fires the pending callback once and clears the
    /// busy flag. OnLevelFinishedLoading also drops the callback on any scene change.
    /// </summary>
    public void WordListDownloaded(bool success){
        if(success) DownloadedLangs[LangDownNum] = true;
        if(BundleDownloadCallback != null) {
            BundleDownloadCallback(success);
            BundleDownloadCallback = null;
        }
        if(DownloadingWordsList) DownloadingWordsList = false;
    }
    #endregion

    //load secondary common words
    IEnumerator LoadExtraWordsList(){
        //clear and/or instantiate new commom words list
        for(int i = 0; i < commonWordsByLength.Length; i++){
            // Existing lists are emptied rather than replaced, so references to them stay valid
            // across language loads.
            if(commonWordsByLength[i] == null){
                commonWordsByLength[i] = new List<string>();
            }else{
                commonWordsByLength[i].Clear();
            }
        }

        //String reader of extra words
        string s = null;
        string commonPath = string.Empty;
        switch(langVal){
            case 0:
                commonPath = Path.Combine(Application.streamingAssetsPath,"EnCommon.txt");
            break;
            case 1:
                commonPath = Path.Combine(Application.streamingAssetsPath,"EsCommon.txt");
            break;
            case 2:
                commonPath = Path.Combine(Application.streamingAssetsPath,"RuCommon.txt");
            break;
            case 3:
                commonPath = Path.Combine(Application.streamingAssetsPath,"BrCommon.txt");
            break;
            case 4:
                commonPath = Path.Combine(Application.streamingAssetsPath,"FrCommon.txt");
            break;
            case 5:
                commonPath = Path.Combine(Application.streamingAssetsPath,"DeCommon.txt");
            break;
            case 6:
                commonPath = Path.Combine(Application.streamingAssetsPath,"ItCommon.txt");
            break;
        }
        // Reading stops at the end or at the first empty line. Each word goes to index length - 3:
        // 'cat' lands in list 0 and a 12-letter word in list 9.
        if(commonPath.Contains("://")){ //tries to load with www on android, normal iteration on windows
            using(WWW w = new WWW(commonPath)){
                yield return w;
                if(String.IsNullOrEmpty(w.error)){
                    using(StringReader r = new StringReader(w.text)){
                        while((s = r.ReadLine()) != null && !String.IsNullOrEmpty(s)){
                            commonWordsByLength[s.Length - 3].Add(s); //lowest length is 3, starts at first position
                        }
                    }
                }else{
                    Debug.LogError("Could not retrieve the file at " + commonPath);
                }
            }
            // On the '://' path the method ends here whether or not WWW succeeded; an error leaves
            // all lists empty.
            yield break;
        }
        // Plain paths are read directly; a missing file leaves the lists empty without any log.
        if(File.Exists(commonPath)){
            using(TextReader r = new StreamReader(commonPath)){
                while((s = r.ReadLine()) != null && !String.IsNullOrEmpty(s)){
                    commonWordsByLength[s.Length - 3].Add(s); //lowest length is 3, starts at first position
                }
            }
            yield break;
        }
    }

    #region WORD CHECK
    public int GetLang(){ //called on canvas to get if need to update check button spacing
        return langVal;
    }

    /// <summary>
    /// Persists the choice, picks the bundle and capacity, then reloads the words and switches
    /// CurLangScores through GenWordList(false).
    /// </summary>
    public void ChangeLang(int lang){
        langVal = lang;
        PlayerPrefs.SetInt("lang",lang);
        switch(langVal){
            case 0:
                list = EnBundle;
                ListCapacity = EnCapacity;
            break;
            case 1:
                list = EsBundle;
                ListCapacity = EsCapacity;
            break;
            case 2:
                list = RuBundle;
                ListCapacity = RuCapacity;
            break;
            case 3:
                list = BrBundle;
                ListCapacity = BrCapacity;
            break;
            case 4:
                list = FrBundle;
                ListCapacity = FrCapacity;
            break;
            case 5:
                list = DeBundle;
                ListCapacity = DeCapacity;
            break;
            case 6:
                list = ItBundle;
                ListCapacity = ItCapacity;
            break;
        }
        GenWordList(false);
    }

    /// <summary>
    /// Answers false while any load is running or waiting and when no filter exists, so words are
    /// rejected rather than accepted during loads. A Bloom filter can report true for a word never
    /// added, though never false for one that was.
    /// </summary>
    public bool checkForMatch(string word){
        if(!LoadingWords && !StackingWordLoads && !String.IsNullOrEmpty(word) && WordsBloomHash != null){
            if(WordsBloomHash.Contains(word)){
                return true;
            }
        }
        return false;
    }
    #endregion

    #region DATA METHODS
    //Save and Load Method
    public void SaveData(){
        // Skips saving when the storage directory is unusable. The file is created fresh each
        // time, so it holds exactly what GetBaikohData returns. Exceptions go to Bugsnag, and
        // IsSaving is cleared either way.
        if(String.IsNullOrEmpty(DataPath) || !Directory.Exists(DataPath)) return;
        IsSaving = true; //blocks words with menu trap to crash game if appear
        BinaryFormatter bf = null;
        FileStream file = null;
        try{
            using (file = File.Create (Path.Combine(DataPath,"BaikohData.dat"))) {
                bf = new BinaryFormatter();
                bf.Serialize(file, GetBaikohData() );
            }
        }catch(Exception e){
            Bugsnag.Notify(e);
        }
        IsSaving = false;
    }

    private void LoadData(){
        // Three outcomes: a readable file fills the fields, while a file that fails to
        // deserialize, or no file at all, resets everything through WipeDataWeb, which also writes
        // a new save.
        if (!String.IsNullOrEmpty(DataPath) && Directory.Exists (DataPath) && File.Exists (Path.Combine(DataPath,"BaikohData.dat"))) { //pull data from local file, save it firebase and play
            BaikohData data = null;
            FileStream file = null;
            try{
                using (file = File.Open (Path.Combine(DataPath,"BaikohData.dat"), FileMode.Open)) { //read score data from .dat file
                    BinaryFormatter bf = new BinaryFormatter ();
                    try{
                        data = (BaikohData)bf.Deserialize (file);
                    }
                    catch(SerializationException e){
                        // Returns straight after wiping, so the trap flags and the chicken check
                        // below are skipped on this path.
                        WipeDataWeb();
                        Bugsnag.Notify(new Exception("Failed to deserialize the baikoh data at the LoadData function. Reason: " + e.Message));
                        return;
                    }
                    //apply data to variables
                    if(data != null){
                        //store data locally, save it to databse if player logs in
                        TotalScore = data.TotalScore;
                        BestScore = data.BestScore;
                        LastScore = data.LastScore;
                        MaxBadges = data.MaxBadges;
                        // Arrays and lists are replaced only when the file holds them, which keeps
                        // Awake's empty defaults for saves written before those fields existed.
                        if(data.UnlockedBadgesB != null) BadgesDataB = data.UnlockedBadgesB;
                        Crowns = data.Crowns;
                        TotalG = data.TotalG;
                        Defused = data.Defused;
                        NoBadgeP = data.NoBadgeP;
                        PillC = data.PillC;
                        Shot = data.Shot;
                        LsTiles = data.LsTiles;
                        LsTraps = data.LsTraps;
                        LsWords = data.LsWords;
                        LsBest = data.LsBest;
                        LmWinScore = data.LmWinScore;
                        LmTraps = data.LmTraps;
                        LmBet = data.LmBet;
                        LmBest = data.LmBest;
                        LmTotal = data.LmTotal;
                        BsTiles = data.BsTiles;
                        BsTraps = data.BsTraps;
                        BsWords = data.BsWords;
                        BsBest = data.BsBest;
                        BmStole = data.BmStole;
                        BmTraps = data.BmTraps;
                        BmBet = data.BmBet;
                        BmBest = data.BmBest;
                        BmTotal = data.BmTotal;
                        TsTiles = data.TsTiles;
                        TsTraps = data.TsTraps;
                        TsWords = data.TsWords;
                        TsBest = data.TsBest != null ? data.TsBest : string.Empty;
                        TsPoints = data.TsPoints;
                        TsGames = data.TsGames;
                        TmScoreB = data.TmScoreB;
                        TmTraps = data.TmTraps;
                        TmBetB = data.TmBetB;
                        TmBest = data.TmBest != null ? data.TmBest : string.Empty;
                        TmPoints = data.TmPoints;
                        TmLost = data.TmLost;
                        AbsSbest = data.AbsSbest;
                        AbsMbest = data.AbsMbest;

                        LmWon = data.LmWon;
                        BmWon = data.BmWon;
                        AboveMin = data.AboveMin;
                        PlayerSkill = data.PlayerSkill;
                        LsBestTxt = data.LsBestTxt != null ? data.LsBestTxt : string.Empty;
                        LmBestTxt = data.LmBestTxt != null ? data.LmBestTxt : string.Empty;
                        BsBestTxt = data.BsBestTxt != null ? data.BsBestTxt : string.Empty;
                        BmBestTxt = data.BmBestTxt != null ? data.BmBestTxt : string.Empty;
                        if(data.UnlockedTags != null) UnlockedTags = data.UnlockedTags;
                        TotalTiles = data.TotalTiles;
                        TotalWords = data.TotalWords;
                        TotalTraps = data.TotalTraps;
                        Chomped = data.Chomped;
                        CoinScore = data.CoinScore;
                        Healed = data.Healed;
                        Tier = data.Tier;
                        VersusLives = data.VersusLives;
                        GotBrass = data.GotBrass;
                        GotLucky = data.GotLucky;
                        GotPinball = data.GotPinball;
                        VersusExp = data.VersusExp;
                        LangData = data.LangData == null ? new List<LangScoreData>() : data.LangData;
                        if(data.OwnedBadges != null) OwnedBadges = data.OwnedBadges;
                        Chickens = data.Chickens;
                        // CurLangScores is picked only after LangData is loaded. AssertBaikohData
                        // then clamps the values that came from the file.
                        SetCurLangData();
                        AssertBaikohData();
                    }else{
                        WipeDataWeb();
                    }
                }
            }catch(Exception e){
                // A failure after deserializing keeps whatever fields were copied; it is reported
                // only when the in-memory balance is below the file's.
                if(data == null){ //corrupt data file, reset
                    WipeDataWeb();
                }
                else if(TotalScore < data.TotalScore){
                    Bugsnag.Notify(new Exception("Failed to load data, but local data file is not null, SHOULD NEVER HAPPEN! Reason: "
                    + e.Message));
                }
            }
        }else{ //player retrieved all info from database or started from zero, wipe data
            // No file means a new player or cleared storage: everything is reset and saved.
            WipeDataWeb();
            return;
        }
        ///load secret data
        GetTrapSeenData();

        // Chicken rule with g = Crowns + TmLost. Above 24 games the player is a chicken when
        // Chickens > 0.2 g, so 30 games allow 6 quits. From 3 to 24 games the limit is 0.1 g² -
        // 5.5 g + 95: 50 at 10 games and 20.6 at 24. At 2 or fewer games IsChicken keeps its prior
        // value.
        int tempG = Crowns + TmLost; //number of lost games + won games
        if(tempG > 24) IsChicken = (float)tempG * (0.20f) < Chickens;
        else if(tempG > 2) IsChicken = (((float)(tempG * tempG)) * (0.1f) - ((float)tempG * 5.5f) + 95f) < (float)Chickens;
    }

    /// <summary>
    /// Builds the object that is both saved locally and sent to the cloud. AssertBaikohData runs
    /// first, so out-of-range fields are clamped in memory too, and null strings and arrays are
    /// written as empty ones.
    /// </summary>
    public BaikohData GetBaikohData(){
        AssertBaikohData(); //sets vars in case of a extreme data manipulation
        BaikohData data = new BaikohData();
        data.TotalScore = TotalScore;
        data.BestScore = BestScore;
        data.LastScore = LastScore;
        data.MaxBadges = MaxBadges;
        data.UnlockedBadgesB = BadgesDataB != null ? BadgesDataB : new bool[18]; //case of null badges data and if happens before loading
        data.Crowns = Crowns;
        data.TotalG = TotalG;
        data.Defused = Defused;
        data.NoBadgeP = NoBadgeP;
        data.PillC = PillC;
        data.Shot = Shot;
        data.LsTiles = LsTiles;
        data.LsTraps = LsTraps;
        data.LsWords = LsWords;
        data.LsBest = LsBest;
        data.LmWinScore = LmWinScore;
        data.LmTraps = LmTraps;
        data.LmBet = LmBet;
        data.LmBest = LmBest;
        data.LmTotal = LmTotal;
        data.BsTiles = BsTiles;
        data.BsTraps = BsTraps;
        data.BsWords = BsWords;
        data.BsBest = BsBest;
        data.BmStole = BmStole;
        data.BmTraps = BmTraps;
        data.BmBet = BmBet;
        data.BmBest = BmBest;
        data.BmTotal = BmTotal;
        data.TsTiles = TsTiles;
        data.TsTraps = TsTraps;
        data.TsWords = TsWords;
        data.TsBest = TsBest != null ? TsBest : string.Empty;
        data.TsPoints = TsPoints;
        data.TsGames = TsGames;
        data.TmScoreB = TmScoreB;
        data.TmTraps = TmTraps;
        data.TmBetB = TmBetB;
        data.TmBest = TmBest != null ? TmBest : string.Empty;
        data.TmPoints = TmPoints;
        data.TmLost = TmLost;
        data.AbsSbest = AbsSbest;
        data.AbsMbest = AbsMbest;
        data.LmWon = LmWon;
        data.BmWon = BmWon;
        data.AboveMin = AboveMin;
        data.PlayerSkill = PlayerSkill;
        data.LsBestTxt = LsBestTxt != null ? LsBestTxt : string.Empty;
        data.LmBestTxt = LmBestTxt != null ? LmBestTxt : string.Empty;
        data.BsBestTxt = BsBestTxt != null ? BsBestTxt : string.Empty;
        data.BmBestTxt = BmBestTxt != null ? BmBestTxt : string.Empty;
        data.UnlockedTags = UnlockedTags != null ? UnlockedTags : new bool[18];
        data.TotalTiles = TotalTiles;
        data.TotalWords = TotalWords;
        data.TotalTraps = TotalTraps;
        data.Chomped = Chomped;
        data.CoinScore = CoinScore;
        data.Healed = Healed;
        data.Tier = Tier;
        data.VersusLives = VersusLives;
        data.GotBrass = GotBrass;
        data.GotLucky = GotLucky;
        data.GotPinball = GotPinball;
        data.VersusExp = VersusExp;
        // Merges the current language record into LangData: it is added when the list is empty or
        // has no entry with its lang code, otherwise it replaces the matching entry. The returned
        // data refers to LangData itself.
        if(CurLangScores != null){
            if(LangData == null){
                Debug.LogWarning("Lang data object is null!");
            }else if(LangData.Count < 1){//firt lang added
                LangData.Add(CurLangScores);
                Debug.Log("Saving first language (lang code #" + CurLangScores.lang + ")");
            }else{
                bool founded = false;
                for(int i = 0; i < LangData.Count; i++){//set updated data
                    if(LangData[i].lang.Equals(CurLangScores.lang)){
                        LangData[i] = CurLangScores;
                        founded = true;
                        Debug.Log("Updated lang data # " + CurLangScores.lang);
                        break;
                    }
                }
                if(!founded){//new lang data
                    Debug.Log("LangData not empty but no lang found, adding lang # " + langVal);
                    LangData.Add(CurLangScores);
                }
            }
        }
        data.LangData = LangData;
        data.OwnedBadges = OwnedBadges != null ? OwnedBadges : new List<StoreItemCode>();
        data.Chickens = Chickens;
        return data;
    }

    /// <summary>
    /// Serializes GetBaikohData() for cloud storage. A failed serialize returns an empty array
    /// instead of partial bytes.
    /// </summary>
    public Byte[] BdataToArray(){
        //used for saving data to the cloud
       BinaryFormatter bf = new BinaryFormatter();
       MemoryStream ms = new MemoryStream();
       try{
           bf.Serialize(ms, GetBaikohData() );
       }catch{
           return new Byte[0]; //not going to save bad data
       }
       return ms.ToArray();
    }

    /// <summary>
    /// Deserializes cloud bytes and applies them with LoadNewData. Bad bytes are reported, and the
    /// current data is left untouched.
    /// </summary>
    public void LoadNewBinaryData(Byte[] data){
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream(data);
        BaikohData tempData = new BaikohData();

        try{
            tempData = ( BaikohData )bf.Deserialize( ms ); //get data from serialized array
        }catch{
            Bugsnag.Notify(new Exception("Failed to deserialize baikoh data at the ArrayToBdata function!"));
            return;
        }
        LoadNewData(tempData);
    }

    /// <summary>
    /// Applies cloud data over local state with three merge rules: badge index 12 stays true once
    /// set locally, VersusLives only rises, and OwnedBadges gains the missing entries instead of
    /// being replaced. Every other field is overwritten, then clamped and saved.
    /// </summary>
    public void LoadNewData(BaikohData Data){
        TotalScore = Data.TotalScore;
        BestScore = Data.BestScore;
        LastScore = Data.LastScore;
        MaxBadges = Data.MaxBadges;
        if(BadgesDataB[12]){
            if(Data.UnlockedBadgesB != null) BadgesDataB = Data.UnlockedBadgesB;
            BadgesDataB[12] = true;//case player already has the stack achievement so it doesnt overwrite it
        }else if(Data.UnlockedBadgesB != null){
            BadgesDataB = Data.UnlockedBadgesB;
        }
        Crowns = Data.Crowns;
        TotalG = Data.TotalG;
        Defused = Data.Defused;
        NoBadgeP = Data.NoBadgeP;
        PillC = Data.PillC;
        Shot = Data.Shot;
        LsTiles = Data.LsTiles;
        LsTraps = Data.LsTraps;
        LsWords = Data.LsWords;
        LsBest = Data.LsBest;
        LmWinScore = Data.LmWinScore;
        LmTraps = Data.LmTraps;
        LmBet = Data.LmBet;
        LmBest = Data.LmBest;
        LmTotal = Data.LmTotal;
        BsTiles = Data.BsTiles;
        BsTraps = Data.BsTraps;
        BsWords = Data.BsWords;
        BsBest = Data.BsBest;
        BmStole = Data.BmStole;
        BmTraps = Data.BmTraps;
        BmBet = Data.BmBet;
        BmBest = Data.BmBest;
        BmTotal = Data.BmTotal;
        TsTiles = Data.TsTiles;
        TsTraps = Data.TsTraps;
        TsWords = Data.TsWords;
        TsBest = Data.TsBest != null ? Data.TsBest : string.Empty;
        TsPoints = Data.TsPoints;
        TsGames = Data.TsGames;
        TmScoreB = Data.TmScoreB;
        TmTraps = Data.TmTraps;
        TmBetB = Data.TmBetB;
        TmBest = Data.TmBest != null ? Data.TmBest : string.Empty;
        TmPoints = Data.TmPoints;
        TmLost = Data.TmLost;
        AbsSbest = Data.AbsSbest;
        AbsMbest = Data.AbsMbest;

        LmWon = Data.LmWon;
        BmWon = Data.BmWon;
        AboveMin = Data.AboveMin;
        PlayerSkill = Data.PlayerSkill;
        LsBestTxt = Data.LsBestTxt != null ? Data.LsBestTxt : string.Empty;
        LmBestTxt = Data.LmBestTxt != null ? Data.LmBestTxt : string.Empty;
        BsBestTxt = Data.BsBestTxt != null ? Data.BsBestTxt : string.Empty;
        BmBestTxt = Data.BmBestTxt != null ? Data.BmBestTxt : string.Empty;
        if(Data.UnlockedTags != null) UnlockedTags = Data.UnlockedTags;
        TotalTiles = Data.TotalTiles;
        TotalWords = Data.TotalWords;
        TotalTraps = Data.TotalTraps;
        Chomped = Data.Chomped;
        CoinScore = Data.CoinScore;
        Healed = Data.Healed;
        Tier = Data.Tier;
        if(Data.VersusLives > VersusLives) VersusLives = Data.VersusLives;
        GotBrass = Data.GotBrass;
        GotLucky = Data.GotLucky;
        GotPinball = Data.GotPinball;
        VersusExp = Data.VersusExp;
        //next stuff is just in case
        LangData = Data.LangData == null ? new List<LangScoreData>() : Data.LangData;
        if(Data.OwnedBadges != null) { //Make sure we are loading the latest locally purchased products as well
            for(int i = 0; i < Data.OwnedBadges.Count; i++){
                if(!OwnedBadges.Contains(Data.OwnedBadges[i])) OwnedBadges.Add(Data.OwnedBadges[i]);
            }
        }
        Chickens = Data.Chickens;
        SetCurLangData();
        AssertBaikohData();
        SaveData();

        // More than one finished solo game means the tutorial is done, so the first-run prefs are
        // raised to their finished values.
        if(TsGames > 1){ //reached classic tutorial
            if(PlayerPrefs.GetInt("FirstRun",0) < 3) PlayerPrefs.SetInt("FirstRun",3);
            PlayerPrefs.SetInt("TutoEnded",1);
        }
        // Stores the cloud's solo game count; WipeDataWeb sets this key back to 0.
        PlayerPrefs.SetInt("lastGameWithGift",TsGames); //set with more info on the account
        selectedTier = GetTier();
        // highestTier is the largest tier across English and every saved language.
        int highestTier = Tier;
        if(LangData != null && LangData.Count > 0){ //check if player has sp data to check if its stat has secret data
            foreach(LangScoreData ld in LangData){
                if(ld.tier > highestTier) highestTier = ld.tier;
            }
        }
        // Walks from highestTier down to 1 and marks the trap tied to each tier as seen and
        // killed, without saving (tier 1 → 10, 2 → 5, 3 → 9, 4 → 11, 5 → 6, 6 → 7); tiers above 6
        // match no case. TrapKilled returns early outside solo GameMode 1, so the kill flags
        // change only in that mode.
        if(highestTier > 0){ //if player has a stat which is greater or equal to a tier requirement for a trap, then consider it appeared on previous games
            for(int i = highestTier; i > 0; i--){
                switch(i){
                    case 1: //shield
                        TrapSeen(10);
                        TrapKilled(10,false);
                    break;
                    case 2: //bomb sign
                        TrapSeen(5);
                        TrapKilled(5,false);
                    break;
                    case 3: //steal crown
                        TrapSeen(9);
                        TrapKilled(9,false);
                    break;
                    case 4: //rotate
                        TrapSeen(11);
                        TrapKilled(11,false);
                    break;
                    case 5: //undo
                        TrapSeen(6);
                        TrapKilled(6,false);
                    break;
                    case 6: //magnifier
                        TrapSeen(7);
                        TrapKilled(7,false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Decodes bytes without applying them. On failure it reports the error and returns a new empty
    /// BaikohData, never null.
    /// </summary>
    public BaikohData UnpackBdata(Byte[] data){
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream(data);
        BaikohData tempData = new BaikohData();

        try{
            tempData = ( BaikohData )bf.Deserialize( ms );
        }catch{
            Bugsnag.Notify(new Exception("Failed to deserialize baikoh data at the UnpackBdata function!"));
            tempData = new BaikohData();
        }
        return tempData;
    }
    #endregion

    /// <summary>
    /// Starting values for a new player, saved at once. MaxBadges 1 and VersusLives 3 are the lower
    /// and upper bounds AssertBaikohData enforces.
    /// </summary>
    public void FirstTimeRun(){
        MaxBadges = 1;
        VersusLives = 3;
        Tier = 0;
        TotalScore = 0;
        SaveData();
    }

    #region SOLO DATA

    /// <summary>
    /// Records a finished solo game. Points are clamped to 0..MaxScore and stored in the English
    /// fields or in CurLangScores; with IsHigh the same values also replace the best game. The
    /// points are then paid out as coins.
    /// </summary>
    public void SaveLastSp(int D, int T, int C, int B, int Total, bool IsHigh, bool Credit, string Btxt, bool paidToContinue){
        if(Total > MaxScore) Total = MaxScore;
        else if (Total < 0) Total = 0;

        int BaikoinsMade = PointsToBaikoins(Total);
        if(langVal.Equals(0)){ //english
            LsTiles = D;
            LsTraps = T;
            LsWords = C;
            LsBest = B;
            LsBestTxt = Btxt;
            LastScore = Total;
            if(IsHigh){
                BsTiles = D;
                BsTraps = T;
                BsWords = C;
                BsBest = B;
                BsBestTxt = Btxt;
                BestScore = Total;
            }
        }else{ //other lang
            // A non-English language without a record gets one here, tagged with langVal, and
            // GetBaikohData adds it to LangData on the next save.
            if(CurLangScores == null){
                CurLangScores = new LangScoreData();
                CurLangScores.lang = langVal;
            }
            CurLangScores.LsTiles = D;
            CurLangScores.LsTraps = T;
            CurLangScores.LsWords = C;
            CurLangScores.LsScore = Total;
            CurLangScores.LsBestWordVal = B;
            CurLangScores.LsBestWordTxt = Btxt;
            if(IsHigh){
                CurLangScores.BsTiles = D;
                CurLangScores.BsTraps = T;
                CurLangScores.BsWords = C;
                CurLangScores.BsScore = Total;
                CurLangScores.BsBestWordVal = B;
                CurLangScores.BsBestWordTxt = Btxt;
            }
        }
        // Coin rules for the two flags, for 80 points (8 coins): paying to continue without Credit
        // gives 8 / 2 = 4. Credit without paying gives 8 plus a rounded half, so 12. Both flags or
        // neither give 8.
        if(paidToContinue && !Credit){ //player quit after paying, will gain only half
            BaikoinsMade /= 2;
        }
        AddBaikoins(BaikoinsMade);

        //Total stats
        TsTiles += D;
        TsTraps += T;
        TsWords += C;
        TsPoints += Total;
        TsGames++;
        TotalG++;
        TotalTiles += D;
        TotalWords += C;
        TotalTraps += T;
        // AboveMin counts games with at least 40 points, in solo and versus alike.
        if(Total >= 40) AboveMin++;

        if(Credit && !paidToContinue){ //free continue to gain half the baikoins when quitting
            AddBaikoins(Mathf.RoundToInt((float)BaikoinsMade * 0.50f));
        }
        // Skill resets when the chosen tier is below the unlocked one, unless the game began on
        // the last tier.
        if(!gameConstructor.startedOnLastTier) CheckForSkillReset(); //player queued for a tier, will not reset skill

        SaveData(); 
    }
    #endregion

    #region VERSUS DATA
    /// <summary>
    /// Records the player's side of a finished versus game. Last-game stats, and best-game ones
    /// when high, go to the English fields or to CurLangScores; then coins, bets, lives and totals
    /// are updated.
    /// </summary>
    public void SaveLastMp(int T, int B, int Best, int Total, bool Won, bool high, bool Credit, string Btxt, int TilesD, int words, int Tr){
        if(Total > MaxScore) Total = MaxScore;
        else if(Total < 0) Total = 0;
        //english
        if(langVal.Equals(0)){
            LmTraps = T;
            LmBet = B;
            LmBest = Best;
            LmBestTxt = Btxt;
            LmTotal = Total;
            LmWon = Won;
            if(high){
                BmTraps = T;
                BmBet = B;
                BmBest = Best;
                BmBestTxt = Btxt;
                BmTotal = Total;
                BmWon = Won;
            }
        }else{ //other lang
            if(CurLangScores == null){
                CurLangScores = new LangScoreData();
                CurLangScores.lang = langVal;
            }
            CurLangScores.LvTraps = T;
            CurLangScores.LvBet = B;
            CurLangScores.LvScore = Total;
            CurLangScores.LvBestWordVal = Best;
            CurLangScores.LvBestWordTxt = Btxt;
            CurLangScores.LvWon = Won;
            if(high){
                CurLangScores.BvTraps = T;
                CurLangScores.BvBet = B;
                CurLangScores.BvScore = Total;
                CurLangScores.BvBestWordVal = Best;
                CurLangScores.BvBestWordTxt = Btxt;
                CurLangScores.BvWon = Won;
            }
        }
        //Baikoins manipulation
        MpBaikoinsMade = PointsToBaikoins(Total);
        // A win pays the points as coins plus B on top and adds a crown. A loss takes B from the
        // balance, floored at 0, and without a subscription costs a life. StartLifeRefilling runs
        // before the decrement, while lives are still 3, because the refill clock starts with the
        // first missing life.
        if(Won){
            AddBaikoins(MpBaikoinsMade);
            AddBaikoins(B);
            TmBetB += B;
            Crowns++;
            FirebaseManager.Instance.UpdateGamesOnUserData(true,Crowns);
        }else{
            if(B > TotalScore) //show player consequence
                TotalScore = 0;
            else
                TotalScore -= B;
            //Total stats
            TmScoreB -= MpBaikoinsMade; //other player win stat
            TmBetB -= B;
            TmLost++;
            FirebaseManager.Instance.UpdateGamesOnUserData(false,TmLost);
            if(!userHasActiveSubscription && !userHasUnlimitedSubscription){
                if(VersusLives.Equals(3)) StartLifeRefilling();
                if(VersusLives > 0) VersusLives--;
            }
        }
        TmTraps += T;
        TmPoints += Total;
        TotalG++;
        TotalTiles += TilesD;
        TotalWords += words;
        TotalTraps += Tr;
        // Experience grows by both trap counts and is capped at MaxBaikoins: 999990 + 4 + 8 gives
        // 999999.
        if((VersusExp + T + Tr) > MaxBaikoins){
            VersusExp = MaxBaikoins;
        }else{
            VersusExp += (T+ Tr); //no extra experience
        }
        MultiplayerController.Instance.ScoreToLeaderboards(VersusExp,false);
        if(Total >= 40) AboveMin++;
        // A free continue adds half the game's coins, rounded, win or lose.
        if(Credit){ //free continue
            AddBaikoins(Mathf.RoundToInt((float)MpBaikoinsMade * 0.50f));
        }
        // In a friend match that the opponent did not leave, the friend game count is updated with
        // true.
        if(MultiplayerController.Instance.RoomIsFriendmatch() && !MultiplayerController.Instance.DidOpLeft()){
            FirebaseManager.Instance.UpdateNumOfGamesWithFriend(true); //Won when a friend disconnects
        } 
    }
    /// <summary>
    /// Stores the opponent's score converted to coins. When the player won because the opponent
    /// quit or dropped, those coins are also paid to the player. Saves at the end.
    /// </summary>
    public void SaveOpScore(int S, bool Won, bool high){ //gets what the op deserved/lost
        if(S > MaxScore) S = MaxScore;
        else if(S < 0) S = 0;
        int OpScore = PointsToBaikoins(S);
        if(langVal.Equals(0)){ //I know it could be done with less lines, this code is less error prone and easier to work with
            LmWinScore = OpScore; //op score
            if(high) BmStole = OpScore; //op score
        }else if(CurLangScores != null){
            CurLangScores.LvOpScore = OpScore;
            if(high) CurLangScores.BvOpScore = OpScore;
        }
        if(Won){ //op quit or disconnected
            AddBaikoins(OpScore);
            TmScoreB += OpScore;
        }
        SaveData();
    }
    /// <summary>
    /// Keeps the highest-valued versus word. Only strictly higher points replace it, so a tie keeps
    /// the older word.
    /// </summary>
    public void UpdateTotalVersusBestWord(int points,string word){
        if(langVal.Equals(0)){
            if(points > AbsMbest){
                TmBest = word;
                AbsMbest = points;
            }
        }else{ //other lang
            if(CurLangScores == null){
                CurLangScores = new LangScoreData();
                CurLangScores.lang = langVal;
            }
            if(points > CurLangScores.TvBestWordVal){
                CurLangScores.TvBestWordTxt = word;
                CurLangScores.TvBestWordVal = points;
            }
        }
    }
    /// <summary>
    /// Same rule for the best solo word: only strictly higher points replace it.
    /// </summary>
    public void UpdateTotalSoloBestWord(int points,string word){
        if(langVal.Equals(0)){
            if(points > AbsSbest){
                TsBest = word;
                AbsSbest = points;
            }
        }else{ //other lang
            if(CurLangScores == null){
                CurLangScores = new LangScoreData();
                CurLangScores.lang = langVal;
            }
            if(points > CurLangScores.TsBestWordVal){
                CurLangScores.TsBestWordTxt = word;
                CurLangScores.TsBestWordVal = points;
            }
        }
    }

    /// <summary>
    /// Penalty for leaving a versus game early: a life when there is no subscription, the
    /// opponent's bet taken from the balance down to 0, one more Chickens and one temp penalty
    /// stack. TmLost grows only when the exit was not caused by a lost connection.
    /// </summary>
    public void ILeftEarly(bool connectionLost){
        //lose a life too if player ended up quitting early from normal pause menu
        if(!userHasActiveSubscription && !userHasUnlimitedSubscription){
            if(VersusLives.Equals(3)) StartLifeRefilling();
            if(VersusLives > 0) VersusLives--;
        }
        //required Op bet in baikoins
        int Op = Camera.main.GetComponent<BetController>().BettingVal(); //conversion to baikoiuns done at bet controller
        if(TotalScore >= Op){
            TotalScore -= Op;
        }else{
            TotalScore = 0;
        }
        Chickens++;
        AddToTempChicken();
        if(!connectionLost){
            TmLost++;
            FirebaseManager.Instance.UpdateGamesOnUserData(false,TmLost);
        }
        SaveData();
    }
    #endregion

    #region MAX SCORE NO BADGES PLAYED AND MAX PILLS CLEARED
    /// <summary>
    /// Keeps the best score from a game played without badges.
    /// </summary>
    public void MaxScoreNoBadge(int S){
        if(S > NoBadgeP) NoBadgeP = S;
    }

    /// <summary>
    /// Keeps the highest C seen; GameMode 2 is not counted.
    /// </summary>
    public void MaxPillCured(int C){
        if(gameConstructor.GameMode.Equals(2)) return;
        if(Healed < C){
            Healed = C;
        }
    }
    #endregion

    #region WIPE DATA
    /// <summary>
    /// Resets every saved stat to new-player values, keeps index 12 of the badge and tag arrays,
    /// saves, and zeroes 'lastGameWithGift'. LoadData calls it for a missing or unreadable file.
    /// </summary>
    public void WipeDataWeb(){
        TotalScore = 0; BestScore = 0; LastScore = 0; MaxBadges = 1; Crowns = 0; TotalG = 0;
        Defused = 0; NoBadgeP = 0; PillC = false; Shot = 0;
        LsTiles = 0; LsTraps = 0; LsWords = 0; LsBest = 0;
        LmWinScore = 0; LmTraps = 0; LmBet = 0; LmBest = 0; LmTotal = 0;
        BsTiles = 0; BsTraps = 0; BsWords = 0; BsBest = 0;
        BmStole = 0; BmTraps = 0; BmBet = 0; BmBest = 0; BmTotal = 0;
        TsTiles = 0; TsTraps = 0; TsWords = 0; TsBest = string.Empty; TsPoints = 0; TsGames = 0;
        TmScoreB = 0; TmTraps = 0; TmBetB = 0; TmBest = string.Empty; TmPoints = 0; TmLost = 0;
        AbsSbest = 0; AbsMbest = 0; AboveMin = 0; LmWon = false; BmWon = false;
        /// New data added after version 1 of leaderboards
        PlayerSkill = 0.0f; LsBestTxt = string.Empty; LmBestTxt = string.Empty; BsBestTxt = string.Empty; BmBestTxt = string.Empty;
        /// New data added after version 2 of leaderboards
        TotalTiles = 0; TotalWords = 0; TotalTraps = 0; Chomped = 0; CoinScore = 0; Healed = 0;
        /// New data added after version 1.9 (leaderboards version 3)
        Tier = 0; VersusLives = 3; GotBrass = false; GotLucky = false; GotPinball = false; VersusExp = 0;
        if(BadgesDataB == null) BadgesDataB = new bool[18];
        if(UnlockedTags == null) UnlockedTags = new bool[18];
        // Index 12 is skipped, so that flag survives a wipe, as it does in LoadNewData.
        for(int i = 0; i < 18; i++){ //first-user badge
            if(i == 12) continue; //stack bonus
            BadgesDataB[i] = false;
            UnlockedTags[i] = false;
        }
        /// New data added after version 1.9.1 (for stack bonus badge)
        Chickens = 0;
        LangData = new List<LangScoreData>();
        SetCurLangData();
        selectedTier = 0;
        SaveData();
        PlayerPrefs.SetInt("lastGameWithGift",0); //force a data retrieval if switching sessions in firebase
    }
    #endregion

    /// BADGES AND BAIKOINS METHODS
    #region BADGES CONTROL
    public void AddBaikoins(int ammount){
        // Adds a signed amount and keeps the result within 0..MaxBaikoins: 999500 + 1250 gives
        // 999999, and 300 - 500 gives 0.
        if((TotalScore + ammount) > MaxBaikoins){
            TotalScore = MaxBaikoins;
        }else if((TotalScore + ammount) < 0){
            TotalScore = 0;
        }else{
            TotalScore += ammount;
        }
    }

    /// <summary>
    /// Pack sizes are 500, 1250, 2250 and 10000 coins. Any other code adds nothing but still
    /// notifies the store and saves.
    /// </summary>
    public void PurchasedBaikoins(StoreItemCode item){
        switch(item){
            case StoreItemCode.BAIKOINS_TIER1:
                AddBaikoins(500);
            break;
            case StoreItemCode.BAIKOINS_TIER2:
                AddBaikoins(1250);
            break;
            case StoreItemCode.BAIKOINS_TIER3:
                AddBaikoins(2250);
            break;
            case StoreItemCode.BAIKOINS_TIER4:
                AddBaikoins(10000);
            break;
        }
        if(curScene.Equals(9)){ //store
            Camera.main.GetComponent<StoreManager>().PurchaseComplete(item);
        }
        SaveData();
    }

    /// <summary>
    /// Adds the badge once. In the game scene only CREDITCARD notifies BadgeManager.
    /// </summary>
    public void PurchasedBadge(StoreItemCode badge){
        if(!OwnedBadges.Contains(badge)) OwnedBadges.Add(badge);

        if(curScene.Equals(9)){ //store
            Camera.main.GetComponent<StoreManager>().PurchaseComplete(badge);
        }else if(curScene.Equals(6) && badge.Equals(StoreItemCode.BADGE_CREDITCARD)){ //in game menu
            Camera.main.GetComponent<BadgeManager>().BadgeWasPurchased(badge);
        }
        SaveData();
    }

    /// <summary>
    /// Sets the premium or subscription flag in memory and tells the open store or menu. It does
    /// not call SaveData, and these flags are not part of BaikohData.
    /// </summary>
    public void PurchasedSpecial(StoreItemCode item){
        Debug.Log("Processing purchased item in DataControl " + item.ToString());
        switch(item){
            case StoreItemCode.SPECIAL_REMOVEADS:
                AppodealManager.instance.SetUserAsPremium(true);
                break;
            case StoreItemCode.SUBSCRIPTION_MONTH:
                userHasActiveSubscription = true;
                break;
            case StoreItemCode.SUBSCRIPTION_UNLIMITED:
                userHasUnlimitedSubscription = true;
                break;
        }

        if(curScene.Equals(9)){ //store
            Camera.main.GetComponent<StoreManager>().PurchaseComplete(item);
        }else if(curScene.Equals(2)){ //menu
            Camera.main.GetComponent<VersusMenuManager>().PurchaseComplete(true, item);
        }
    }

    /// <summary>
    /// Failure reaches StoreManager through the same PurchaseComplete(item) call used for success;
    /// the menu receives false.
    /// </summary>
    public void PurchaseFailed(StoreItemCode item){
        if(curScene.Equals(9)){ //store
            Camera.main.GetComponent<StoreManager>().PurchaseComplete(item);
        }else if(curScene.Equals(2)){ //menu
            Camera.main.GetComponent<VersusMenuManager>().PurchaseComplete(false, item);
        }
    }
    #endregion

    #region TRAPS SEEN METHODS
    /// <summary>
    /// Zeroes the English and per-language best scores and NoBadgeP, then saves. Awake runs it once
    /// for saves older than version 110.
    /// </summary>
    private void ResetHighscores(){ //used for update of leaderboard, equivalent to reset
        BestScore = 0;
        BmTotal = 0;
        if(LangData != null){
            for(int i = 0; i < LangData.Count; i++){
                LangData[i].BsScore = 0;
                LangData[i].BvScore = 0;
            }
        }
        NoBadgeP = 0;
        SaveData();
    }

    /// <summary>
    /// Sends the player back to the start of progression: the first-run pref, trap flags, and tiers
    /// and skill for every language. Coins and scores stay.
    /// </summary>
    public void FlushPlayerProgression(){ //tutorial on loser menu
        if(PlayerPrefs.HasKey("FirstRun")){
            PlayerPrefs.DeleteKey("FirstRun");
        }
        FlushTrapSeenData();
        Tier = 0;
        selectedTier = 0;
        PlayerSkill = 0.0f;
        if(LangData != null)foreach(LangScoreData lsd in LangData){
            lsd.tier = 0;
            lsd.skill = 0.0f;
        }
        PlayerPrefs.Save();
        SaveData();
    }

    /// <summary>
    /// Only the presence of each key matters, not its value, and flags already true stay true.
    /// </summary>
    private void GetTrapSeenData(){
        if(PlayerPrefs.HasKey("seenIce")) SeenIce = true;
        if(PlayerPrefs.HasKey("seenBig")) SeenBig = true;
        if(PlayerPrefs.HasKey("seenEye")) SeenEye = true;
        if(PlayerPrefs.HasKey("seenMag")) SeenMag = true;
        if(PlayerPrefs.HasKey("seenSpy")) SeenSpy = true;
        if(PlayerPrefs.HasKey("seenBomb")) SeenBomb = true;

        if(PlayerPrefs.HasKey("killedIce")) KilledIce = true;
        if(PlayerPrefs.HasKey("killedBig")) KilledBig = true;
        if(PlayerPrefs.HasKey("killedEye")) KilledEye = true;
        if(PlayerPrefs.HasKey("killedMag")) KilledMag = true;
        if(PlayerPrefs.HasKey("killedSpy")) KilledSpy = true;
        if(PlayerPrefs.HasKey("killedBomb")) KilledBomb = true;
    }

    /// <summary>
    /// Deletes every seen and killed key and clears the matching fields. PlayerPrefs.Save is left
    /// to the caller, as FlushPlayerProgression does.
    /// </summary>
    private void FlushTrapSeenData(){
        if(PlayerPrefs.HasKey("seenIce")){
            PlayerPrefs.DeleteKey("seenIce");
        }
        SeenIce = false;
        if(PlayerPrefs.HasKey("seenBig")){
            PlayerPrefs.DeleteKey("seenBig");
        }
        SeenBig = false;
        if(PlayerPrefs.HasKey("seenEye")){
            PlayerPrefs.DeleteKey("seenEye");
        }
        SeenEye = false;
        if(PlayerPrefs.HasKey("seenMag")){
            PlayerPrefs.DeleteKey("seenMag");
        }
        SeenMag = false;
        if(PlayerPrefs.HasKey("seenSpy")){
            PlayerPrefs.DeleteKey("seenSpy");
        }
        SeenSpy = false;
        if(PlayerPrefs.HasKey("seenBomb")){
            PlayerPrefs.DeleteKey("seenBomb");
        }
        SeenBomb = false;
        //Killed Data
        if(PlayerPrefs.HasKey("killedIce")){
            PlayerPrefs.DeleteKey("killedIce");
        }
        KilledIce = false;
        if(PlayerPrefs.HasKey("killedBig")){
            PlayerPrefs.DeleteKey("killedBig");
        }
        KilledBig = false;
        if(PlayerPrefs.HasKey("killedEye")){
            PlayerPrefs.DeleteKey("killedEye");
        }
        KilledEye = false;
        if(PlayerPrefs.HasKey("killedMag")){
            PlayerPrefs.DeleteKey("killedMag");
        }
        KilledMag = false;
        if(PlayerPrefs.HasKey("killedSpy")){
            PlayerPrefs.DeleteKey("killedSpy");
        }
        KilledSpy = false;
        if(PlayerPrefs.HasKey("killedBomb")){
            PlayerPrefs.DeleteKey("killedBomb");
        }
        KilledBomb = false;
    }

    /// <summary>
    /// Trap number to flag: 5 Big, 6 Mag, 7 Bomb, 9 Eye, 10 Ice, 11 Spy; other numbers do nothing.
    /// Calls in multiplayer while in scene 6 are ignored. The pref is set here but not saved.
    /// </summary>
    public void TrapSeen(int trap){
        if(gameConstructor.IsMultiplayer && curScene.Equals(6)) return; //only for background at menu in multiplayer
        switch(trap){
            case 5:
                if(!SeenBig){
                    PlayerPrefs.SetInt("seenBig",1);
                    SeenBig = true;
                }
                break;
            case 6:
                if(!SeenMag){
                    PlayerPrefs.SetInt("seenMag",1);
                    SeenMag = true;
                }
                break;
            case 7:
                if(!SeenBomb){
                    PlayerPrefs.SetInt("seenBomb",1);
                    SeenBomb = true;
                }
                break;
            case 9:
                if(!SeenEye){
                    PlayerPrefs.SetInt("seenEye",1);
                    SeenEye = true;
                }
                break;
            case 10:
                if(!SeenIce){
                    PlayerPrefs.SetInt("seenIce",1);
                    SeenIce = true;
                }
                break;
            case 11:
                if(!SeenSpy){
                    PlayerPrefs.SetInt("seenSpy",1);
                    SeenSpy = true;
                }
                break;
        }
    }

    /// <summary>
    /// Same numbering as TrapSeen, but kills count only in solo GameMode 1 outside multiplayer.
    /// With saveToDisk false, as LoadNewData passes, neither the prefs nor the file are written.
    /// </summary>
    public void TrapKilled(int trap, bool saveToDisk = true){
        if(gameConstructor.IsMultiplayer || gameConstructor.GameMode != 1) return;
        switch(trap){
            case 5:
                if(!KilledBig){
                    PlayerPrefs.SetInt("killedBig",1);
                    KilledBig = true;
                }
                break;
            case 6:
                if(!KilledMag){
                    PlayerPrefs.SetInt("killedMag",1);
                    KilledMag = true;
                }
                break;
            case 7:
                if(!KilledBomb){
                    PlayerPrefs.SetInt("killedBomb",1);
                    KilledBomb = true;
                }
                break;
            case 9:
                if(!KilledEye){
                    PlayerPrefs.SetInt("killedEye",1);
                    KilledEye = true;
                }
                break;
            case 10:
                if(!KilledIce){
                    PlayerPrefs.SetInt("killedIce",1);
                    KilledIce = true;
                    //award badge for first trap
                    if(PlayerPrefs.GetInt("FirstRun",1).Equals(1)){
                        PlayerPrefs.SetInt("FirstRun",2); //unlocked badge
                        BadgesDataB[4] = true;
                        UnlockedTags[4] = true;
                        //Achievement unlock for first run (first-user's)
                        MultiplayerController.Instance.ReportAchievement(5);
                        //Analytics for first trap killed as player progression
                        Analytics.CustomEvent("PlayerProgress",new Dictionary<string,object>{
                            {"progress",2}
                        });
                    }
                }
                break;
            case 11:
                if(!KilledSpy){
                    PlayerPrefs.SetInt("killedSpy",1);
                    KilledSpy = true;
                }
                break;
        }
        if(saveToDisk){
            PlayerPrefs.Save();
            SaveData();
        }
    }

    /// <summary>
    /// Returns false only for the six listed trap types whose kill flag is still false; every other
    /// type gives true.
    /// </summary>
    public bool ShownTrapTuto(TrapType trap){
        switch(trap){
            case TrapType.Ice:
                if(!KilledIce) return false;
            break;
            case TrapType.Big:
                if(!KilledBig) return false;
            break;
            case TrapType.Eye:
                if(!KilledEye) return false;
            break;
            case TrapType.Spy:
                if(!KilledSpy) return false;
            break;
            case TrapType.Mag:
                if(!KilledMag) return false;
            break;
            case TrapType.Bomb:
                if(!KilledBomb) return false;
            break;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Length of the longer best word across solo and versus for the current language, or 0 when
    /// there is none. For English, loading turns null words into empty strings, so an unset word
    /// normally counts as length 0.
    /// </summary>
    public int GetBestWordLength(){
        if(langVal.Equals(0)){
            if(TsBest == null && TmBest == null){
                return 0; //No words sent
            }else if(TsBest == null){
                return TmBest.Length;
            }else if(TmBest == null){
                return TsBest.Length;
            }else{
                return TsBest.Length > TmBest.Length ? TsBest.Length : TmBest.Length;
            }
        }else{
            if(CurLangScores == null || (String.IsNullOrEmpty(CurLangScores.TsBestWordTxt) && String.IsNullOrEmpty(CurLangScores.TvBestWordTxt))){
                return 0; //No words sent
            } 
            if(String.IsNullOrEmpty(CurLangScores.TsBestWordTxt)){
                return CurLangScores.TvBestWordTxt.Length;
            }
            if(String.IsNullOrEmpty(CurLangScores.TvBestWordTxt)){
                return CurLangScores.TsBestWordTxt.Length;
            }
            return CurLangScores.TvBestWordTxt.Length > CurLangScores.TsBestWordTxt.Length ? CurLangScores.TvBestWordTxt.Length : CurLangScores.TsBestWordTxt.Length;
        }
    }
    /// <summary>
    /// The higher of the best solo and best versus totals; 0 for a non-English language with no
    /// record.
    /// </summary>
    public int GetBestScore(){
        if(langVal.Equals(0)){
            return BestScore > BmTotal ? BestScore : BmTotal;
        }else{//I know it could be done with less lines, this code is less error prone and easier to work with
            if(CurLangScores == null){
                return 0;
            }
            return CurLangScores.BsScore > CurLangScores.BvScore ? CurLangScores.BsScore : CurLangScores.BvScore;
        }
    }

    /// <summary>
    /// mode 1 gives the solo best, 2 the versus best, and anything else the higher of the two.
    /// </summary>
    public int GetBestScore(int mode){
        if(langVal.Equals(0)){
            switch(mode){
                case 1:
                    return BestScore;
                case 2:
                    return BmTotal;
                default:
                    return BestScore > BmTotal ? BestScore : BmTotal;
            }
        }else{//I know it could be done with less lines, this code is less error prone and easier to work with
            if(CurLangScores == null){
                return 0;
            }
            switch(mode){
                case 1:
                    return CurLangScores.BsScore;
                case 2:
                    return CurLangScores.BvScore;
                default:
                    return CurLangScores.BsScore > CurLangScores.BvScore ? CurLangScores.BsScore : CurLangScores.BvScore;
            }
        }
    }

    #region SERIALIZING DATA MAINTENANCE
    /// SERIALIZING DATA MAINTENANCE
    private void AssertBaikohData(){
        ///Assert card count bounds
        if(MaxBadges > 6) MaxBadges = 6;
        else if(MaxBadges < 1) MaxBadges = 1;
        ///Assert versus lives bounds
        if(VersusLives > 3) VersusLives = 3;
        else if(VersusLives < 0) VersusLives = 0;
        ///Assert player coins bounds
        if(TotalScore > MaxBaikoins) TotalScore = MaxBaikoins;
        else if(TotalScore < 0) TotalScore = 0;
        ///Assert player xp bounds
        if(VersusExp > MaxBaikoins) VersusExp = MaxBaikoins;
        else if(VersusExp < 0) VersusExp = 0;
        ///Assert player tier bounds
        if(Tier > maxTierLim) Tier = maxTierLim;

        #region IF A LANGUAGE IS SMALLER, WORDS MIGHT NOT BE FOUND, TIER WOULD OVERFLOW FROM THIS LANGUAGE'S PERSPECTIVE
        // AssertBaikohData's clamps: badges 1..6, lives 0..3, coins and experience 0..MaxBaikoins,
        // and tiers at most maxTierLim for English, every saved language and the current record.
        // selectedTier may then not exceed GetTier(). Tier gets no lower bound.
        if(LangData != null && LangData.Count > 0)for(int i = 0; i < LangData.Count; i++){
            if(LangData[i].tier > maxTierLim) LangData[i].tier = maxTierLim;
        }
        if(CurLangScores != null && CurLangScores.tier > maxTierLim) CurLangScores.tier = maxTierLim;
        if(selectedTier > GetTier()) selectedTier = GetTier();
        #endregion
    }

    #endregion

    #region STORE - ANALYTICS - ANIMATIONS - VERSUS
    /// GAME OVER ANALYTIVS DATA
    private Dictionary<string,object> AnalyticsData = new Dictionary<string,object>();
    //SP - Average Word Yield (determine word usage per map)
    public int WordLengthSum{get; private set;}
    /// <summary>
    /// Running sum of word lengths; ResetWordLenSum sets it back to 0.
    /// </summary>
    public void AddWordLenSum(int l){ //add word to the multiplayer sum
        WordLengthSum += l;
    }
    public void ResetWordLenSum(){
        WordLengthSum = 0;
    }
    private int GameWords,BadgesAmmount;

    /// <summary>
    /// Stores the word count for the next analytics event and sets adType back to 0.
    /// </summary>
    public void GetGameData(int words){
        adType = 0;
        GameWords = words;
    }

    private int TBomb,TIce,TSpy,TGhost,TMag,TBig,DBomb,DIce,DSpy,DGhost,DMag,DBig;
    /// <summary>
    /// T values are traps sent and D values traps typed, per kind. GameOverAnalyticsSp reports only
    /// kinds with at least one trap sent.
    /// </summary>
    public void GetTrapData(int Tbomb,int Tice,int Tspy,int Tghost,int Tmag,int Tbig,int Dbomb,int Dice,int Dspy,int Dghost,int Dmag,int Dbig){
        TBomb = Tbomb; TIce = Tice; TSpy = Tspy; TGhost = Tghost; TMag = Tmag; TBig = Tbig;
        DBomb = Dbomb; DIce = Dice; DSpy = Dspy; DGhost = Dghost; DMag = Dmag; DBig = Dbig;
    }

    /// <summary>
    /// Sends one event listing each badge used. It returns when ammount differs from the list size,
    /// and numbers outside 1..18 are skipped. Badges 2, 8, 13, 14, 15, 16 and 18 are logged with 1;
    /// the others get their use factor from BadgeManager, looked up by list position i.
    /// </summary>
    public void GetBadgesData(int ammount, List<int> BadgesList){
        if(ammount != BadgesList.Count) return;
        BadgesAmmount = ammount;
        if(ammount > 0){
            BadgeManager bm = Camera.main.GetComponent<BadgeManager>();
            AnalyticsData.Clear();
            for(int i = 0; i < BadgesList.Count; i++){
                int b = BadgesList[i];
                if(b < 1 || b > 18) continue;
                // A name already present is skipped, so a badge listed twice adds one key;
                // Dictionary.Add would throw on a duplicate.
                if(!AnalyticsData.ContainsKey(NumToBadgeName(b))){ //fix two triple badge trap count bug
                    if(b != 2 && b != 8 && b != 13 && b != 14 && b != 15 && b != 16 && b != 18){
                        AnalyticsData.Add(NumToBadgeName(BadgesList[i]),bm.GetBadgeUseFactor(i));
                    }else{
                        AnalyticsData.Add(NumToBadgeName(BadgesList[i]),1);
                    }
                }
            }
            SendFbAnalyticsData("TierBalance-BadgeData",AnalyticsData);
        }
    }

    /// <summary>
    /// Sends a game-over event: solo for GameMode 1, zen when not on a challenge, none otherwise. A
    /// trap event follows only if some trap was sent. The shared AnalyticsData dictionary is
    /// cleared before each event is built.
    /// </summary>
    public void GameOverAnalyticsSp(int time){
        string s = string.Empty;
        switch(langVal){
            case 0:
                s = "En";
            break;
            case 1:
                s = "Es";
            break;
            case 2:
                s = "Ru";
            break;
            case 3:
                s = "Br";
            break;
            case 4:
                s = "Fr";
            break;
            case 5:
                s = "De";
            break;
            case 6:
                s = "It";
            break;
            default:
                s = "unknown";
            break;
        }
        AnalyticsData.Clear();
        //Base data
        AnalyticsData.Add("GameTime",time);
        AnalyticsData.Add("Score",touchController.score);
        AnalyticsData.Add("NumOfBadges",BadgesAmmount);
        AnalyticsData.Add("NumOfWords",GameWords);
        AnalyticsData.Add("Tier",selectedTier);
        AnalyticsData.Add("GamesFinished",TsGames);
        AnalyticsData.Add("Lang",s);
        if(gameConstructor.GameMode.Equals(1)){
            SendFbAnalyticsData("TierBalance-SoloGameOver",AnalyticsData);
        }else if(!gameConstructor.onChallenge){ //normal zen mode
            SendFbAnalyticsData("TierBalance-ZenGameOver",AnalyticsData);
        }
        //Trap history, build another dictionary if any trap has been used at least once
        AnalyticsData.Clear();
        if(TBomb > 0){
            AnalyticsData.Add("BombsSent",TBomb);
            AnalyticsData.Add("BombsTyped",DBomb);
        }
        if(TIce > 0){
            AnalyticsData.Add("IceSent",TIce);
            AnalyticsData.Add("IceTyped",DIce);
        }
        if(TSpy > 0){
            AnalyticsData.Add("SpySent",TSpy);
            AnalyticsData.Add("SpyTyped",DSpy);
        }
        if(TGhost > 0){
            AnalyticsData.Add("GhostSent",TGhost);
            AnalyticsData.Add("GhostTyped",DGhost);
        }
        if(TMag > 0){
            AnalyticsData.Add("MagSent",TMag);
            AnalyticsData.Add("MagTyped",DMag);
        }
        if(TBig > 0){
            AnalyticsData.Add("BigSent",TBig);
            AnalyticsData.Add("BigTyped",DBig);
        }
        // Totals are added only when at least one kind qualified, so a game with no traps sent
        // produces no trap event.
        if(AnalyticsData.Count > 0){
            AnalyticsData.Add("TotalTrapsSent",TBomb+TIce+TSpy+TGhost+TMag+TBig);
            AnalyticsData.Add("TotalTrapsTyped",DBomb+DIce+DSpy+DGhost+DMag+DBig);
            SendFbAnalyticsData("TierBalance-TrapData",AnalyticsData);
        }
    }

    /// <summary>
    /// Versus game-over event built from the current language's last-game stats and the coins
    /// stored by SaveLastMp.
    /// </summary>
    public void GameOverAnalyticsMp(){
        string s = string.Empty;
        switch(langVal){
            case 0:
                s = "En";
            break;
            case 1:
                s = "Es";
            break;
            case 2:
                s = "Ru";
            break;
            case 3:
                s = "Br";
            break;
            case 4:
                s = "Fr";
            break;
            case 5:
                s = "De";
            break;
            case 6:
                s = "It";
            break;
            default:
                s = "unknown";
            break;
        }
        AnalyticsData.Clear();
        AnalyticsData.Add("Score",MpBaikoinsMade);
        AnalyticsData.Add("OpScore",GetLastOpScore());
        AnalyticsData.Add("TrapsSent",GetLastVsTrapsSent());
        AnalyticsData.Add("Bet",GetLastVsBet());
        AnalyticsData.Add("Badges",BadgesAmmount);
        AnalyticsData.Add("Lang",s);
        AnalyticsData.Add("VersusMode",MultiplayerController.Instance.GetGameVariation());
        SendFbAnalyticsData("TierBalance-VersusGameOver",AnalyticsData);
    }

    /// APPODEAL ANALYTICS
    public void LogAdView(int From){
        // Skipped for premium users.
        if(AppodealManager.instance.UserIsPremium()) return;
        AnalyticsData.Clear();
        AnalyticsData.Add("AdFrom",From);
        SendAnalyticsData("AdViewFrom",AnalyticsData);
    }

    #region SERVICES ANALYTICS
    //STORE  
    public void LogStoreEvent(StorePurchaseEvent storeEvent, Dictionary<string,object> data){
    }

    //VERSUS    
    public void LogVersusEvent(VersusEvent versusEvent, Dictionary<string,object> data){
    }
    
    //CHALLENGE
    public void LogChallengeEvent(ChallengeType challenge, int conditions, int score, int time,int wordListType = -1,int charPercentCleared = -1,int boardWidth = -1, int bombsOnBoard = -1){
        // challengesPlayed is incremented inside the Add and then persisted, so the first event
        // reports 1. Keys carry ': ' as literal text, and the event name is the enum value's name.
        Dictionary<string,object> Dict = new Dictionary<string,object>();
        Dict.Add("conditions: ",conditions);
        Dict.Add("score: ",score);
        Dict.Add("time: ", time);
        Dict.Add("language: ",langVal);
        Dict.Add("challengesPlayed: ",++challengesPlayed);
        if(challenge.Equals(ChallengeType.WordList)) Dict.Add("listType: ",wordListType);
        if(challenge.Equals(ChallengeType.WordList)) Dict.Add("charPercentClear: ",charPercentCleared);
        if(challenge.Equals(ChallengeType.NoRepeatFixedLetters)) Dict.Add("boardSize: ",boardWidth);
        if(challenge.Equals(ChallengeType.BombChallenge)) Dict.Add("bombsOnBoard: ",bombsOnBoard);

        PlayerPrefs.SetInt("challengesPlayed",challengesPlayed);
        SendAnalyticsData(challenge.ToString(),Dict);
    }
    #endregion
    
    #region HELPER METHODS
    /// <summary>
    /// Sent by SetTier only when the new tier is above the last one reported.
    /// </summary>
    private void SendTierReachedEvent(int tier){
        AnalyticsData.Clear();
        AnalyticsData.Add("TierReached",tier);
        AnalyticsData.Add("SoloGamesPlayed",TsGames);
        SendFbAnalyticsData("NewTierReached",AnalyticsData);
    }

    /// <summary>
    /// No analytics are sent while a dev console exists.
    /// </summary>
    private void SendAnalyticsData(string EventName,Dictionary<string,object> Data){
        if(Console.instance != null) return; //Should not send analytics from dev with a console active
        Analytics.CustomEvent(EventName,Data);
    }

    /// <summary>
    /// Sends to Unity Analytics through SendAnalyticsData, which drops events while a console
    /// exists, and always to Facebook app events. With a console the payload is also logged.
    /// </summary>
    private void SendFbAnalyticsData(string EventName,Dictionary<string,object> Data){
        SendAnalyticsData(EventName,Data);
        if(Console.instance != null){
            StringBuilder Dbug = new StringBuilder();
            Dbug.Append("Sending event ").Append(EventName).Append(" to facebook:");
            foreach(KeyValuePair<string,object> pair in Data){
                Dbug.Append("\n").Append(pair.Key).Append(": ").Append(pair.Value);
            }
            Debug.Log(Dbug.ToString());
        }
        FB.LogAppEvent(EventName,null,Data);
    }

    /// <summary>
    /// Badge number to display name. It writes the shared field s and returns it; numbers outside
    /// 1..18 give 'error'.
    /// </summary>
    private string NumToBadgeName(int b){
        switch(b){
            case 1:
                s = "Wildcard";
            break;
            case 2:
                s = "Double";
            break;
            case 3:
                s = "First aid";
            break;
            case 4:
                s = "Chomp";
            break;
            case 5:
                s = "Tank";
            break;
            case 6:
                s = "Punch glove";
            break;
            case 7:
                s = "Get lucky";
            break;
            case 8:
                s = "Quad";
            break;
            case 9:
                s = "Shield";
            break;
            case 10:
                s = "Good boy";
            break;
            case 11:
                s = "Basket ball";
            break;
            case 12:
                s = "Brass knuckles";
            break;
            case 13:
                s = "Credit card";
            break;
            case 14:
                s = "Stack bonus";
            break;
            case 15:
                s = "Lifesaver";
            break;
            case 16:
                s = "Cutter";
            break;
            case 17:
                s = "Pinball";
            break;
            case 18:
                s = "Big boom";
            break;
            default:
                s = "error";
            break;
        }
        return s;
    }
    #endregion
    #endregion

    #region AD RELATED STUFF
    /// <summary>
    /// Caches skill and tier at game start, for AdProbability and SetSkillToCachedAtStart.
    /// </summary>
    public void GameStartSkill(int tierStart){
        SkillStart = GetSkill();
        TierStart = tierStart;
    }

    /// <summary>
    /// A value at or above -0.5 replaces the cached skill first; the default -1 restores the skill
    /// cached by GameStartSkill.
    /// </summary>
    public void SetSkillToCachedAtStart(float newSkillStart = -1){
        if(newSkillStart > -0.5f) SkillStart = newSkillStart;
        SetSkill(SkillStart);
    }
    /// <summary>
    /// Ad type after a game: 0 means none, otherwise 1, 2 or 3. Without a ready video it is 0. A
    /// high score gives 3, and games under 30 s give 0; both leave the counter alone. Otherwise a
    /// tier up gives 3 and a tier down 2. A skill gain above 39 gives 3 and a loss below -19 gives
    /// 1. A neutral game depends on 'LastAd'.
    /// </summary>
    public int AdProbability(bool isHighscore){ ///0 is no ad
        adType = 0;
        if(AppodealManager.instance.IsVideoReady()){
            if(isHighscore){
                adType = 3;
            }
            else if(lastPlaytime >= 30){
                int lastAd = PlayerPrefs.GetInt("LastAd",-1);
                if(Tier > TierStart){
                    adType = 3;
                }
                else if(Tier < TierStart){
                    adType = 2;
                }
                else{
                    float tempSkill = GetSkill() - SkillStart;
                    if(tempSkill > 39){
                        adType = 3;
                    }
                    else if(tempSkill < -19){
                        adType = 1;
                    }
                    else{
                        float rand = Random.value;
                        // 'LastAd' ranges from -1 to 2. At -1 the result is always 2; at 0 it is 2
                        // half the time and at 1 about a third of the time. Value 2 has no case,
                        // so it stays 0.
                        switch(lastAd){
                            case -1:
                                adType = 2;
                            break;
                            case 0:
                                adType = rand >= 0.5f ? 2 : 0;
                            break;
                            case 1:
                                adType = rand >= 0.666f ? 2 : 0;
                            break;
                        }
                    }
                }
                // The counter rises by one after each ad, up to 2, and falls by one after each
                // game without an ad, down to -1, whichever branch chose the type.
                if(adType > 0 && lastAd < 2){
                    PlayerPrefs.SetInt("LastAd",lastAd + 1);
                    PlayerPrefs.Save();
                }else if(adType.Equals(0) && lastAd > -1){
                    PlayerPrefs.SetInt("LastAd",lastAd - 1);
                    PlayerPrefs.Save();
                }
            }
        }
        return adType;
    }

    /// <summary>
    /// Pays the reward and saves, then informs LostHandler when the game scene (6) is active.
    /// </summary>
    public void AdReward(int RewardVal){
        AddBaikoins(RewardVal);
        SaveData();
        if(SceneManager.GetActiveScene().buildIndex.Equals(6))
            Camera.main.GetComponent<LostHandler>().AdReward(RewardVal);
    }
    #endregion

    /// <summary>
    /// Points to coins at one coin per 10 points, with remainders of 6 or more rounded up: 5 → 0, 8
    /// → 1, 45 → 4, 47 → 5.
    /// </summary>
    public int PointsToBaikoins(int p){
        if(p < 6)
            return 0;
        if(p < 10)
            return 1;
        int b = p % 10;
        if(b < 6)
            return p / 10;
        return (p / 10) + 1; //divisio of ints round down here, it would return -1 from last compare otherwise and give wrong values
    }

    #region SESSION TIME CONTROLLER

    //this is the main key check for life refilling
    private IEnumerator GetBaikohServerDay(){
        // Only one request runs at a time; concurrent callers return at once. Waiting for the end
        // of frame sends the request after the current frame's updates.
        if(waitingStampResponse) yield break; //case that we wait for a response (wifi issue or something like that) and we retrieve time afterwards
        waitingStampResponse = true;
        yield return new WaitForEndOfFrame(); //make sure we are last in update frame
        // The reply is the server time in Unix milliseconds as plain text. After 8 s the request
        // fails and the offline path runs.
        UnityWebRequest EpochDayRequest = UnityWebRequest.Get("https://us-central1-YOUR_PROJECT_ID.cloudfunctions.net/stamp");
        EpochDayRequest.timeout = 8; //8 secs of timeout, else run offline
        yield return EpochDayRequest.Send();
        
        // Offline: day and year come from the device clock, and the countdown is a full 1800 s.
        // The boot-time baseline lets CheckLivesRefill count elapsed time until a stamp arrives.
        if(EpochDayRequest.isError || !EpochDayRequest.isDone){
            Debug.Log("Error at reteiving stamp: " + EpochDayRequest.error + "\nWill run life refill in offline mode.");
            CurDay = DateTime.UtcNow.DayOfYear;
            CurYear = DateTime.UtcNow.Year;
            secToNextRefill = 1800; //30 min -> to next life to refill, will get resolved after we reconnect to wifi or mobile network
            deviceBootTimeAtLastServerStamp = SecondsSinceBoot();
            inOfflineMode = true;
            if(GotConnection) GotConnection = false;
        }else{ //if received a valid stamp
            string stamp = EpochDayRequest.downloadHandler.text;
            long stampNumber = 0;
            // A reply that does not parse as a number changes nothing here, not even
            // GotConnection, but GotDay is still set below.
            if(!String.IsNullOrEmpty(stamp) && long.TryParse(stamp, out stampNumber))
            {
                // The stamp sets stampDate, CurDay and CurYear; GotConnection turns true and
                // offline mode ends.
                stampDate = EpochStart.AddMilliseconds(stampNumber);
                CurYear = stampDate.Year;
                CurDay = stampDate.DayOfYear;
                GotConnection = true;
                if(inOfflineMode) inOfflineMode = false;
                TimeSpan diff = stampDate - DateTime.UtcNow;
                string serverStampFromPrefs = PlayerPrefs.GetString("lastServerStamp", string.Empty); //local prefs storage
                long lastServerStamp = 0;
                if(!String.IsNullOrEmpty(serverStampFromPrefs) && long.TryParse(serverStampFromPrefs,out lastServerStamp)) //case there is a valid stamp saved in case we reconnected to the server
                {
                    // Lives accrue one per 1800 s since 'stampOfLastLifeRefill', up to 3. With
                    // 4000 s elapsed: 2.22 slots, 2 lives added, and while lives stay below 3 the
                    // next refill is 1800 - 4000 % 1800 = 1400 s. With fewer than 1800 s, for
                    // example 600, only the countdown is set: 1200 s.
                    if(VersusLives < 3){
                        string serverStampFromLastRestore = PlayerPrefs.GetString("stampOfLastLifeRefill",string.Empty);
                        long lastStampLifeRestored = 0;
                        if(!String.IsNullOrEmpty(serverStampFromLastRestore) && long.TryParse(serverStampFromLastRestore,out lastStampLifeRestored))
                        {
                            long secDiff = ((stampNumber - lastStampLifeRestored) / 1000); //last time life was restored to the server stamp, diff in seconds (server stamp is in milisecs)
                            float lifeRestoreSlots = Convert.ToSingle(secDiff / (float)1800); //number of lives to restore, 30 mins (60 secs * 30) is current interval for every one
                            int lifeRestoreFloored = Mathf.FloorToInt(lifeRestoreSlots);
                            if(lifeRestoreFloored > 0){ //Will renew life count
                                VersusLives += lifeRestoreFloored; //so player does not have lots of bonus lives if closing game
                                if(VersusLives > 3) VersusLives = 3;
                                lifeRestoreSlots = lifeRestoreSlots - lifeRestoreFloored; //save the remaining time in secs in lives left
                                timestampOfLastRefillNumber = stampNumber;
                                // After a refill the refill stamp moves to this server stamp, and
                                // the menu skulls update when scene 2 is open.
                                PlayerPrefs.SetString("stampOfLastLifeRefill",stamp);
                                PlayerPrefs.SetInt("lifeBeforeAd",1);
                                if(VersusLives > 2) secToNextRefill = 1800; //just need this in case for some reason of refill, such as reward after losing the last full life, resolve this next time
                                else secToNextRefill = lifeRestoreSlots <= 0 ? 1800 : Convert.ToInt32(1800 - (secDiff % 1800));
                                if(curScene.Equals(2)){ //in menu, will update skull meter
                                    Camera.main.GetComponent<VersusMenuManager>().UpdateSkulls();
                                }
                                SaveData(); //will save new lives to device and server
                            }else{ //some lives to restore remaining, not a full life
                                secToNextRefill = Convert.ToInt32(1800 - (secDiff));
                            }
                        }else{ //will set last restored stamp time to current stamp
                            // With lives missing but no refill stamp stored, the clock starts from
                            // this stamp.
                            PlayerPrefs.SetString("stampOfLastLifeRefill",stamp);
                            secToNextRefill = 1800;
                        }
                    }else{ //if player is on full lives, will reset countdown to next life refill
                        secToNextRefill = 1800;
                    }
                }else{ //no stamp was saved, will just reset
                    secToNextRefill = 1800; //no stamp saved in pc, either its the first session or prefs were deleted
                }
                // Stored as the last server stamp and as this session's base, paired with the boot
                // time read below.
                PlayerPrefs.SetString("lastServerStamp", stamp);
                curSessionServerStamp = stamp;
                PlayerPrefs.Save();
                deviceBootTimeAtLastServerStamp = SecondsSinceBoot();
            }
        }
        // Runs once per session, on the first finished attempt. It starts reachability polling and
        // calls PurchaseManager.InitAfterStampRetrieval, then reloads a temp penalty from prefs if
        // its end is still ahead.
        if(!GotDay){
            StartNetworkChangeDetection(); //initiates reachbility detection state
            PurchaseManager.instance.InitAfterStampRetrieval(); //Could not to it sync with most other services, will retry ifo fails
            //load data, if any, about temporary chickens
            string chickenEndString = PlayerPrefs.GetString("tempChickenEndStamp", string.Empty);
            if(!String.IsNullOrEmpty(chickenEndString) && long.TryParse(chickenEndString,out tempChickenEndStamp))
            {
                if(tempChickenEndStamp > GetCurUnixStamp()) isTempChicken = true;//else its false, at start
            }
        }
        GotDay = true;
        waitingStampResponse = false;
    }

    /// Lives refill control
    public int CheckLivesRefill(){ //returns seconds left for next refill using the same method as SoloMenu
        // Without a server stamp this starts a fetch unless one is pending. In offline mode with
        // lives missing it refills from boot time: 4000 s elapsed adds 2 lives and returns 1800 -
        // 400 = 1400. Otherwise it returns 1800 as a placeholder.
        if(!GotConnection || String.IsNullOrEmpty(curSessionServerStamp)){
            
            if(waitingStampResponse) return -1; //already trying to get, soloMenu is handling failed attempts of connection so ignore them here
            Debug.Log("Server time has not been retrieved yet, will try to get.");
            StartCoroutine(GetBaikohServerDay());
            if(inOfflineMode && VersusLives < 3){//while waiting to reconnect, will keep on refilling the lives in battery
                long secDiff = SecondsSinceBoot() - deviceBootTimeAtLastServerStamp;
                //there is overflow of lifes worth of time in battery use, increase them and set player device timer to start
                if(secDiff > 1799){
                    int lifeRestoreFloored = Mathf.FloorToInt((float)secDiff / (float)1800);
                    VersusLives += lifeRestoreFloored; //so player does not have lots of bonus lives if closing game
                    if(VersusLives > 3) VersusLives = 3;
                    secDiff -= lifeRestoreFloored * 1800;
                }
                deviceBootTimeAtLastServerStamp = SecondsSinceBoot(); //reset time on device from last server stamp after calculation
                return System.Convert.ToInt32((1800 - (secDiff % 1800)));
            }
            return 1800; //while we wait, will display that one long is left till refill, it will just try until the connection is established
        }
        
        StringBuilder strBldr = new StringBuilder();

        long stampNumber = 0;
        // Online: the current server time is the stored stamp plus the boot seconds since it
        // arrived, times 1000. The same refill rule as in GetBaikohServerDay then applies, logged
        // step by step.
        if(long.TryParse(curSessionServerStamp, out stampNumber)) //long conversion of stamp 
        {
            strBldr.Append("\nServer timestamp saved in prefs: ").Append(TimestampToDateString(stampNumber));
            stampNumber += ((SecondsSinceBoot() - deviceBootTimeAtLastServerStamp) * 1000); //get the number of seconds the device has been running from last boot
            strBldr.Append("\nCurrent time based on server: ").Append(TimestampToDateString(stampNumber));
            strBldr.Append("\nCurrent time based on device: ").Append(DateTime.UtcNow.ToString());

            if(VersusLives < 3){
                string serverStampFromLastRestore = PlayerPrefs.GetString("stampOfLastLifeRefill",string.Empty);
                long lastStampLifeRestored = 0;
                if(!String.IsNullOrEmpty(serverStampFromLastRestore) && long.TryParse(serverStampFromLastRestore,out lastStampLifeRestored))
                {
                    long secDiff = (stampNumber - lastStampLifeRestored) / 1000; //last time life was restored to the server stamp and diff in seconds (server stamp is in milisecs)
                    strBldr.Append("\nLast life refill stamp: ").Append(TimestampToDateString(lastStampLifeRestored));
                    strBldr.Append("\nSeconds since last life refill: ").Append(secDiff);
                    float lifeRestoreSlots = Convert.ToSingle(secDiff / (float)1800);
                    strBldr.Append("\nLives to refill: ").Append(lifeRestoreSlots);
                    int lifeRestoreFloored = Mathf.FloorToInt(lifeRestoreSlots);
                    if(lifeRestoreFloored > 0){ //Will renew life count
                        strBldr.Append("\nPrev current lives: ").Append(VersusLives);
                        VersusLives += lifeRestoreFloored; //so player does not have lots of bonus lives if closing game
                        if(VersusLives > 3) VersusLives = 3;
                        lifeRestoreSlots = lifeRestoreSlots - lifeRestoreFloored; //save the remaining time in secs in lives left
                        strBldr.Append(", New current lives: ").Append(VersusLives);
                        strBldr.Append("\nRemaining lives to refill: ").Append(lifeRestoreSlots);
                        timestampOfLastRefillNumber = stampNumber;
                        PlayerPrefs.SetString("stampOfLastLifeRefill",stampNumber.ToString());
                        PlayerPrefs.SetInt("lifeBeforeAd",1);
                        if(VersusLives > 2) secToNextRefill = 1800; //just need this in case for some reason of refill, such as reward after losing the last full life, resolve this next time
                        else secToNextRefill = lifeRestoreSlots <= 0 ? 1800 : Convert.ToInt32(1800 - (secDiff % 1800));
                        if(curScene.Equals(2)){ //in menu, will update skull meter
                            Camera.main.GetComponent<VersusMenuManager>().UpdateSkulls();
                        }
                        SaveData(); //will save new lives to device and server
                        PlayerPrefs.Save();
                    }else{
                        secToNextRefill = Convert.ToInt32(1800 - (secDiff));
                    }
                }else{
                    strBldr.Append("\nNo prev stamp of last live refill saved, will save current stamp as last refill.");
                    PlayerPrefs.SetString("stampOfLastLifeRefill",stampNumber.ToString());
                    PlayerPrefs.Save();
                    secToNextRefill = 1800;
                }
            }else{
                strBldr.Append("\nVersus lives full.");
                secToNextRefill = 1800;
            }
        }else{
            strBldr.Append("\nCould not parse last saved stamp, will reset time countdown.");
            secToNextRefill = 1800;
        }
        strBldr.Append("\nSeconds to next refill: ").Append(secToNextRefill);
        Debug.Log(strBldr.ToString());
        return secToNextRefill;
    }

    //Adds a life according to the refill timer on solo menu
    public void LifeRefilled(){
        // Adds one life, up to 3, and restarts the 1800 s countdown. With a server stamp, the
        // refill stamp becomes the estimated server time now and the data is saved. Without one,
        // it only starts a fetch and returns before saving.
        if(VersusLives < 3) VersusLives++;
        PlayerPrefs.SetInt("lifeBeforeAd",1); //mark the user has been on full lives to count lives
        secToNextRefill = 1800; //reset to 30 minutes, or 1800 secs to next refill
        if(!GotConnection || String.IsNullOrEmpty(curSessionServerStamp)){
            if(waitingStampResponse) return; //already reconnecting
            Debug.Log("Server time has not been retrieved yet, will try to get.");
            StartCoroutine(GetBaikohServerDay());
            return; //while we wait, will display that one long is left till refill, it will just try until the connection is established
        }else{
            long stampNumber = 0;
            if(long.TryParse(curSessionServerStamp, out stampNumber)) //long conversion of stamp 
            {
                stampNumber += ((SecondsSinceBoot() - deviceBootTimeAtLastServerStamp) * 1000); //get the number of seconds the device has been running from last boot
                timestampOfLastRefillNumber = stampNumber;
                PlayerPrefs.SetString("stampOfLastLifeRefill",stampNumber.ToString());
                PlayerPrefs.Save();
                System.DateTime conv = EpochStart.AddMilliseconds((double)stampNumber);
                Debug.Log("Timestamp of last life refilled changed from LifeRefilled, new val: " + conv.ToString());
            }
        }
        SaveData();
    }

    //Start the countdown on the main menu for next life recovery
    private void StartLifeRefilling(){
        // Starts the refill clock when the first life is lost, which needs a server stamp. Offline
        // it only resets the boot-time baseline and the countdown; otherwise it leaves the work to
        // the fetch it starts.
        if(!GotConnection || String.IsNullOrEmpty(curSessionServerStamp)){
            if(waitingStampResponse) return; //already trying to get, soloMenu is handling failed attempts of connection so ignore
            Debug.Log("Server time has not been retrieved yet, will try to get.");
            StartCoroutine(GetBaikohServerDay());
            if(inOfflineMode && VersusLives < 3){ //UTC date has been used in this session, reset timer since device time can be wrongly set by user
                secToNextRefill = 1800;
                deviceBootTimeAtLastServerStamp = SecondsSinceBoot();
            }
            return; //while we wait, will display that one long is left till refill, soloMenu handles the refill for us
        }

        StringBuilder strBldr = new StringBuilder();
        strBldr.Append("Lost a life while on full life, starting life refill countdown.");
        
        long stampNumber = 0;
        if(long.TryParse(curSessionServerStamp, out stampNumber)) //long conversion of stamp 
        {
            secToNextRefill = 1800;
            strBldr.Append("\nServer timestamp saved in prefs: ").Append(TimestampToDateString(stampNumber));

            stampNumber += ((SecondsSinceBoot() - deviceBootTimeAtLastServerStamp) * 1000); //get the number of seconds the device has been running from last boot

            strBldr.Append("\nCurrent time based on server: ").Append(TimestampToDateString(stampNumber));
            strBldr.Append("\nCurrent time based on device: ").Append(DateTime.UtcNow.ToString());

            timestampOfLastRefillNumber = stampNumber;
            PlayerPrefs.SetString("stampOfLastLifeRefill",stampNumber.ToString());
            PlayerPrefs.Save();
        }else{
            strBldr.Append("Could not parse last saved server stamp to number, will not start life refilling.");
        }

        Debug.Log(strBldr.ToString());
    }

    /// <summary>
    /// Android's elapsedRealtime in whole seconds. It keeps counting during sleep and ignores
    /// changes to the device clock, which is why it bridges the time between server stamps.
    /// </summary>
    private long SecondsSinceBoot(){ //always returns seconds
        AndroidJavaClass sysClock=new AndroidJavaClass("android.os.SystemClock");
        long t=sysClock.CallStatic<long>("elapsedRealtime")/1000; 
        return t;
    }

    #region CURRENT DATE AND TIME CALCULATIONS
    /// <summary>
    /// True when the purchase falls in the current month window, using server time when connected
    /// and device UTC otherwise. In the same month today's day must be on or after the purchase
    /// day; in the next month, including across a year change, on or before it. For a purchase on
    /// day 15: day 20 of that month passes, day 10 of the next passes, day 20 of the next fails.
    /// </summary>
    public bool PurchasedThisMonth(DateTime purchaseDate){ //helper method to check Time server subscription validity
        DateTime now;
        if(GotConnection){ //use server time
            now = stampDate;
        }else{ //use local unity stamp as an outside helper
            now = DateTime.UtcNow;
            Debug.LogWarning("Warning! Using local date to validate subscription.");
        }
        int yearDiff = now.Year - purchaseDate.Year;
        int monthDiff = 0;
        if(yearDiff.Equals(0)){ //same year, can calculate with just months
            monthDiff = now.Month - purchaseDate.Month;
        }else if(yearDiff.Equals(1)){ //one year diff, normalize
            monthDiff = now.Month + (12 - purchaseDate.Month); //Jan 8 - Dez 2025 = 01 + (12 - 12) = 1
        }else{
            return false; //last subscription too long ago
        }
        if(monthDiff.Equals(0)){ //1 month sub
            return now.Day >= purchaseDate.Day;
        }else if(monthDiff.Equals(1)){ //A whole month has passed for sure
            return now.Day <= purchaseDate.Day;
        }else{
            return false;
        }
    }

    /// <summary>
    /// Current time in Unix milliseconds: the server stamp plus elapsed boot time when one is held,
    /// otherwise device UTC.
    /// </summary>
    public long GetCurUnixStamp(){ //helper method for temporary chicken
        long stampNumber = 0;
        if(!String.IsNullOrEmpty(curSessionServerStamp) && long.TryParse(curSessionServerStamp, out stampNumber)) //long conversion of stamp 
        {
            stampNumber += ((SecondsSinceBoot() - deviceBootTimeAtLastServerStamp) * 1000); //get the number of seconds the device has been running from last boot
            return stampNumber;
        }
        return (long)(DateTime.UtcNow.Subtract(EpochStart)).TotalMilliseconds;
    }

    /// <summary>
    /// Builds a DateTime from the estimated stamp scaled by 10000 (milliseconds to ticks) and
    /// returns the hours, minutes and seconds left until 23:59:59 of that time. Returns
    /// TimeSpan.Zero without a stamp.
    /// </summary>
    public TimeSpan GetSpanForNextDay(){
        long stampNumber = 0;
        if(!String.IsNullOrEmpty(curSessionServerStamp) && long.TryParse(curSessionServerStamp, out stampNumber)) //long conversion of stamp 
        {
            stampNumber += ((SecondsSinceBoot() - deviceBootTimeAtLastServerStamp) * 1000); //get the number of seconds the device has been running from last boot
            DateTime curTime = new DateTime(stampNumber * 10000);
            return new TimeSpan(23 - curTime.Hour,59 - curTime.Minute,59 - curTime.Second);
        }
        return TimeSpan.Zero; //cannot get stamp
    }

    /// <summary>
    /// Refreshes stampDate, CurDay and CurYear from GetCurUnixStamp and returns the day of the
    /// year.
    /// </summary>
    public int UpdateAndGetCurDay(){
        stampDate = EpochStart.AddMilliseconds((double)GetCurUnixStamp());
        if(CurDay < stampDate.DayOfYear) Debug.Log("Current day changed to " + stampDate.DayOfYear);
        CurDay = stampDate.DayOfYear;
        CurYear = stampDate.Year;
        return CurDay;
    }

    /// <summary>
    /// Challenge ads are spaced by boot time. The first call only starts the timer; later calls
    /// allow an ad after more than 180 s and restart the timer. While an ad is pending nothing
    /// changes until ChallengeAdShown clears it.
    /// </summary>
    public void CheckChallengeAd(){
        if(showChallengeAd) return;
        if(secSinceChallengeAd < 0){ //first ad shown, set to current time and do not show
            secSinceChallengeAd = SecondsSinceBoot();
            showChallengeAd = false;
        }else if(SecondsSinceBoot() - secSinceChallengeAd > (60 * 3)){ //longer than 3 mins, show ad
            secSinceChallengeAd = SecondsSinceBoot();
            showChallengeAd = true;
        }else{ //not enough time passed
            showChallengeAd = false;
        }
        Debug.Log("Will show ad: " + (showChallengeAd ? "true" : "false") + ", secs since last challenge ad: " + (SecondsSinceBoot() - secSinceChallengeAd));
    }

    public void ChallengeAdShown(){
        showChallengeAd = false;
    }

    public int GetSecToNextRefill(){
        return secToNextRefill;
    }

    ///DEBUG METHOD
    public void DebugRestLife(){
        // Debug helper that removes a life only when a server stamp is held, starting the refill
        // clock first if lives are full.
        if(!GotConnection){
            Debug.Log("Can't debug rest life without server stamp.");
            return;
        }
        if(VersusLives.Equals(3)) StartLifeRefilling(); //reset refill stamp
        if(VersusLives > 0) VersusLives--;
        SaveData();
    }
    #endregion

    /// <summary>
    /// True for the permanent flag, or for an unexpired temp penalty unless ignoreTempChicken is
    /// set; expiry is checked first.
    /// </summary>
    public bool UserIsChicken(bool ignoreTempChicken){ //if force will not check for temp chicken status
        RefreshTempChicken();
        if(IsChicken || (!ignoreTempChicken && isTempChicken)){
            return true;
        }
        return false;
    }
    //temp chicken stack time, 25 mins (cannot quit multiplayer)
    public void AddToTempChicken(){
        // Each early quit adds a stack, and the penalty starts with the second one. First quit:
        // stack 1, no penalty. Second quit: the penalty ends 25 min from now. Third quit while
        // active: 50 more minutes on top. The end stamp goes to prefs, so restarts keep it.
        RefreshTempChicken();
        tempChickenStack++;
        long curStamp = GetCurUnixStamp();
        if(isTempChicken || tempChickenStack > 1){ //if already stack 1, add stack on previous stamp, else add 1 min from curStamp
            if(!isTempChicken){ //was not a temp chicken yet
                tempChickenEndStamp = curStamp + (minutesPerChickenStack * 60 * 1000 * (tempChickenStack - 1)); //execute at next check current stack time
            }else{
                tempChickenEndStamp += minutesPerChickenStack * 60 * 1000 * (tempChickenStack - 1); //execute at next check current stack time
            }
            PlayerPrefs.SetString("tempChickenEndStamp",tempChickenEndStamp.ToString());
            PlayerPrefs.Save(); //save failed player end stamps locally, will just punish player again if this is exploited
            isTempChicken = true;
        }
        Debug.Log("temp chicken stack: " + tempChickenStack
        + "\nis temp chicken: " + (isTempChicken ? "true" : "false")
        + "\nremaining temp chicken seconds: " + (tempChickenEndStamp - curStamp > 0 ? (tempChickenEndStamp - curStamp) / 1000 : 0));
    }

    /// <summary>
    /// Once the end time passes, the penalty and its stack reset to zero; while no penalty is
    /// active, the stack is kept.
    /// </summary>
    private void RefreshTempChicken(){
        if(isTempChicken){
            if(tempChickenEndStamp <= GetCurUnixStamp()){ //time has elapsed
                isTempChicken = false;
                tempChickenStack = 0;
            }
        }
    }

    //Temp chicken DEBUG
    public void PrintTempChickenData(){
        // Debug output of the current stack, penalty state and seconds left, after the expiry
        // check.
        RefreshTempChicken();
        Debug.Log("temp chicken stack: " + tempChickenStack
        + "\nis temp chicken: " + (isTempChicken ? "true" : "false")
        + "\nremaining temp chicken seconds: " + (tempChickenEndStamp - GetCurUnixStamp() > 0 ? (tempChickenEndStamp - GetCurUnixStamp()) / 1000 : 0));
    }

    /// <summary>
    /// Removes owned badges whose numeric code is not among the given product ids. It iterates a
    /// copy so removal is allowed, and any exception is swallowed.
    /// </summary>
    public void AssertOwnedBadges(List<int> ownedProducts){ //secondary method to be sure, for instance a local reset without uninstall
        try{
            foreach(StoreItemCode b in OwnedBadges.ToList()){
                if(!ownedProducts.Contains(b.GetHashCode())){ //badge with no valid receipt (developer, server manip or som abuse)
                    OwnedBadges.Remove(b);
                    Bugsnag.Notify(new Exception("found owned badge " + b + " with no valid recipt, removing from list."));
                }
            }
        }catch(Exception){
        }
    }
    #endregion

    #region WORD SUGGESTIONS
    /// <summary>
    /// Loads the suggestion history once. A missing or unreadable file gives an empty list.
    /// </summary>
    private void GetSuggestedData(){
        if(AllSuggestions == null){
            if(String.IsNullOrEmpty(DataPath) || !Directory.Exists(DataPath) || !File.Exists(Path.Combine(DataPath,"SuggestedData.dat"))){
                AllSuggestions = new List<object>();
                return;
            }
            try{
                using (FileStream file = File.Open (Path.Combine(DataPath,"SuggestedData.dat"), FileMode.OpenOrCreate)) { //read suggestion data from .dat file
                    BinaryFormatter bf = new BinaryFormatter ();
                    SuggestedData data = (SuggestedData)(bf.Deserialize (file));
                    AllSuggestions = data.SuggestedList;
                }
            }catch(Exception){ //dont want a single error to make the game unavaliable
                AllSuggestions = new List<object>();
            }
        }
    }

    /// <summary>
    /// Writes the whole list; errors are ignored.
    /// </summary>
    private void SaveSuggestedData(List<object> list){
        if(String.IsNullOrEmpty(DataPath) || !Directory.Exists(DataPath)) return;
        try{
            using (FileStream file = File.Open (Path.Combine(DataPath,"SuggestedData.dat"), FileMode.OpenOrCreate)) {
                BinaryFormatter bf = new BinaryFormatter ();
                SuggestedData data = new SuggestedData(list);
                bf.Serialize(file, data);
            }
        }catch(Exception){
        }
    }

    /// <summary>
    /// The first call loads the history and creates this session's list. A word is queued only if
    /// it is longer than one character, is not '???', was not suggested before, and is rejected by
    /// checkForMatch, so only words missing from the dictionary are kept.
    /// </summary>
    public void AddToSuggestions(){
        if(AllSuggestions == null){
            GetSuggestedData();
            CurSuggestions = new List<object>();
        }
        if(LastWordSent.Length > 1 && LastWordSent != "???" && !AllSuggestions.Contains(LastWordSent) && !checkForMatch(LastWordSent)){ //only save words larger than a single length e valid words
            CurSuggestions.Add(LastWordSent);
            AllSuggestions.Add(LastWordSent);
        }
    }

    /// <summary>
    /// Sends only this session's new words. SendSuggestionsSuccess then clears them and saves the
    /// full history, so they are not sent twice.
    /// </summary>
    public void SendSuggestedWords(){
        if(CurSuggestions == null || CurSuggestions.Count < 1) return;
        FirebaseManager.Instance.WriteSuggestionsToDatabase(CurSuggestions);
    }

    public void SendSuggestionsSuccess(){
        CurSuggestions.Clear();//only clears cached
        SaveSuggestedData(AllSuggestions);//store previous suggestions to not send twice
    }
    #endregion

    #region LANGUAGE SAVE
    /// <summary>
    /// English keeps its stats in fields, so CurLangScores is null. Other languages take the
    /// LangData entry with the same lang code, or a new record that GetBaikohData adds on the next
    /// save. A null LangData leaves CurLangScores unchanged.
    /// </summary>
    private void SetCurLangData(){
        if(langVal.Equals(0)){ //storage for english data is in player prefs
            CurLangScores = null;
        }else{
            if(LangData == null){
                Debug.LogWarning("Lang data object is null!");
            }else if(LangData.Count < 1){
                CurLangScores = new LangScoreData();
                CurLangScores.lang = langVal;
            }else{
                CurLangScores = null;
                for(int i = 0; i < LangData.Count; i++){
                    if(LangData[i].lang.Equals(langVal)){
                        CurLangScores = LangData[i];
                        break;
                    }
                }
                if(CurLangScores == null){
                    CurLangScores = new LangScoreData();
                    CurLangScores.lang = langVal;
                }
            }
        }
    }

    /// <summary>
    /// Best total for the mode in play: versus when gameConstructor.IsMultiplayer is set, solo
    /// otherwise.
    /// </summary>
    public int GetLangBestScore(){
        if(langVal.Equals(0)){ //default highest scores
            return gameConstructor.IsMultiplayer ? BmTotal : BestScore;
        }else{
            if(CurLangScores == null) return 0;
            return gameConstructor.IsMultiplayer ? CurLangScores.BvScore : CurLangScores.BsScore;
        }
    }
    #endregion

    #region TIER, SKILL, REQUIREMENT SHITS
    /// <summary>
    /// Unlocked tier of the current language; 0 for a non-English language with no record.
    /// </summary>
    public int GetTier(){
        if(langVal.Equals(0)){ //original quality
            return Tier;
        }else{
            return CurLangScores != null ? CurLangScores.tier : 0;
        }
    }

    /// <summary>
    /// Moves selectedTier by one. Down moves, and up moves still at or below the unlocked tier,
    /// change only the selection. An up move past it raises the stored tier: tier 3 with 3 selected
    /// becomes 4. A new highest tier also fires the analytics event once.
    /// </summary>
    public void SetTier(bool up){
        if(up) selectedTier++;
        else selectedTier--;
        if((up && GetTier() > selectedTier) || !up) return; //spot in GameOver scene
        if(langVal.Equals(0)){
            Tier = selectedTier;
        }else{
            if(CurLangScores == null){
                CurLangScores = new LangScoreData();
            }
            CurLangScores.tier = selectedTier;
        }
        int lastRepTier = PlayerPrefs.GetInt("lastTierReachedEvent",0);
        if(selectedTier > lastRepTier){ //report tier reached to android event
            SendTierReachedEvent(selectedTier);
            PlayerPrefs.SetInt("lastTierReachedEvent",selectedTier);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Unlocks every tier for the current language and saves; for non-English languages
    /// CurLangScores must exist.
    /// </summary>
    public void SetMaxTier(){
        selectedTier = maxTierLim;
        if(langVal.Equals(0)){
            Tier = maxTierLim;
        }else{
            CurLangScores.tier = maxTierLim;
        }
        SaveData();
    }

    public float GetSkill(){
        if(langVal.Equals(0)){ //original quality
            return PlayerSkill;
        }else{
            return CurLangScores != null ? CurLangScores.skill : 0;
        }
    }

    /// <summary>
    /// Ignored while lockTierChange is set; for non-English languages CurLangScores must exist.
    /// </summary>
    public void AddSkill(float delta){
        if(lockTierChange) return;
        if(langVal.Equals(0)){ //original quality
            PlayerSkill += delta;
        }else{
            CurLangScores.skill += delta;
        }
    }

    public void SetSkill(float newskill){
        if(langVal.Equals(0)){ //original quality
            PlayerSkill = newskill;
        }else{
            CurLangScores.skill = newskill;
        }
    }

    /// <summary>
    /// Playing below the unlocked tier resets skill to 0, unless tier changes are locked.
    /// </summary>
    public void CheckForSkillReset(){ //for solo menu arrows, etc
        if(!lockTierChange && selectedTier < GetTier()){ //if dropping the tier, reset skill to zero, player deserves the failure
            Debug.Log("Resetting skill to zero");
            SetSkill(0f);
        }
    }
    #endregion

    #region HELPER METHODS
    /// <summary>
    /// Last-versus values for the current language, or 0 without a record; GameOverAnalyticsMp
    /// reads them.
    /// </summary>
    private int GetLastOpScore(){
        if(langVal.Equals(0)){
            return LmWinScore;
        }
        return CurLangScores != null ? CurLangScores.LvOpScore : 0;
    }

    private int GetLastVsTrapsSent(){
        if(langVal.Equals(0)){
            return LmTraps;
        }
        return CurLangScores != null ? CurLangScores.LvTraps : 0;
    }

    private int GetLastVsBet(){
        if(langVal.Equals(0)){
            return LmBet;
        }
        return CurLangScores != null ? CurLangScores.LvBet : 0;
    }
    #endregion

    /// <summary>
    /// Any subscription means unlimited versus play; otherwise at least one life is needed.
    /// </summary>
    public bool UserHasLives(){
        if(userHasUnlimitedSubscription || userHasActiveSubscription || VersusLives > 0){
            return true;
        }
        return false;
    }

    /// <summary>
    /// Enum.Parse takes names or numbers. 'BADGE_TANK' gives that code, '42' parses but is not
    /// defined so gives NONE, and text matching nothing throws and gives NONE.
    /// </summary>
    public StoreItemCode StringCodeToEnum(string code){
        try{
            StoreItemCode temp = (StoreItemCode)Enum.Parse(typeof(StoreItemCode),code);
            if(!Enum.IsDefined(typeof(StoreItemCode),temp)){
                Debug.Log("Store code " + code + " is not defined in the enum");
                temp = StoreItemCode.NONE;
            }
            return temp;
        }catch{
            Debug.LogWarning("Could not convert the purchase code " + code + " to enum!");
            return StoreItemCode.NONE;
        }
    }

    /// *Recover failed disconnected of multiplayer
    #region FORCED RECONNECTION VARS - DUE TO CONNECTION ISSUES
    //background state handled
    public void ResetLostRoomConnection(){
        // Clears FirebaseManager.lostRoomConnection 15 s later; each call schedules its own clear.
        Invoke("SetLostConnectionFalse",15); //lostRoomconnection is set up very often, so it could potentially be always true, will be false if connection issue appears again
    }
    private void SetLostConnectionFalse(){
        FirebaseManager.Instance.lostRoomConnection = false;
    }
    #endregion

    /// <summary>
    /// A badge is usable when it is listed in FreeBadgeTypes or bought; badge numbers equal
    /// StoreItemCode values.
    /// </summary>
    public bool FreeOrOwnedBadge(int b){
        if(FreeBadgeTypes.Contains(b)) {
            return true;
        }
        for(int i = 0; i < OwnedBadges.Count; i++){
            if((int)OwnedBadges[i] == b) return true;
        }
        return false;
    }
    #region BADGE STUFF
    public bool OwnedBadge(int b){
        for(int i = 0; i < OwnedBadges.Count; i++){
            if((int)OwnedBadges[i] == b) return true;
        }
        return false;
    }

    /// <summary>
    /// Counts badges unlocked or bought, pairing array index i with badge number i + 1.
    /// </summary>
    private int GetNumOfBadgesUnlockedOrOwned(){
        int count = 0;
        for(int i = 0; i < BadgesDataB.Length; i++){
            if(BadgesDataB[i] || OwnedBadge(i + 1)) count++;
        }
        return count;
    }
    #endregion
    
    #region RANDOM WORD STUFF
    /// <summary>
    /// Draws a random length, retrying until it hits a non-empty list, then a random word from it.
    /// At least one loaded word is needed, or the retry loop keeps going.
    /// </summary>
    public string GetAnyCommonWord(){
        int wordLength = Random.Range(0,commonWordsByLength.Length);
        while(commonWordsByLength[wordLength].Count < 1){
            wordLength = Random.Range(0,commonWordsByLength.Length);//find something not null
        }
        return commonWordsByLength[wordLength][Random.Range(0,commonWordsByLength[wordLength].Count)];
    }

    //for word multiplication challenge (no trap max length)
    public string GetAnyCommonWord(int maxLength,bool fixedLength = false){//max length should always be bigger than 3
        // maxLength is a word length turned into an index (5 → 2) and clamped to 0..9. With
        // fixedLength the list at that index is used directly and must not be empty. Otherwise a
        // length up to the maximum is drawn until a non-empty list comes up.
        maxLength -= 3; //array index (3 letter word being on 0)
        if(maxLength < 0) maxLength = 0;
        if(maxLength >= commonWordsByLength.Length) maxLength = commonWordsByLength.Length - 1;
        int wordLength = fixedLength ? maxLength : Random.Range(0,maxLength + 1);
        while(!fixedLength && commonWordsByLength[wordLength].Count < 1){
            wordLength = Random.Range(0,maxLength + 1);//find something not null
        }
        return commonWordsByLength[wordLength][Random.Range(0,commonWordsByLength[wordLength].Count)];
    }

    /// <summary>
    /// Searches every length index up to the maximum, starting at a random length and a random word
    /// and wrapping around, for a word that meets the condition and is not in avoidWords. With
    /// maxLength 6 (index 3) and a start of 2, it visits 2, 3, 0, 1 and skips 4 to 9. The last
    /// avoided word seen, whether or not it meets the condition, is returned only when nothing
    /// fresh matches; otherwise the result is null.
    /// </summary>
    public string GetAnyCommonWord(int maxLength, ChallengeType condition, char letter, List<string> avoidWords){//max length should always be bigger than 3
        string fallbackWord = null;

        maxLength -= 3; //array index (3 letter word being on 0)
        if(maxLength < 0) maxLength = 0; //min index
        if(maxLength >= commonWordsByLength.Length) maxLength = commonWordsByLength.Length - 1; //max index
        int wordLengthIndex = Random.Range(0,maxLength + 1); //1-10 values (10), includes max val
        for(int i = 0; i < commonWordsByLength.Length; i++){ //run possibilities
            int wordLength = (i + wordLengthIndex) % commonWordsByLength.Length; //end up on a valid index for the list
            if(wordLength > maxLength) continue; //list shoort for this condition
            int wordIndex = Random.Range(0,commonWordsByLength[wordLength].Count); //start index could be 0 index for direct order
            for(int j = 0; j < commonWordsByLength[wordLength].Count; j++){ //loop through words
                string s = commonWordsByLength[wordLength][(j + wordIndex) % commonWordsByLength[wordLength].Count];
                if(avoidWords != null && avoidWords.Contains(s)){ //the tile specified a list of words not to be repeated
                    fallbackWord = s; //will result in a repeating word but whatever, best effort
                    continue;
                }else if(MeetsCondition(s,condition,letter)){
                    return s;
                }
            }
            Debug.LogWarning("could not find a new word of length " + wordLength + " that meets condition " + condition + " and with letter " + letter);
        }
        Debug.LogWarning("Couldnt find any new word that meets condition " + condition + " and with letter " + letter);
        if(String.IsNullOrEmpty(fallbackWord)) //should not happen
            Debug.LogError("Could not find any word that meets condition " + condition + " " + letter);
        return fallbackWord; //null if not found
    }

    /// <summary>
    /// With no avoid list there is no fallback word, so this returns null when no word meets the
    /// condition.
    /// </summary>
    public string GetRareWord(int maxLength,ChallengeType condition = ChallengeType.None,char letter = '\0'){
        return GetAnyCommonWord(maxLength,condition,letter,null);
    }

    /// <summary>
    /// Checks one letter rule; types other than the six listed always pass. The word must not be
    /// empty.
    /// </summary>
    public bool MeetsCondition(string word,ChallengeType cType,char letter){ //order conditions on stage arrays
        switch(cType){
            case ChallengeType.FirstFixedLetter:
                return word[0].Equals(letter);
            case ChallengeType.LastFixedLetter:
                return word[word.Length - 1].Equals(letter);
            case ChallengeType.WordContains:
                return word.Contains(letter);
            case ChallengeType.AllWordsNoFirstLetter:
                return !word[0].Equals(letter);
            case ChallengeType.AllWordsNoLastLetter:
                return !word[word.Length - 1].Equals(letter);
            case ChallengeType.AllWordsNoLetter:
                return !word.Contains(letter);
            default:
                return true;
        }
    }
    #endregion

    #region OPEN WEBSITE
    /// <summary>
    /// Maps the device language to langVal, with 0 for anything unlisted; the system language is
    /// read once and cached in sl.
    /// </summary>
    public int GetSystemLanguage(){
        if(sl == SystemLanguage.Unknown) sl = Application.systemLanguage;
        if(sl == SystemLanguage.Spanish){
            return 1;
        }else if(sl == SystemLanguage.Russian){
            return 2;
        }else if(sl == SystemLanguage.Portuguese){
            return 3;
        }else if(sl == SystemLanguage.French){
            return 4;
        }else if(sl == SystemLanguage.German){
            return 5;
        }else if(sl == SystemLanguage.Italian){
            return 6;
        }else{
            return 0;
        }
    }

    /// <summary>
    /// Language 1 gets its own page, and every other language the English one.
    /// </summary>
    public void OpenPrivacyStatementInBrowser(){
        switch(langVal){
            case 0:
                Application.OpenURL("http://m.tilegame.example/privacy-statement/");
            break;
            case 1:
                Application.OpenURL("http://m.tilegame.example/aviso-de-privacidad/");
            break;
            default:
                Application.OpenURL("http://m.tilegame.example/privacy-statement/");
            break;
        }
    }
    #endregion

    /// <summary>
    /// Formats a Unix millisecond stamp for the debug logs.
    /// </summary>
    private string TimestampToDateString(long stamp){
        return DataControl.EpochStart.AddMilliseconds((double)stamp).ToString();
    }

    #region FORCED DISCONNECTABLE CLASS - WHEN SUPPOSED NETWORK CONNECTION PLUGIN FAILS
    /// <summary>
    /// While false, network changes never schedule a reconnect; Awake sets it true.
    /// </summary>
    [NonSerialized()]public bool forceReconnection;
    [NonSerialized()]public NetworkReachability curReachability;
    private bool ignoredFirstCheck;
    private NativeIosWrapper nir;
    
    //use this on the SUCCESSFUL login to firebase, to check if can then start the Network Change Detection
    private void StartNetworkChangeDetection(){
        // Resets the state to NotReachable and cancels earlier polling, then schedules
        // CheckIfNetworkChanged at 5 s and every 2 s after.
        curReachability = NetworkReachability.NotReachable;
        StopNetworkChangeDetection();
        InvokeRepeating("CheckIfNetworkChanged",5,2);//each 2 secs
    }
    //Checks each 2 seconds if network status changed, if so, check if solo or the versus session is valid
    private void StopNetworkChangeDetection(){
        if(IsInvoking("CheckIfNetworkChanged")){
            CancelInvoke("CheckIfNetworkChanged");
        }
    }
    private void CheckIfNetworkChanged(){
        // The first poll only records the current reachability, so the startup state is not
        // treated as a change. Each real change cancels a pending delayed check. If the new state
        // is reachable and forceReconnection is set, a refresh is scheduled 10 s later, so quick
        // switches between networks lead to a single refresh.
        if(!ignoredFirstCheck){
            curReachability = Application.internetReachability;
            ignoredFirstCheck = true;
        }else if(Application.internetReachability != curReachability){
            Debug.Log("Network reachability changed from " + curReachability.ToString() + " to " + Application.internetReachability);
            curReachability = Application.internetReachability;
            //every time the user changes connection, it starts a 4 sec count, in case player switches between wifis
            if(IsInvoking("DelayedCheckConnection")){
                CancelInvoke("DelayedCheckConnection");
            }
            if(curReachability != NetworkReachability.NotReachable && forceReconnection){
                Invoke("DelayedCheckConnection",10); //besides of not passing as early return, will need to wait for 10 secs to start checking
            }
        }
    }

    //a secondary layer of invalid layers after initial layer - invalid network - 10 secs after on CheckIfNetworkChanged
    //Early return
    private void DelayedCheckConnection(){
        // Still offline after the delay: nothing is done.
        if(Application.internetReachability == NetworkReachability.NotReachable) return;
        FirebaseManager.Instance.TryRefreshConnection();
    }
    #endregion
    #region TIMEOUT  - COOKS FASTER THAN I BUILD
    /// <summary>
    /// The single pending timeout callback; it runs 8 s after StartOperationTimeout unless it is
    /// stopped first.
    /// </summary>
    private Action timeoutCallback;
    /// <summary>
    /// New requests are ignored while a callback is pending, so the first caller's callback is the
    /// one that runs.
    /// </summary>
    public void StartOperationTimeout(Action callback){ //let the SoloMenu handle the runnning of offline mode when the app is not using firebase's builtin handleding for connection lost
        if(timeoutCallback != null){
            Debug.Log("already running a callback timeout! ignoring new one.");
            return;
        }
        timeoutCallback = callback;
        Invoke("OperationTimeout",8);
    }

    /// <summary>
    /// Pushes the deadline to 8 s from now and keeps the current callback.
    /// </summary>
    public void RestartOperationTimeout(){
        if(IsInvoking("OperationTimeout")){
                CancelInvoke("OperationTimeout");
        }
        Invoke("OperationTimeout",8);
    }

    /// <summary>
    /// Cancels the timer and drops the callback so it cannot fire.
    /// </summary>
    public void StopOperationTimeout(){
        if(IsInvoking("OperationTimeout")){
            CancelInvoke("OperationTimeout");
        }
        timeoutCallback = null;
    }

    /// <summary>
    /// Fires once and clears itself, so a new timeout can start.
    /// </summary>
    private void OperationTimeout(){
        if(timeoutCallback != null)
            timeoutCallback();
        timeoutCallback = null;
    }
    #endregion
}
