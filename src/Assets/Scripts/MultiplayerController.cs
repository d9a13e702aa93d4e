/*
 * Acts as a lazily created singleton that links the game to Google Play Games and to the Firebase
 * room services. It signs the player in, reports scores and achievements, fetches and caches a
 * solo leaderboard, and syncs one cloud save with conflict handling. It also runs the versus match
 * flow. Matchmaking calls FirebaseManager or FirebaseFriendMatch, incoming room messages reach
 * OnRealTimeMessageReceived as lists whose first element is a one-letter type, and the Send
 * methods build the matching lists. Paired flags (IacceptMatch/OpacceptMatch,
 * IamReady/OpponentReady, IRematch/OpRematch) are set from both sides, and whichever event
 * completes a pair loads the next scene or panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Text;

using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.UI;

/// <summary>
/// All state lives in instance fields of the one object reached through Instance, so sign-in, match
/// and save flows share it; the class is not a Unity component and the static reference keeps it
/// alive across scene loads.
/// </summary>
public class MultiplayerController
{
    /// <summary>
    /// Backing field for Instance; it stays null until the first access creates the object.
    /// </summary>
    static MultiplayerController _instance = null;
    
    public string OpName;
    /// <summary>
    /// Opponent subscription marker from handshake index 11: "2" or "1" as SendHandshake writes
    /// them, or "0" when the handshake has no such field.
    /// </summary>
    public string opUserType;
    /// <summary>
    /// Opponent profile copied from the 'H' handshake message; OpLives is also decremented when an
    /// 'L' message arrives from an opponent whose opUserType is "0".
    /// </summary>
    public int OpTier, OpCoins, OpCrowns, OpCrowned, OpLives, OpLang;
    /// <summary>
    /// MyCachedScore and MyCachedRank hold the player's own leaderboard entry, with -1 meaning
    /// nothing cached; CurLeaderboardLang is the language the cache was built for; MaxOpCoins is
    /// the opponent's coin budget from the 'R' message, passed on to the bet panel.
    /// </summary>
    private int MyCachedScore = -1, MyCachedRank = -1, CurLeaderboardLang = -1, MaxOpCoins;
    /// <summary>
    /// Cached leaderboard rows handed to LeaderboardsScript; UpdateCachedLeaderboard edits them in
    /// place after a better solo score is reported.
    /// </summary>
    List<LeaderboardData> LeaderboardReturnData;
    public delegate void SignInCallback(bool b);
    /// <summary>
    /// Holds the caller's callback for the pending sign-in so the authentication lambda can reach
    /// it.
    /// </summary>
    public SignInCallback SignCallback;
    /// <summary>
    /// Last screen that asked for the leaderboard; an asynchronous fetch reports into whatever
    /// reference is set when it completes.
    /// </summary>
    public LeaderboardsScript LeaderboardRef;
    /// <summary>
    /// Maps the small integer codes used in game code to Play Games achievement IDs;
    /// GenerateAchievementsIDs builds it on first use.
    /// </summary>
    private Dictionary<int, string> AchievementsID;
    // versions that the protocol that each client has to have in common
    string ProtocolVersion = "3";

    /// <summary>
    /// Current match mode; CheckIfMpGameIsReady routes 1, 2, 3 and 4 to different steps, and friend
    /// rooms force 4.
    /// </summary>
    int gameVariation = 1;
    public List<int> opBadges = new List<int>();

    /// <summary>
    /// Ordered mode list for prioritised matchmaking; modeIndex points at the mode being searched.
    /// </summary>
    List<int> matchModes = new List<int>();

    //matchmaking
    private bool IamReady = false;
    private bool OpponentReady = false;
    public int curOpScore; //puntaje actual en batalla
    /// <summary>
    /// Reusable buffer for outgoing messages; every Send method clears it first and hands over a
    /// ToArray copy.
    /// </summary>
    List<object> UpdateMessage;
    private bool Saving = false;
    private bool SaveAllowed = false;
    private bool SigningIn = false; //true if we're in the process of signing in
    /// <summary>
    /// OpTiles receives the tiles parsed from each 'U' message; tempTile is the scratch object
    /// filled for each tile.
    /// </summary>
    private List<BaikohTile> OpTiles = new List<BaikohTile>();
    private BaikohTile tempTile = new BaikohTile();
    /// <summary>
    /// Per-match flags: the accept pair, the rematch pair, and OpLeft, which records that the
    /// opponent left or lost connection.
    /// </summary>
    bool IacceptMatch, OpacceptMatch, IRematch, OpRematch, OpLeft;
    /// <summary>
    /// RoomIsInvitation makes disconnects go through FirebaseFriendMatch instead of
    /// FirebaseManager; PlayGamesSupported is fixed in the constructor and gates every Play Games
    /// call.
    /// </summary>
    bool RoomIsInvitation, PlayGamesSupported;
    bool WillSwitchModes, changingMode;
    public int matchesCount, peekCount; //partidas jugadas para poder llamar a setmatchprogression, contador de spyglass para logdata
    public bool opChicken;
    public bool cancellingMatch;
    /// <summary>
    /// roomWasErased decides whether LeaveGame disconnects through the room service or goes
    /// straight to OnLeftRoom; leavingMatch blocks a second teardown in the same match.
    /// </summary>
    private bool roomWasErased, leavingMatch;
    /// <summary>
    /// TilesCount and offset are parse state for 'U' messages; modeIndex is the position in
    /// matchModes.
    /// </summary>
    private int TilesCount, offset, modeIndex;
    /// <summary>
    /// Name of the single cloud save slot that every open call uses.
    /// </summary>
    string FileName = "BaikohSave";
    LeaderboardScoreData ScoresData;
    /// <summary>
    /// CachedLeaderboard means LeaderboardReturnData is ready to serve; FetchingLeaderboard keeps a
    /// second fetch from starting while one is in flight.
    /// </summary>
    private bool CachedLeaderboard = false, FetchingLeaderboard = false;
    private bool sentMatchFinished = false; //recuerda no haber enviado evento de log de partida terminada para poder setearlo dependiendo de cómo vaya el match
    private Dictionary<string, object> LogDict;
    /// <summary>
    /// Leaderboard IDs, one solo and one versus for each language code 0 to 6 as returned by
    /// DataControl.GetLang.
    /// </summary>
    string Solo = "LEADERBOARD_ID_SOLO", Versus = "LEADERBOARD_ID_VERSUS", 
        SoloSpanish = "LEADERBOARD_ID_SOLO_SPANISH", VersusSpanish = "LEADERBOARD_ID_VERSUS_SPANISH",
        SoloRussian = "LEADERBOARD_ID_SOLO_RUSSIAN", VersusRussian = "LEADERBOARD_ID_VERSUS_RUSSIAN", 
        SoloPortuguese = "LEADERBOARD_ID_SOLO_PORTUGUESE", VersusPortuguese = "LEADERBOARD_ID_VERSUS_PORTUGUESE",
        SoloFrench = "LEADERBOARD_ID_SOLO_FRENCH", VersusFrench = "LEADERBOARD_ID_VERSUS_FRENCH", 
        SoloGerman = "LEADERBOARD_ID_SOLO_GERMAN", VersusGerman = "LEADERBOARD_ID_VERSUS_GERMAN", 
        SoloItalian = "LEADERBOARD_ID_SOLO_ITALIAN", VersusItalian = "LEADERBOARD_ID_VERSUS_ITALIAN";
    /// <summary>
    /// HadConflict tells CloudSaveLoaded that the user already chose between two versions;
    /// WillAbortCloudLoad makes CloudSaveOpen skip reading when neither version could be unpacked.
    /// </summary>
    bool HadConflict = false, WillAbortCloudLoad = false;
    /// <summary>
    /// Counts resolver calls since the last CheckCloudSave, so only the first conflict shows the
    /// choice canvas.
    /// </summary>
    uint Resolves = 0;
    /// <summary>
    /// Metadata of the cloud save opened at sign-in, kept so the user's choice can delete it.
    /// </summary>
    ISavedGameMetadata gameMeta;



    /// <summary>
    /// Private, so Instance is the only way to get the object. Play Games is configured once, with
    /// saved games enabled and an ID token requested; GetAuthForFirebase depends on that token. On
    /// unsupported platforms nothing is initialised and SaveAllowed stays false, so cloud load and
    /// save return early.
    /// </summary>
    private MultiplayerController()
    {
        UpdateMessage = new List<object>();
        LeaderboardReturnData = new List<LeaderboardData>();
        PlayGamesSupported = PlatformUtils.Supported;
        if (PlayGamesSupported)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                // enables saving game progress.
                .EnableSavedGames()
                // requests an ID token for the player.
                .RequestIdToken()
                .Build();
            PlayGamesPlatform.InitializeInstance(config);
            SaveAllowed = true;
        }

    }

    /// <summary>
    /// Creates the controller on the first access and returns that same object on every later
    /// access.
    /// </summary>
    public static MultiplayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MultiplayerController();
            }
            return _instance;
        }
    }



    /// <summary>
    /// Interactive sign-in. Unsupported platforms get false at once. When the player is already
    /// authenticated nothing happens and the callback is not called. When a sign-in is already
    /// running, this call returns and its own callback is never invoked, because only the first
    /// request's SignCallback is stored.
    /// </summary>
    public void SocialSignIn(SignInCallback signCallback)
    {
        if (!PlayGamesSupported)
        {
            if (signCallback != null)
            {
                signCallback(false);
            }
            return;
        }
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            if (SigningIn)
            {
                return;
            }
            SignCallback = signCallback;
            SigningIn = true;
            // On success the caller is told first, then achievements are re-checked and the cloud
            // save is opened; SigningIn is cleared in both branches so a later attempt can run.
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    if (SignCallback != null)
                    {
                        SignCallback(success);
                    }
                    CheckForUnlockAchievements();
                    CheckCloudSave();
                    SigningIn = false;
                }
                else
                {
                    if (SignCallback != null)
                    {
                        SignCallback(success);
                    }
                    SigningIn = false;
                }
            });
        }

    }


    /// <summary>
    /// Sign-in without a callback; the second argument to Authenticate requests silent mode, and
    /// success runs the same achievement and cloud save checks as SocialSignIn.
    /// </summary>
    public void TrySilentSignIn()
    {
        if (!PlayGamesSupported)
        {
            return;
        }
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            if (SigningIn)
            {
                return;
            }
            SigningIn = true;
            PlayGamesPlatform.Instance.Authenticate((bool success) =>
            {
                if (success)
                {
                    CheckForUnlockAchievements();
                    CheckCloudSave();
                    SigningIn = false;
                }
                else
                {
                    SigningIn = false;
                }
            }, true);
        }
    }

    /// <summary>
    /// Same guards and flow as SocialSignIn, but a successful sign-in only reports back to the
    /// caller; the achievement and cloud save checks are not run here.
    /// </summary>
    public void IOSGoogleSignIn(SignInCallback signCallback)
    {
        if (!PlayGamesSupported)
        {
            if (signCallback != null)
            {
                signCallback(false);
            }
            return;
        }
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            if (SigningIn)
            {
                return;
            }
            SignCallback = signCallback;
            SigningIn = true;
            PlayGamesPlatform.Instance.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    if (SignCallback != null)
                    {
                        SignCallback(success);
                    }
                    SigningIn = false;
                }
                else
                {
                    if (SignCallback != null)
                    {
                        SignCallback(success);
                    }
                    SigningIn = false;
                }
            });
        }

    }

    /// <summary>
    /// Signs in first when needed and passes the bool overload below as the callback, so the token
    /// goes out once authentication finishes.
    /// </summary>
    public void GetAuthForFirebase()
    {
        if (!IsAuthenticated())
        {
            SocialSignIn(GetAuthForFirebase);

        }
        else
        {
            // The ID token is available because the constructor's configuration called
            // RequestIdToken.
            FirebaseManager.Instance.AuthWithToken("g", ((PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser).GetIdToken());
        }
    }


    /// <summary>
    /// Sign-in result handler. A failure still calls AuthWithToken, with a null token, so the
    /// Firebase side always gets an answer.
    /// </summary>
    public void GetAuthForFirebase(bool success)
    {

        if (!success)
        {
           FirebaseManager.Instance.AuthWithToken("g", null);

        }
        else
        {
            FirebaseManager.Instance.AuthWithToken("g", ((PlayGamesLocalUser)PlayGamesPlatform.Instance.localUser).GetIdToken());
        }
    }

    /// <summary>
    /// Clamps the score into 0..9999999, so 12345678 becomes 9999999 and -5 becomes 0, then picks
    /// the solo or versus board for the current language. A language code outside 0 to 6 leaves the
    /// ID empty and nothing is reported.
    /// </summary>
    public void ScoreToLeaderboards(int score, bool IsSolo)
    {
        if (score > 9999999)
        {
            score = 9999999;
        }
        else if (score < 0)
        {
            score = 0;
        }
        string tmpString=string.Empty;

        switch (DataControl.Instance.GetLang())
        {
            case 0:
                tmpString = IsSolo ? Solo : Versus;
                break;
            case 1:
                tmpString = IsSolo ? SoloSpanish : VersusSpanish;
                break;
            case 2:
                tmpString = IsSolo ? SoloRussian : VersusRussian;
                break;
            case 3:
                tmpString = IsSolo ? SoloPortuguese : VersusPortuguese;
                break;
            case 4:
                tmpString = IsSolo ? SoloFrench : VersusFrench;
                break;
            case 5:
                tmpString = IsSolo ? SoloGerman : VersusGerman;
                break;
            case 6:
                tmpString = IsSolo ? SoloItalian : VersusItalian;
                break;
        }
        if (String.IsNullOrEmpty(tmpString))
        {
            return; 
        }

        if (!PlayGamesSupported)
        {
            return;
        }

        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // Only a successful solo report touches the cache, and only when a cache exists
            // (MyCachedScore > 0), the new score beats it, and the cache was built for the current
            // language.
            PlayGamesPlatform.Instance.ReportScore(score, tmpString, (bool success) =>
            {
                if (success)
                {
                    if (IsSolo)
                    {
                        if (MyCachedScore > 0 && score > MyCachedScore && CurLeaderboardLang.Equals(DataControl.Instance.GetLang()))
                        {
                            MyCachedScore = score;
                            UpdateCachedLeaderboard();
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Loads the player's achievements and passes the IDs not yet completed to
    /// TryUnlockAchievements, which reports only those whose local stats qualify; an empty list
    /// returns without work.
    /// </summary>
    public void CheckForUnlockAchievements()
    {
        if (!PlayGamesSupported || !IsAuthenticated())
        {
            return;
        }
        PlayGamesPlatform.Instance.LoadAchievements((IAchievement[] achievements) =>
        {
        if (achievements.Length > 0)
        {
            List<string> toUnlock = new List<string>();
            //Logic to determine which achievements need to be unlocked
            for (int i = 0; i < achievements.Length; i++)
            {
                if (achievements[i].completed)
                {
                }
                else
                {
                    toUnlock.Add(achievements[i].id);
                }
            }
                //try to unlock them all
                if (toUnlock.Count>0)
                { TryUnlockAchievements(toUnlock); }
            }
        });
    }
    
    /// <summary>
    /// Reports full progress (100) for the achievement mapped to code. Codes missing from
    /// AchievementsID, such as 13, report nothing, and so does a signed-out player.
    /// </summary>
    public void ReportAchievement(int code)
    {
        //convertir el código dado al código de verdad. Es para no guardar directamente el código cambiable
        if (!PlayGamesSupported)
        {
            return;
        }
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            if (AchievementsID==null)
            {GenerateAchievementsIDs();}

            string toReport;
            if (AchievementsID.TryGetValue(code, out toReport)) {
                PlayGamesPlatform.Instance.ReportProgress(toReport, 100.0f, (bool success) =>
                {
                    //no action: try again some other time from main menu
                });

            }
        }
    }
    
    /// <summary>
    /// Signs out of Play Games; the cached leaderboard fields are left as they are.
    /// </summary>
    public void GoogleSignOut()
    {
        if (!PlayGamesSupported)
        {
            return;
        }
        PlayGamesPlatform.Instance.SignOut();
    }

    /// <summary>
    /// Common gate for Play Games features; it is false on unsupported platforms without touching
    /// PlayGamesPlatform.
    /// </summary>
    public bool IsAuthenticated()
    {
        return PlayGamesSupported && PlayGamesPlatform.Instance.localUser.authenticated;
    }

    /// <summary>
    /// Busquedas con prioridad de modos
    /// </summary>
    /// <param name="modes"></param>
    public void StartMatchMaking(List<int> modes)
    {
        // modes is a priority list and must hold at least one entry, since the first is read
        // directly. The search starts with modes[0]; each SearchWithNewMode call moves to the next
        // mode, and after the last one a room is created with it. For modes [2, 1] the calls are
        // NewGame(2), then SearchGame(1), then CreateNewRoom(1).
        string tmpm = string.Empty;
        for (int i = 0; i < modes.Count; i++)
        {
            tmpm += modes[i] + ", ";
        }
        Debug.Log("start matchmaking on MultiplayerController with modes " + tmpm);
        // Resets the per-search flags, including leavingMatch, so LeaveGame and ConnectionLost can
        // act again for this match.
        WillSwitchModes = true;
        cancellingMatch = false;
        RoomIsInvitation = false;

        leavingMatch = false;

        roomWasErased = false;
        modeIndex = 0;

        matchModes = modes;
        gameVariation = matchModes[0];
        FirebaseManager.Instance.NewGame(gameVariation);
    }

    /// <summary>
    /// Called when a search in the current mode finds nothing. With an empty mode list it creates a
    /// room in the current gameVariation right away.
    /// </summary>
    public void SearchWithNewMode()
    {
        Debug.Log("buscando con modo diferente");

        if (matchModes.Count > 0)
        {
            Debug.Log("matchesmodes: " + matchModes.Count);
            if (modeIndex == matchModes.Count - 1)
            {
                //crear un room 
                FirebaseManager.Instance.CreateNewRoom(gameVariation);
            }
            else
            {
                modeIndex++;
                gameVariation = matchModes[modeIndex];
                FirebaseManager.Instance.SearchGame(gameVariation);
            }
        }
        else
        {
            FirebaseManager.Instance.CreateNewRoom(gameVariation);
        }
    }

    /// <summary>
    /// Single-mode search with the same per-search resets as the list overload; gameVariation is
    /// set directly from mode.
    /// </summary>
    public void StartMatchMaking(int mode)
    {
        Debug.Log("startmatching on MultiplayerController with mode " + mode);
        WillSwitchModes = false;
        cancellingMatch = false;
        RoomIsInvitation = false;

        leavingMatch = false;

        roomWasErased = false;

        gameVariation = mode;
        FirebaseManager.Instance.NewGame(gameVariation);
    }

    /// <summary>
    /// Prepares the flags for a friend room before it exists; OnFriendRoomCreated later sets
    /// gameVariation and WillSwitchModes.
    /// </summary>
    public void StartingFriendRoom()
    {
        cancellingMatch = false;
        RoomIsInvitation = true;

        leavingMatch = false;

        roomWasErased = false;

    }

    public void OnFriendRoomCreated()
    {
        //corrección: si se crea un room de amigos (por mediación de señal inicial), ponerlo igual como room de batalla amigable
        WillSwitchModes = false;
        RoomIsInvitation = true;
        // Friend rooms always play mode 4, which CheckIfMpGameIsReady sends to the bet panel.
        gameVariation = 4;
    }
    public void OnFriendRoomConnected()
    {
        //igual que en OnRoomConnected solo que con el room de Friend match
        OnRoomConnected(true);
    }

    /// <summary>
    /// Entry point once a room connects. If the match was cancelled, or the active scene is not
    /// build index 2 and no friend room is being created in the background, the room is left at
    /// once through the matching service. Otherwise the match state is reset and the versus menu
    /// starts the handshake. A false success does nothing.
    /// </summary>
    public void OnRoomConnected(bool success)
    {
        Debug.Log("multiplayer controller OnRoomConnected");
        int scene = SceneManager.GetActiveScene().buildIndex;
        if (success)
        {
            if (cancellingMatch || (scene != 2 && !FirebaseFriendMatch.Instance.createInBackground))
            {
                //creo el room a destiempo o la escena se canceló. Quedar marcado como que eliminé mi propio room (si estoy en el room de amigos)
                if (RoomIsInvitation)
                {
                    FirebaseFriendMatch.Instance.DisconnectMeFromRoom(OpLeft);
                }
                else
                {
                    FirebaseManager.Instance.DisconnectMeFromRoom(OpLeft);
                }
                cancellingMatch = false;
            }
            else
            {
                IamReady = false;


                OpponentReady = false;
                // Accept flags and per-match counters restart before the handshake, so nothing
                // from a previous match counts.
                IacceptMatch = false; OpacceptMatch = false; //both players get accept button on versus menu 
                matchesCount = 0; peekCount = 0;
                Camera.main.GetComponent<VersusMenuManager>().DelayedHandshake();
            }
        }
    }
    /// <summary>
    /// <para>Se llama desde el botón de Aceptar del menú de VERSUS.</para>
    /// <para>Al aceptar, envía notificación a mi op.</para>
    /// </summary>
    public void AcceptMatch(Action a)
    {
        Debug.Log("multiplayer controller AcceptMatch");
        // Setting the local flag before sending lets the check inside SendAcceptMatch load the
        // game when the opponent's 'A' arrived first.
        IacceptMatch = true;
        SendAcceptMatch(a);

    }

    /// <summary>
    /// IRematch guards repeated presses, so only one 'M' is sent. If the opponent's 'M' came first,
    /// WillRematch is already true and the game scene reloads here; otherwise the 'M' handler
    /// reloads it later.
    /// </summary>
    public void IwantRematch()
    {
        Debug.Log("IwantRematch");
        if (IRematch)
        { return; }
        IRematch = true;
        SendRematchMessage();
        if (WillRematch())
        {
             Debug.Log("Will reload game from I rematch");
            SceneManager.LoadScene("singleplayerGame");
        }
    }

    public bool WillRematch()
    {
        return (IRematch && OpRematch);
    }

    /// <summary>
    /// Clears the rematch, ready and OpLeft flags for the next round; the accept flags are not
    /// touched here.
    /// </summary>
    public void ResetRematch()
    {
        OpLeft = false;
        IRematch = false;
        OpRematch = false;
        IamReady = false;
        OpponentReady = false;
    }

    public bool DidOpLeft()
    {
        return OpLeft;
    }

    /// <summary>
    /// The opponent left but the room still exists, so LeaveGame disconnects this client through
    /// the service.
    /// </summary>
    public void OpponentLeft()
    {
        roomWasErased = false;
        OpLeft = true;
        LeaveGame(false);
    }

    /// <summary>
    /// The room is already gone, so LeaveGame skips the disconnect call and runs OnLeftRoom
    /// directly.
    /// </summary>
    public void OpponentDestroyedRoom()
    {
        roomWasErased = true;
        OpLeft = true;
        LeaveGame(false);
    }

    /// <summary>
    /// Método para dejar la sala actual.
    /// </summary>
    /// <param name="FromBtn"><c>True</c> si se sale del juego en la pausa.</param>
    public void LeaveGame(bool FromBtn)
    {
        // leavingMatch makes this run once per match. Only the matchmaking start methods reset it,
        // so later calls from messages or lost connections just log the current room key.
        if (leavingMatch)
        {
            Debug.Log("already leaving game. skipping disconnection. Cur room key: " + (RoomIsInvitation ? FirebaseFriendMatch.Instance.GetCurRoomKey() : FirebaseManager.Instance.GetCurRoomKey()));
            return;
        }
        else
        {
            leavingMatch = true;
            // This uses DataControl's scene index. Build index 6 with no background friend room is
            // the in-game case, where the game's phase picks the analytics progression.
            int scene = DataControl.Instance.GetCurSceneIndex();
            Debug.Log("LeaveGame on scene " + scene + " from button: " + FromBtn);
            if (scene.Equals(6) && !FirebaseFriendMatch.Instance.createInBackground)
            {
                gameConstructor game = Camera.main.GetComponent<gameConstructor>();

                // Leaving from the pause button in mid-game records an early exit and pushes the
                // current tiles to the opponent before disconnecting.
                if (FromBtn)
                {
                    if (game.OnMidGame())
                    {
                        VersusMenuManager.IleftMidMatch = true;
                        DataControl.Instance.ILeftEarly(false);

                        game.TilesC.SendTilesToOp();
                    }
                }


                // Stops local death handling and clears the shared word and score state, so none
                // of it carries into the next scene.
                game.IgnoreDeath = true;

                persistentTitle.started = false;
                touchController.wordFormed.Clear();
                touchController.wordFormedObjects.Clear();
                touchController.score = 0;
                // Before play starts, the bet panel or badge panel phase is logged; if the
                // opponent caused the exit, the player goes back to multiplayerSelect with a
                // warning.
                if (!game.GameHasStarted)
                {
                    //whatever we're on before the game actually starts
                    if (game.BetC.Betting)
                    {
                        SendMatchFinishedLogData(MatchProgression.onBetPanel);

                    }
                    else
                    {
                        //it's on the negotiation panel
                        SendMatchFinishedLogData(MatchProgression.onBadgesPanel);
                    }

                    if (OpLeft)
                    {
                        VersusMenuManager.WarnOpLeft = true;
                        SceneManager.LoadScene("multiplayerSelect");

                    }
                }
                else if (game.OnMidGame())
                {
                    // In mid-game, the opponent leaving counts as a win with the opponent's last
                    // known score; a local exit is only logged.
                    if (OpLeft)
                    {
                        SendMatchFinishedLogData(MatchProgression.opponentLeftMidMatch);
                        game.WonMpGame(curOpScore);
                    }
                    else
                    {
                        SendMatchFinishedLogData(MatchProgression.iLeftMidMatch);

                    }

                }
                else if (game.OnGameOver())
                {
                    // At game over, only the lost handler is told that the opponent left.
                    if (OpLeft)
                    { Camera.main.GetComponent<LostHandler>().MpGameoverOpLeft(); }
                    SendMatchFinishedLogData(MatchProgression.onGameOver);
                }
            }
            //si solo salió del handshake
            else if (scene.Equals(2) && OpLeft)
            {
                // In the versus menu, only a departure during the handshake is logged.
                if(Camera.main.GetComponent<VersusMenuManager>().OnHandshake()) {
                    SendMatchFinishedLogData(MatchProgression.atHandshake);
                }
            }

            // When the room was erased there is nothing to disconnect from, so OnLeftRoom runs
            // locally instead.
            if (!roomWasErased)
            {
                if (RoomIsInvitation)
                {
                    FirebaseFriendMatch.Instance.DisconnectMeFromRoom(OpLeft);
                }
                else
                {
                    FirebaseManager.Instance.DisconnectMeFromRoom(OpLeft);
                }
            }
            else
            {
                OnLeftRoom();
            }
        }
    }

    /// <summary>
    /// <para>Una de las partes perdió conexión.</para>
    /// <param name="Idisconnected"><c>True</c> si se perdió la conexión con mi cliente.</param>
    /// </summary>
    /// 
    public void ConnectionLost(bool Idisconnected)
    {
        // Shares leavingMatch with LeaveGame so only one teardown runs. Outside build index 6 the
        // event is ignored and leavingMatch stays false.
        if (leavingMatch)
        {
            Debug.Log("already left game. skipping ConnectionLost. Cur room key: " + (RoomIsInvitation ? FirebaseFriendMatch.Instance.GetCurRoomKey() : FirebaseManager.Instance.GetCurRoomKey()));
            return;
        }
        int scene = SceneManager.GetActiveScene().buildIndex;
        if (scene.Equals(6))
        {
            leavingMatch = true;
            gameConstructor game = Camera.main.GetComponent<gameConstructor>();
            game.IgnoreDeath = true;

            persistentTitle.started = false;
            touchController.wordFormed.Clear();
            touchController.wordFormedObjects.Clear();

            // Own connection lost: the code logs it, marks the lost room connection in
            // FirebaseManager and DataControl, and sets the versus menu flag; in mid-game it also
            // counts as leaving early.
            if (Idisconnected)
            {//yo perdí conexión

                SendMatchFinishedLogData(MatchProgression.iLostConnection);
                FirebaseManager.Instance.lostRoomConnection = true;
                DataControl.Instance.ResetLostRoomConnection();
                if (game.OnMidGame())
                {
                    VersusMenuManager.IlostConnectionMidMatch = true;
                    DataControl.Instance.ILeftEarly(true);
                }
                else if (!game.GameHasStarted)
                {
                    VersusMenuManager.IlostConnectionMidMatch = true;
                }
            }
            else
            {//mi op la perdió

                // The opponent's connection was lost, which is treated like the opponent leaving
                // and awards the win with curOpScore in mid-game.
                OpLeft = true;
                SendMatchFinishedLogData(MatchProgression.opponentLostConnection);
                if (game.OnMidGame())
                {
                    game.WonMpGame(curOpScore);
                }
            }

            // The flag passed is the inverse of Idisconnected, so it is true when the opponent is
            // the one who dropped.
            if (RoomIsInvitation)
            {
                FirebaseFriendMatch.Instance.DisconnectMeFromRoom(!Idisconnected);
            }
            else
            {
                FirebaseManager.Instance.DisconnectMeFromRoom(!Idisconnected);
            }

            touchController.score = 0;
            // Only the client that disconnected is sent back to multiplayerSelect, and not once
            // ObstacleBehavior reports that the game ended.
            if (Idisconnected && !ObstacleBehavior.GameEnded)
            {
                SceneManager.LoadScene("multiplayerSelect");
            }
        }
    }



    /// <summary>
    /// Called when me (or my opponent) has left the room. 
    /// Primero me voy (llamo a FS Remove methods) y luego se me llama acá. Si me fui del game en pausa, acá regreso al multiplayerSelect
    /// </summary>
    public void OnLeftRoom()
    {
        // Final step of leaving. In the game scene of a multiplayer match that has not started,
        // the player returns to multiplayerSelect with a warning; in the versus menu the cancel is
        // confirmed. In every case the cancel flag, the background-room flag and the match
        // counters reset.
        int scene = SceneManager.GetActiveScene().buildIndex;
        Debug.Log("Called OnLeftRoom, scene index " + scene);

        //para saber si se está cancelando la partida o realmente ya se acabó
        if (scene.Equals(6) && gameConstructor.IsMultiplayer)
        {
            gameConstructor game = Camera.main.GetComponent<gameConstructor>();
            if (!game.GameHasStarted)
            {
                //left the room before game started, go back to multiplayerSelect
                Debug.Log("on left room antes de que comienze el juego.");
                VersusMenuManager.WarnOpLeft = true;
                SceneManager.LoadScene("multiplayerSelect");
            }
        }
        else if (scene.Equals(2))
        {
            Camera.main.GetComponent<VersusMenuManager>().CancelMatchConfirm(true);
        }

        cancellingMatch = false;
        FirebaseFriendMatch.Instance.createInBackground = false;
        matchesCount = 0; peekCount = 0;


    }

    /// <summary>
    /// Dispatches one room message; data[0] is the type letter and the later elements are fields in
    /// the order the Send methods add them. Handshakes are accepted in the versus menu or during
    /// background friend room creation, 'A' in build index 2 or 6, and every other type only in 6.
    /// A message that arrives in the wrong scene makes this client leave the match.
    /// </summary>
    public void OnRealTimeMessageReceived(List<object> data)
    {
        //updateMessage llega en List<Object> data

        char info = Convert.ToChar(data[0]); //'H'andshake, 'R'eady, 'U'pdate, 'B'et, 
        int scene = DataControl.Instance.GetCurSceneIndex();
        if (info == 'H')
        {
            //in menu scene
            string Protocol = Convert.ToString(data[1]);
            // A protocol mismatch ends the match before any field is read, since the field layout
            // below is tied to ProtocolVersion.
            if (Protocol != ProtocolVersion)
            {
                Debug.LogError("Non-compatible multiplayer protocol! Disconnecting players.");
                LeaveGame(false);
                return;
            }

            Debug.Log("message handshake receive with " + data.Count + " parameters");

             if (scene != 2 && !FirebaseFriendMatch.Instance.createInBackground)
            {
                LeaveGame(false);
                return;
            }

            // Field order mirrors SendHandshake: index 3 carries the sender's TotalScore stored as
            // OpCoins, 5 its TmLost stored as OpCrowned, 6 versus lives, 7 display name, 8
            // language and 9 user number.
            OpTier = Convert.ToInt32(data[2]);
            OpCoins = Convert.ToInt32(data[3]); //por si acaso
            OpCrowns = Convert.ToInt32(data[4]);
            OpCrowned = Convert.ToInt32(data[5]);
            OpLives = Convert.ToInt32(data[6]);
            OpName = Convert.ToString(data[7]);
            OpLang = Convert.ToInt32(data[8]);
            FirebaseManager.Instance.currentOpponentUserNum = Convert.ToInt32(data[9]);
            // Indices 10 and 11 are optional. A missing 10 means not chicken, and a missing 11
            // gives "0", the same case as a sender whose SendHandshake adds no subscription
            // marker.
            opChicken = data.Count > 10 ? Convert.ToString(data[10]) == "y" : false;
            opUserType = data.Count > 11 ? Convert.ToString(data[11]) : "0";
            // Runs the friends-list lookup for the opponent user number just stored.
            FirebaseManager.Instance.CheckIfCurrentOpponentIsInFriendsList(true);

            //Getting the op handshake data in our menu
            if (scene.Equals(2))
            {
                Camera.main.GetComponent<VersusMenuManager>().GetOpHandshake(OpTier, OpCoins, OpCrowns, OpCrowned, OpLang, opChicken);
            }

            else if (FirebaseFriendMatch.Instance.createInBackground)
            {
                // Outside the versus menu the data stays in the fields until
                // RetrieveOphandshakeDataAfterSceneLoad passes it on after that menu loads.
                VersusMenuManager.gotOpHandshakeInOtherScene = true;
                Debug.Log("Got op handshake out of versus menu, will get data after scene load.");
            }
            else
            {
                LeaveGame(false);
                return;
            }

            // The first handshake uses up the background-creation flag.
            FirebaseFriendMatch.Instance.createInBackground = false;

        }
        else
        {
            if (!scene.Equals(2) && !scene.Equals(6))
            {
                LeaveGame(false);
                return;
            }
            // 'A' may arrive in either scene; whichever accept comes second triggers the scene
            // load in CheckIfMatchAccepted.
            if (info == 'A')
            {
                //in versus menu scene
                Debug.Log("message accept receive");
                OpacceptMatch = true;
                CheckIfMatchAccepted();
            }
            else
            {
                if (scene != 6)
                {
                    LeaveGame(false);
                }
                else {

                    // 'R': data[1] is the opponent's coin budget and the optional data[2] is a
                    // comma-separated badge list with a trailing comma. For example "3,7," splits
                    // into "3", "7" and "", and TryParse drops the empty item, which gives badges
                    // 3 and 7.
                    if (info == 'R')
                    {
                        //in game scene
                        Debug.Log("Ready message receive");
                        //traer la cantidad de presupuesto del op en el mensaje ready (nuevo)
                        MaxOpCoins = Convert.ToInt32(data[1]);

                        if (data.Count > 2)
                        {
                            if (opBadges.Count > 0)
                            {
                                opBadges.Clear();
                            }
                            int x;
                            string[] badges = Convert.ToString(data[2]).Split(new char[] { ',' });
                            for (int i = 0; i < badges.Length; i++)
                            {
                                if (int.TryParse(badges[i], out x))
                                {
                                    opBadges.Add(x);
                                }
                            }
                        }
						
						// The opponent's score restarts when they report ready, then the shared
						// readiness check runs.
						curOpScore = 0;
                        OpponentReady = true;
                        CheckIfMpGameIsReady();
                    }
                    else if (info == 'V')
                    {
                        //badge activated
                        Debug.Log("badge used message received");
                        int badge = Convert.ToInt32(data[1]);
                        Camera.main.GetComponent<BadgeManager>().OpUsedBadge(badge);
                    }
                    else if (info == 'U')
                    {
                        //there's must be a maximum of tiles update. Right now it's sending the entire OpTilesGOL.List info every score change
                        TilesCount = Convert.ToInt32(data[1]);
                        // 'U': data[1] is the tile count and data[2] holds letter,pos,stat
                        // triplets. The count is capped by the whole triplets present:
                        // "A,3,0,B,4,1," splits into 7 items, 7/3 = 2, so a claimed count of 5
                        // reads only 2 tiles. data[3], when present, is the opponent's score.
                        OpTiles.Clear();
                        if (TilesCount > 0)
                        {
                            offset = 0;
                            string[] updateTiles = Convert.ToString(data[2]).Split(new char[] { ',' });
                            if (TilesCount > updateTiles.Length / 3)
                            {
                                TilesCount = updateTiles.Length / 3;
                            }
                            for (int i = 0; i < TilesCount; i++)
                            {
                                tempTile.letter = updateTiles[offset];
                                offset++;
                                tempTile.pos = updateTiles[offset];
                                offset++;
                                tempTile.stat = updateTiles[offset];
                                offset++;
                                OpTiles.Add(tempTile);
                            }
                        }
                        if (data.Count > 3)
                        {
                            curOpScore = Convert.ToInt32(data[3]);
                        }
                        // The list is forwarded even when it is empty.
                        Camera.main.GetComponent<OpTilesController>().RecieveTiles(OpTiles);

                    }
                    else if (info == 'M')
                    {
                        Debug.Log("message rematch receive");
                        // Mirror of IwantRematch: whichever 'M' completes the pair reloads the
                        // game.
                        OpRematch = true;
                        if (WillRematch())
                        {
                           Debug.Log("Will reload game from OP rematch");
                            SceneManager.LoadScene("singleplayerGame");
                        }
                    }
                    else if (info == 'S')
                    {
                        Debug.Log("message summon receive");
                        // Every element after the type letter is one trap code, and each is
                        // spawned in order.
                        for (int i = 1; i < data.Count; i++)
                        {
                            Camera.main.GetComponent<gameConstructor>().MpSpawnTrap(Convert.ToInt32(data[i]));
                        }
                            
                    }
                    else if (info == 'L')
                    {
                        Debug.Log("message lost receive");

                        // data[1] is the score the opponent passed to SendLostMessage. Lives are
                        // decremented only for opponents whose user type is "0", and never below
                        // zero. matchesCount counts finished matches only while the opponent is
                        // still in the room.
                        int MyScore = Convert.ToInt32(data[1]);
                        if (opUserType == "0" && OpLives > 0)
                        {
                            OpLives--;
                        }
                        Camera.main.GetComponent<gameConstructor>().WonMpGame(MyScore);

                        if (!OpLeft)
                        {
                            matchesCount++;
                        }
                    }
                    else if (info == 'W')
                    {
                        Debug.Log("message winner receive");
                        int MyScore = Convert.ToInt32(data[1]);
                        Camera.main.GetComponent<gameConstructor>().GetWinnerScore(MyScore);

                        if (!OpLeft)
                        {
                            matchesCount++;
                        }
                    }
                    else if (info == 'B')
                    {
                        Debug.Log("message bet receive");
                        // 'B': data[1] is the amount and data[2] the bet state. States 0, 1, 4 and
                        // -1 reach BetController, while 2 and 3 arrive without any action.
                        int BetAmmount = Convert.ToInt32(data[1]);
                        int BetState = Convert.ToInt32(data[2]);
                        switch (BetState)
                        {
                            case 0: //oferta inicial
                                    //desplegar panel
                                Camera.main.GetComponent<BetController>().OppBetOffer(BetAmmount);

                                break;
                            case 1:
                                Camera.main.GetComponent<BetController>().OpChangingBet(BetAmmount);
                                break;
                            case 2: //cancelar
                                break;
                            case 3: //aceptar
                                break;
                            case 4: //final después de aceptar mi bet offer
                                Camera.main.GetComponent<BetController>().BetAssertion(BetAmmount);
                                break;
                            case -1:
                                //cancela la oferta del oppponent (sólo cuando yo estoy en el negotiation panel)
                                Camera.main.GetComponent<BetController>().OppCanceledBet();
                                break;
                        }
                    }
                }
            }

        }

    }

    public void RetrieveOphandshakeDataAfterSceneLoad()
    {
        // Second half of a handshake received outside the versus menu: forwards the stored fields
        // once that menu's camera is available.
        Camera.main.GetComponent<VersusMenuManager>().GetOpHandshake(OpTier, OpCoins, OpCrowns, OpCrowned, OpLang, opChicken);
    }

    /// <summary>
    /// <para>Envía mis fichas y mi puntaje actual al oponente.</para>
    /// </summary>
    public void SendMyUpdate(List<BaikohTile> tiles, Action a)
    {
        // Builds the 'U' message the receiver parses back: the count, then letter,pos,stat for
        // each tile with a comma after each field, then the score as text. Two tiles give, for
        // example, [U, 2, "A,3,0,B,4,1,", "57"]. With no tiles the string field is empty, so the
        // score stays at index 3.
        StringBuilder sb = new StringBuilder();
        UpdateMessage.Clear();
        UpdateMessage.Add("U");
        UpdateMessage.Add(tiles.Count);
        if (tiles.Count > 0)
        {
            for (int i = 0; i < tiles.Count; i++)
            {
                sb.Append(tiles[i].letter).Append(",");
                sb.Append(tiles[i].pos).Append(",");
                sb.Append(tiles[i].stat).Append(",");
            }
            UpdateMessage.Add(sb.ToString());
        }
        else
        {
            UpdateMessage.Add(string.Empty);
        }
        UpdateMessage.Add(touchController.score.ToString());
        // ToArray gives a separate array, so later sends that reuse UpdateMessage cannot change a
        // message already handed over.
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessageWithCallback(newArray, a);
    }

    public void SendSummon(int SummonType)
    {
        // Sends one trap code under 'S'; SendSummons puts several into one message, and the
        // receiver spawns each.
        UpdateMessage.Clear();
        UpdateMessage.Add("S");
        UpdateMessage.Add(SummonType);
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessage(newArray);
    }

    /// <summary>
    /// Mete en el array simplemente los enteros para cada summon
    /// </summary>
    /// <param name="SummonType">Summon type.</param>
    public void SendSummons(List<int> SummonType)
    {
        UpdateMessage.Clear();
        UpdateMessage.Add("S");
        for (int i = 0; i < SummonType.Count; i++)
        {
            UpdateMessage.Add(SummonType[i]);
        }
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessage(newArray);
    }

    /// <summary>
    /// <para>Envía mensaje de que fui derrotado.</para>
    /// </summary>
    public void SendLostMessage(int MyScore)
    {
        // Tells the opponent this player lost; their 'L' handler passes MyScore to WonMpGame.
        UpdateMessage.Clear();
        UpdateMessage.Add("L");
        UpdateMessage.Add(MyScore);
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessage(newArray);
    }

    /// <summary>
    /// <para>Envía mensaje de que gané el duelo (cuando me quedo sin vidas y con más pepas).</para>
    /// </summary>
    public void SendWinnerScore(int MyScore)
    {
        // Sends 'W' with this score; the receiver hands it to GetWinnerScore.
        UpdateMessage.Clear();
        UpdateMessage.Add("W");
        UpdateMessage.Add(MyScore);
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessage(newArray);
    }

    /// <summary>
    /// <para>Llamada cuando el oppo aceptó el encuentro y muestra la escena TimeToPlay.</para>
    /// </summary>
    public void SendReadyMessage(int Coins, List<int> badges, Action onSuccess)
    {
        // Marks ready before sending and checks locally afterwards, so the second of the two ready
        // events, local or remote, opens the next step. The badge field is left out when the list
        // is empty, which the receiver handles with its data.Count > 2 check.
        IamReady = true;
        UpdateMessage.Clear();
        UpdateMessage.Add("R");
        UpdateMessage.Add(Coins);
        if (badges.Count > 0)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < badges.Count; i++)
            {
                sb.Append(badges[i]).Append(",");
            }
            UpdateMessage.Add(sb.ToString());
        }
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessageWithCallback(newArray, onSuccess);
        CheckIfMpGameIsReady();
    }

    public void SendBadgeUsedMessage(int badge)
    {
        // Sends the badge code under 'V'; the receiver passes it to BadgeManager.OpUsedBadge.
        UpdateMessage.Clear();
        UpdateMessage.Add("V");
        UpdateMessage.Add(badge);
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessage(newArray);
    }

    /// <summary>
    /// <para>La revancha se pregunta sólo en la pausa.</para>
    /// </summary>
    public void SendRematchMessage()
    {
        // Carries only the type letter; the receiver sets OpRematch from it.
        UpdateMessage.Clear();
        UpdateMessage.Add("M");
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessage(newArray);
    }

    /// <summary>
    /// Envía mensaje de betting, incluyendo qué tipo de mensaje es. aparte en handshake data viene qué tipo de jugador es (normal, chicken?)
    /// </summary>
    /// <param name="BetAmmount">Bet ammount.</param>
    public void SendBetMessage(int BetAmmount, int BetState)
    {
        // Bet states must match the receiver's switch: 0 goes to OppBetOffer, 1 to OpChangingBet,
        // 4 to BetAssertion and -1 to OppCanceledBet; 2 and 3 are ignored when they arrive.
        UpdateMessage.Clear();
        UpdateMessage.Add("B");
        UpdateMessage.Add(BetAmmount);
        UpdateMessage.Add(BetState);
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessage(newArray);
    }

    public void SendBetWithCallback(int BetAmmount, int BetState, Action success)
    {
        // Same 'B' layout as SendBetMessage, sent through the callback variant of the Firebase
        // send.
        UpdateMessage.Clear();
        UpdateMessage.Add("B");
        UpdateMessage.Add(BetAmmount);
        UpdateMessage.Add(BetState);
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessageWithCallback(newArray, success);
    }

    /// <summary>
    /// <para>Se envía tan pronto se ingresó exitosamente a un room (queda registrado en la sala como que mi cliente se conectó). Es la primera "negotiation"</para>
    /// </summary>
    public void SendHandshake()
    {
        // This field order is the contract read by the 'H' branch: protocol, tier, total score,
        // crowns, lost matches, versus lives, display name, language, user number, chicken
        // "y"/"n", then an optional subscription marker. Index 11 is "2" for unlimited, "1" for
        // active, and left out otherwise, which the receiver reads as "0".
        UpdateMessage.Clear();
        UpdateMessage.Add("H");
        UpdateMessage.Add(ProtocolVersion);
        UpdateMessage.Add(DataControl.Instance.GetTier());
        UpdateMessage.Add(DataControl.Instance.TotalScore);
        UpdateMessage.Add(DataControl.Instance.Crowns);
        UpdateMessage.Add(DataControl.Instance.TmLost);
        UpdateMessage.Add(DataControl.Instance.VersusLives);
        UpdateMessage.Add(FirebaseManager.Instance.myDisplayname);
        UpdateMessage.Add(DataControl.Instance.GetLang());
        UpdateMessage.Add(FirebaseManager.Instance.myUserNumber);
        UpdateMessage.Add(DataControl.Instance.UserIsChicken(false) ? "y" : "n");
        if (DataControl.Instance.userHasUnlimitedSubscription)
        {
            UpdateMessage.Add("2");
        }
        else if (DataControl.Instance.userHasActiveSubscription) {
            UpdateMessage.Add("1");
        }
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessage(newArray);
    }

    /// <summary>
    /// <para>Envía mensaje de que acepté la partida a la versus menu scene.</para>
    /// </summary>
    void SendAcceptMatch(Action success)
    {
        // Sends 'A', then checks locally, so the scene loads here if the opponent accepted first.
        UpdateMessage.Clear();
        UpdateMessage.Add("A");
        object[] newArray = UpdateMessage.ToArray();
        FirebaseManager.Instance.SendMessageWithCallback(newArray, success);

        CheckIfMatchAccepted();
    }

    private void SendMatchFinishedLogData(MatchProgression progression)
    {
        // Logs the match end with the room key, the friend flag, the finished-match and spyglass
        // counts and the progression name; LogDict is reused across calls and cleared each time.
        if (LogDict == null)
        {
            LogDict = new Dictionary<string, object>();
        }
        else
        {
            LogDict.Clear();
        }
        LogDict.Add("matchId", FirebaseManager.Instance.GetCurRoomKeyForAnalytics());
        LogDict.Add("isFriendMatch", RoomIsInvitation ? "yes" : "no");
        LogDict.Add("matchesFinished", matchesCount);
        LogDict.Add("spyPeekCount", peekCount);
        LogDict.Add("progression", progression.ToString());
        DataControl.Instance.LogVersusEvent(VersusEvent.MatchEnded, LogDict);
    }

    public bool GameReadyToStart()
    {
        // True only after both ready events; OpReadyToStart checks only the opponent's.
        return IamReady && OpponentReady;
    }
    public bool OpReadyToStart()
    {
        return OpponentReady; //cuando envía ready
    }
    

    /// <summary>
    /// <para>Llamada cuando tanto mi oppolayer como yo enviamos el mensaje de listo.</para>
    /// <para>Según el modo de juego, termina la selección de badges o abre el panel de apuestas.</para>
    /// </summary>
    void CheckIfMpGameIsReady()
    {
        Debug.Log("Checking if game ready, Me: " + IamReady + ", Op: " + OpponentReady + ", Op coins: " + MaxOpCoins);
        // Runs after either ready event. If both sides are ready but the active scene is not build
        // index 6, the match is abandoned. Otherwise mode 1 ends badge selection with true, mode 3
        // with false, and modes 2 and 4 open the bet panel with the opponent's coin budget; any
        // other value does nothing.
        if (IamReady && OpponentReady)
        {
            int scene = SceneManager.GetActiveScene().buildIndex;
            if (scene != 6)
            {     
                LeaveGame(false);
            }
            else
            {
                if (gameVariation.Equals(1))
                { Camera.main.GetComponent<animateSingleplayerIntro>().DoneSelectingVersusBadges(true); }
                else if (gameVariation.Equals(2) || gameVariation.Equals(4))
                {
                    Camera.main.GetComponent<BetController>().CallBetPanel(MaxOpCoins, (uint)gameVariation);
                }
                else if (gameVariation.Equals(3))
                { Camera.main.GetComponent<animateSingleplayerIntro>().DoneSelectingVersusBadges(false); }
            }
        }
    }
    /// <summary>
    /// <para>Llamada cuando tanto el oponent como yo aceptamos la partida.</para>
    /// <para>Me lleva a la escena de singleplayerGame.</para>
    /// </summary>
    void CheckIfMatchAccepted()
    {
        Debug.Log("I accepted: " + IacceptMatch + ", Op accepted: " + OpacceptMatch);
        // The second accept loads singleplayerGame, after marking the next game as multiplayer and
        // not a challenge and allowing a new search afterwards.
        if (IacceptMatch && OpacceptMatch)
        {
            VersusMenuManager.canSearchAgain = true;
            gameConstructor.IsMultiplayer = true;
            gameConstructor.onChallenge = false;
            SceneManager.LoadScene("singleplayerGame");
        }
    }
    /// <summary>
    /// Opens the achievements screen, or starts an interactive sign-in with no callback when signed
    /// out; the player then has to open it again.
    /// </summary>
    public void ShowAchievements()
    {
        Debug.Log("ShowAchievements");
        if (!PlayGamesSupported)
        {
            return;
        }
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
        else
        {
            SocialSignIn(null);
        }
    }

    public void GetGlobalLeaderboard(LeaderboardsScript lb)
    {
        Debug.Log("GetGlobalLeaderboard");
        // LeaderboardRef is stored first, so a call made while a fetch is running still gets that
        // fetch's result.
        LeaderboardRef = lb;

        int TmpLang = DataControl.Instance.GetLang();
        // A language change clears the cache and the fetch flag, which forces a new load for the
        // new language's board.
        if (CurLeaderboardLang > -1 && CurLeaderboardLang != TmpLang)
        {
            MyCachedRank = -1;
            MyCachedScore = -1;
            CurLeaderboardLang = -1;
            FetchingLeaderboard = false;
            CachedLeaderboard = false;
            LeaderboardReturnData.Clear();
        }

        if (IsAuthenticated())
        {
            if (CachedLeaderboard)
            {
                if (LeaderboardRef != null)
                {
                    LeaderboardRef.GetGlobalLeaderboard(LeaderboardReturnData.ToArray(), MyCachedRank, MyCachedScore);
                }
            }
            else if (!FetchingLeaderboard)
            {
                FetchingLeaderboard = true;
                string tmpLB=string.Empty;
                //depending on currentlang, take different id
                switch ((TmpLang))
                {
                    case 0:
                        tmpLB = Solo;
                        break;
                    case 1:
                        tmpLB = SoloSpanish;
                        break;
                    case 2:
                        tmpLB = SoloRussian;
                        break;
                    case 3:
                        tmpLB = SoloPortuguese;

                        break;
                    case 4:
                        tmpLB = SoloFrench;
                        break;
                    case 5:
                        tmpLB = SoloGerman;
                        break;
                    case 6:
                        tmpLB = SoloItalian;
                        break;
                    default:
                        tmpLB = Solo;
                        break;
                }
                // Requests the top 11 public all-time scores; the player's own rank and score come
                // back in PlayerScore and become the cached values.
                PlayGamesPlatform.Instance.LoadScores(tmpLB, LeaderboardStart.TopScores, 11, LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (LeaderboardScoreData ScoresData) =>
                {
                    if (ScoresData.Valid)
                    {
                        if (ScoresData.Scores.Length > 0)
                        {
                            LeaderboardReturnData.Clear();
                            LeaderboardData FillLeaderboard = new LeaderboardData();
                            MyCachedRank = ScoresData.PlayerScore.rank;
                            MyCachedScore = (int)ScoresData.PlayerScore.value;
                            List<string> userIds = new List<string>();
                            for (int i = 0; i < ScoresData.Scores.Length; i++)
                            {
                                // Entries without a user ID are skipped, so LoadUsers receives
                                // only real IDs.
                                if (ScoresData.Scores[i].userID != null)
                                {
                                    userIds.Add(ScoresData.Scores[i].userID);
                                }
                            }

                            PlayGamesPlatform.Instance.LoadUsers(userIds.ToArray(), (IUserProfile[] users) =>
                            {
                                for (int i = 0; i < users.Length; i++)
                                {
                                    if (users[i].userName != null)
                                    {
                                        FillLeaderboard.name = users[i].userName;
                                        FillLeaderboard.score = (int)ScoresData.Scores[i].value;
                                        LeaderboardReturnData.Add(FillLeaderboard);
                                    }
                                }
                                // The cache and its language are set before any report below, so
                                // that report's callback can update the cache.
                                CachedLeaderboard = true;
                                CurLeaderboardLang = TmpLang;
                                if (LeaderboardRef != null)
                                {
                                    LeaderboardRef.GetGlobalLeaderboard(LeaderboardReturnData.ToArray(), MyCachedRank, MyCachedScore);
                                }
                                // If the board's score for the player is positive but below the
                                // local best from GetBestScore(1), the local best is reported as a
                                // solo score. Example: board 300 and local best 450 report 450,
                                // and on success its callback moves the cached entry up through
                                // UpdateCachedLeaderboard.
                                if (MyCachedScore > 0 && MyCachedScore < DataControl.Instance.GetBestScore(1))
                                {
                                    ScoreToLeaderboards(DataControl.Instance.GetBestScore(1), true);
                                }
                                FetchingLeaderboard = false;
                            });
                        }
                        else {
                            // An empty result still answers the screen with no rows, rank 0 and
                            // score 0, and clears FetchingLeaderboard so the next call can retry;
                            // nothing is cached.
                            if (LeaderboardRef != null)
                            {
                                LeaderboardRef.GetGlobalLeaderboard(new LeaderboardData[] { }, 0, 0);
                            }
                            FetchingLeaderboard = false;
                        }
                    }
                    else
                    {
                        if (LeaderboardRef != null)
                        {
                            LeaderboardRef.GetGlobalLeaderboard(new LeaderboardData[] { }, 0, 0);
                        }
                        FetchingLeaderboard = false;
                    }
                });
            }
        }
        else
        {
            SocialSignIn(null);
        }

    }
   

    /// <summary>
    /// Opens the cloud save after sign-in with prefetching on, so ResolveCloudConflict receives the
    /// bytes of both versions; the conflict state and the resolve counter reset for this open.
    /// </summary>
    void CheckCloudSave()
    {
        Saving = false;
        HadConflict = false;
        Resolves = 0;
        PlayGamesPlatform.Instance.SavedGame.OpenWithManualConflictResolution(FileName, DataSource.ReadCacheOrNetwork,
            true, ResolveCloudConflict, CloudSaveOpen);
    }

    /// <summary>
    /// On the first conflict both versions are unpacked. If one is unreadable the other wins; if
    /// both are unreadable the original metadata is chosen and the load is cancelled; two readable
    /// versions go to a canvas where the user chooses. From the second call on, the newer timestamp
    /// wins without asking.
    /// </summary>
    void ResolveCloudConflict(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData)
    {
        Resolves++;

        if (Resolves > 1) //en el caso de que esté conflictuando todo el rato
        {
            if (original.LastModifiedTimestamp > unmerged.LastModifiedTimestamp)
            {
                resolver.ChooseMetadata(original);
            }
            else
            {
                resolver.ChooseMetadata(unmerged);
            }
            return;
        }

        //caso de la primera vez
        BaikohData OriginalBdata = DataControl.Instance.UnpackBdata(originalData);
        BaikohData UnmergedBdata = DataControl.Instance.UnpackBdata(unmergedData);
        if (OriginalBdata == null && UnmergedBdata == null)
        {
            WillAbortCloudLoad = true;
            resolver.ChooseMetadata(original);
            return;
        }
        else if (OriginalBdata == null)
        {
            resolver.ChooseMetadata(unmerged);
            return;
        }
        else if (UnmergedBdata == null)
        {
            resolver.ChooseMetadata(original);
            return;
        }


        HadConflict = true;

        //canvas de elección por parte del usuario
        GameObject c = UnityEngine.Object.Instantiate(Resources.Load("CloudCanvas", typeof(GameObject))) as GameObject;
        // Kept across scene loads so the canvas stays up while the resolver waits for the user's
        // choice.
        UnityEngine.Object.DontDestroyOnLoad(c);

        //traer último tier de cada uno dependiendo de idioma
        int origTier = 0, unmergedTier = 0;
        // Tier for the current language: code 0 uses the top-level Tier, other codes search
        // LangData and stay 0 when that language is not present.
        int curLang = DataControl.Instance.GetLang();
        if (curLang.Equals(0))
        {
            origTier = OriginalBdata.Tier;
            unmergedTier = UnmergedBdata.Tier;
        }
        else
        {
            if (OriginalBdata.LangData != null)
            {
                for (int i = 0; i < OriginalBdata.LangData.Count; i++)
                {
                    if (OriginalBdata.LangData[i].lang.Equals(curLang))
                    {
                        origTier = OriginalBdata.LangData[i].tier;
                        break;
                    }
                }
            }
            if (UnmergedBdata.LangData != null)
            {
                for (int i = 0; i < UnmergedBdata.LangData.Count; i++)
                {
                    if (UnmergedBdata.LangData[i].lang.Equals(curLang))
                    {
                        unmergedTier = UnmergedBdata.LangData[i].tier;
                        break;
                    }
                }
            }
        }
        // Breadcrumbs mark in error reports when the choice canvas opens and closes.
        Bugsnag.LeaveBreadcrumb("Showing cloud canvas to resolve conflict");
        c.GetComponent<CloudSelect>().SetCloudSelectPanel(original.LastModifiedTimestamp, unmerged.LastModifiedTimestamp,
            origTier, unmergedTier, OriginalBdata.TotalScore, UnmergedBdata.TotalScore, ((int BtnSelected) =>
            {
                // Button 2 picks the unmerged version; any other button keeps the original
                // metadata.
                if (BtnSelected.Equals(2))
                {
                    resolver.ChooseMetadata(unmerged);
                }
                else
                {
                    resolver.ChooseMetadata(original);
                }
                Bugsnag.LeaveBreadcrumb("Closing cloud canvas to resolve conflict");
            }
            ));
    }

    void CloudSaveOpen(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // After a successful open, reading is skipped when the resolver cancelled the load;
        // otherwise the metadata is kept for a possible delete and its bytes are read.
        if (status == SavedGameRequestStatus.Success)
        {
            //si hubo resolución de conflicto
            if (WillAbortCloudLoad)
            {
                WillAbortCloudLoad = false;
                return;
            }

            gameMeta = game;
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, CloudSaveLoaded);
        }
        else
        {
            // handle error
        }
    }


    void CloudSaveLoaded(SavedGameRequestStatus status, byte[] data)
    {
        // Data shorter than 2 bytes counts as no save. After a conflict the user resolved, the
        // chosen bytes load straight away; otherwise the cloud copy is first compared with the
        // local stats.
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game.

            if (data == null || data.Length < 2)
            {
                return;
            }
            //si resolvió algún conflicto, sólo cargar inmediatamente la data que se puso a cargar
            if (HadConflict)
            {
                HadConflict = false;
                DataControl.Instance.LoadNewBinaryData(data);
            }
            else
            {
                BaikohData Bdata = DataControl.Instance.UnpackBdata(data);
               // The choice is offered only when the cloud copy is higher in TsGames, Crowns or
               // TmLost; otherwise the local data stays without asking. Example: local Crowns 4
               // and cloud Crowns 6 show the canvas.
               if (DataControl.Instance.TsGames < Bdata.TsGames || DataControl.Instance.Crowns < Bdata.Crowns  || DataControl.Instance.TmLost < Bdata.TmLost)
                {
                    //canvas de elección por parte del usuario
                    GameObject c = UnityEngine.Object.Instantiate(Resources.Load("CloudCanvas", typeof(GameObject))) as GameObject;
                    UnityEngine.Object.DontDestroyOnLoad(c);

                    int deviceTier=0, cloudTier=0;
                    int curLang = DataControl.Instance.GetLang();
                    if (curLang.Equals(0))
                    {
                        deviceTier = DataControl.Instance.Tier;
                        cloudTier = Bdata.Tier;
                    }
                    else {
                        deviceTier = DataControl.Instance.CurLangScores==null?0:DataControl.Instance.CurLangScores.tier;
                        if (Bdata.LangData != null)
                        {
                            for (int i = 0; i < Bdata.LangData.Count; i++)
                            {
                                if (Bdata.LangData[i].lang.Equals(curLang))
                                {
                                    cloudTier = Bdata.LangData[i].tier;
                                    break;
                                }
                            }
                        }
                    }

                    Bugsnag.LeaveBreadcrumb("Showing cloud canvas");
                    // The device side has no save timestamp, so a default DateTime is passed.
                    // Button 2 loads the cloud data; any other choice deletes the opened cloud
                    // save and drops its metadata.
                    c.GetComponent<CloudSelect>().SetCloudSelectPanel(new DateTime(), gameMeta.LastModifiedTimestamp, 
                        deviceTier, cloudTier,
                        DataControl.Instance.TotalScore, Bdata.TotalScore, ((int BtnSelected) =>
                    {
                        if (BtnSelected.Equals(2))
                        {
                            DataControl.Instance.LoadNewData(Bdata);
                        }
                        else
                        {
                            //delete metadata pendingToDelete asignado
                            if (gameMeta != null)
                            {
                                PlayGamesPlatform.Instance.SavedGame.Delete(gameMeta);
                                gameMeta = null;
                            }
                        }
                        Bugsnag.LeaveBreadcrumb("Closing cloud canvas");
                        }
                    ));
                }
            }
        }
        else
        {
            // handle error
        }
    }

    public void ShowSaveUI()
    {
        // Shows the Play Games save picker with up to 4 saves, creation off and deletion on.
        PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI("Select saved game to load",
                4, false, true, SavedGameSelected);
    }

    public void SavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        // Any pick reopens the FileName slot for reading; Saving is cleared so SavedGameOpened
        // reads rather than writes.
        if (status == SelectUIStatus.SavedGameSelected)
        {
            Saving = false;
            PlayGamesPlatform.Instance.SavedGame.OpenWithManualConflictResolution(FileName, DataSource.ReadCacheOrNetwork,
                false, ConflictResolver, SavedGameOpened);
        }
        else
        {
            // handle cancel or error
        }
    }

    /// <summary>
    /// <para>Lee la data en la nube que está puesta</para>
    /// </summary>
    public void LoadFromCloud()
    {
            // Reads the cloud save into DataControl through SavedGameOpened and SavedGameLoaded;
            // it does nothing when saving is not allowed or the player is signed out.
            if (!SaveAllowed)
            {
                return;
            }
            if (IsAuthenticated())
            {
                Saving = false;
                PlayGamesPlatform.Instance.SavedGame.OpenWithManualConflictResolution(FileName, DataSource.ReadCacheOrNetwork,
                    false, ConflictResolver, SavedGameOpened);
            }
    }

    /// <summary>
    /// <para>Guardar en la nube</para>
    /// </summary>
    public void SaveToCloud()
    {
        if (!SaveAllowed)
        {
            return;
        }
        if (IsAuthenticated())
        {
            // Saving is set before opening, so SavedGameOpened commits the local data instead of
            // reading.
            Saving = true;
            PlayGamesPlatform.Instance.SavedGame.OpenWithManualConflictResolution(FileName, DataSource.ReadCacheOrNetwork,
                false, ConflictResolver, SavedGameOpened);
        }
    }


    void ConflictResolver(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData,
                        ISavedGameMetadata unmerged, byte[] unmergedData)
    {
        // Used without prefetched data, so only timestamps decide: a strictly newer original wins,
        // and a tie picks the unmerged version.
        if (original.LastModifiedTimestamp > unmerged.LastModifiedTimestamp)
        {
            resolver.ChooseMetadata(original);
        }
        else
        {
            resolver.ChooseMetadata(unmerged);
        }
    }

    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // Saving picks the branch. A write serialises DataControl, skips an empty result, and
            // commits with a description stamped with the current UTC time.
            if (Saving)
            {
                byte[] bdata = DataControl.Instance.BdataToArray();
                if (bdata.Length < 1)
                {
                    return;
                }
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                builder = builder
                        .WithUpdatedDescription("Saved Game at " + DateTime.UtcNow);
                SavedGameMetadataUpdate updatedMetadata = builder.Build();
                PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, updatedMetadata, bdata, SavedGameWritten);
            }
            else
            {
                PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
        else
        {

            // handle error
        }
    }


    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle reading or writing of saved game.

            if (data == null || data.Length < 2)
            {
                return;
            }
            // Cloud bytes load into DataControl only when there are at least 2 of them.
            DataControl.Instance.LoadNewBinaryData(data);
        }
        else
        {
            // handle error
        }
    }
    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // The write result is not acted on in either branch.
        if (status == SavedGameRequestStatus.Success)
        {
        }
        else
        {
            // handle error
        }
    }

    /// <summary>
    /// Moves the player's cached entry up after a better solo score. The new row goes before the
    /// first row with a lower score; its name comes from row MyNewIndex, the old rank clamped to
    /// 1..row count, and the row that old entry shifted to is removed, so the list keeps its
    /// length. Example: scores 100, 90, 80, 70, 60 with rank 5 and a new 85 insert at index 2,
    /// remove index 5, and set rank 3.
    /// </summary>
    private void UpdateCachedLeaderboard()
    {
        if (LeaderboardReturnData == null || LeaderboardReturnData.Count < 1 || MyCachedScore <= 0)
        {
            return;
        }
        int MyNewIndex = MyCachedRank > 11 ? 11 : MyCachedRank;
        for (int i = 0; i < LeaderboardReturnData.Count; i++)
        {
            if (MyCachedScore > LeaderboardReturnData[i].score)
            {
                if (MyNewIndex < 1)
                {
                    MyNewIndex = 1;
                }
                else if (MyNewIndex > LeaderboardReturnData.Count)
                {
                    MyNewIndex = LeaderboardReturnData.Count;
                }
                LeaderboardData FillLeaderboard = new LeaderboardData();

                FillLeaderboard.name = LeaderboardReturnData[MyNewIndex - 1].name;
                FillLeaderboard.score = MyCachedScore;
                LeaderboardReturnData.Insert(i, FillLeaderboard);
                LeaderboardReturnData.RemoveAt(MyNewIndex);

                MyCachedRank = i+1;
                break;
            }
        }
    }

    /// <summary>
    /// Reports each mapped achievement whose ID is still locked on Play Games and whose local
    /// condition in ShouldAchievementBeUnlocked holds.
    /// </summary>
    private void TryUnlockAchievements(List<string> achievements)
    {
        if (AchievementsID == null)
        {
            GenerateAchievementsIDs();
        }
        foreach (KeyValuePair<int, string> thisAchie in AchievementsID) {
            if (achievements.Contains(thisAchie.Value) && ShouldAchievementBeUnlocked(thisAchie.Key)) {
                ReportAchievement(thisAchie.Key);
            }
        }
    }

    private void GenerateAchievementsIDs()
    {
        // Code 13 has no entry, so reporting or unlocking it does nothing.
        AchievementsID = new Dictionary<int, string>();
        AchievementsID.Add(1, "ACHIEVEMENT_ID_1");
        AchievementsID.Add(2, "ACHIEVEMENT_ID_2");
        AchievementsID.Add(3, "ACHIEVEMENT_ID_3");
        AchievementsID.Add(4, "ACHIEVEMENT_ID_4");
        AchievementsID.Add(5, "ACHIEVEMENT_ID_5");
        AchievementsID.Add(6, "ACHIEVEMENT_ID_6");
        AchievementsID.Add(7, "ACHIEVEMENT_ID_7");
        AchievementsID.Add(8, "ACHIEVEMENT_ID_8");
        AchievementsID.Add(9, "ACHIEVEMENT_ID_9");
        AchievementsID.Add(10, "ACHIEVEMENT_ID_10");
        AchievementsID.Add(11, "ACHIEVEMENT_ID_11");
        AchievementsID.Add(12, "ACHIEVEMENT_ID_12");
        AchievementsID.Add(14, "ACHIEVEMENT_ID_14");
        AchievementsID.Add(15, "ACHIEVEMENT_ID_15");
        AchievementsID.Add(16, "ACHIEVEMENT_ID_16");
        AchievementsID.Add(17, "ACHIEVEMENT_ID_17");
        AchievementsID.Add(18, "ACHIEVEMENT_ID_18");
        AchievementsID.Add(100, "ACHIEVEMENT_ID_100");
    }

    public bool ShouldAchievementBeUnlocked(int a)
    {
        // The thresholds are strict comparisons, so TotalTiles must reach 500 for code 1, and
        // GetBestScore must reach 400, 800 and 5000 for codes 16, 14 and 100. Any code without a
        // case, 13 included, returns false.
        bool shouldUnlock = false;
        switch(a){
            case 1:
                if (DataControl.Instance.TotalTiles > 499)
                {
                    shouldUnlock = true;
                }
                break;
            case 2:
                if (DataControl.Instance.GetBestWordLength() > 7){
                    shouldUnlock = true;
                }
                break;
            case 3:
                if (DataControl.Instance.TotalTraps > 19){
                    shouldUnlock = true;
                }
                break;
            case 4:
                if (DataControl.Instance.TotalWords > 199){
                    shouldUnlock = true;
                }
                break;
            case 5:
                if (DataControl.Instance.TsGames>0){
                    shouldUnlock = true;
                }
                break;
            case 6:
                if (DataControl.Instance.TmTraps > 29){
                    shouldUnlock = true;
                }
                break;
            case 7:
                if (DataControl.Instance.GotLucky){
                    shouldUnlock = true;
                }
                break;
            case 8:
                if ( DataControl.Instance.CoinScore > 49){
                    shouldUnlock = true;
                }
                break;
            case 9:
                if (DataControl.Instance.Healed > 31){
                    shouldUnlock = true;
                }
                break;
            case 10:
                if (DataControl.Instance.Chomped > 99){
                    shouldUnlock = true;
                }
                break;
            case 11:
                if (DataControl.Instance.Shot > 99){
                    shouldUnlock = true;
                }
                break;
            case 12:
                if (DataControl.Instance.GotBrass){
                    shouldUnlock = true;
                }
                break;
            case 14:
                if (DataControl.Instance.GetBestScore() > 799){
                    shouldUnlock = true;
                }
                break;
            case 15:
                if (DataControl.Instance.Crowns > 9){
                    shouldUnlock = true;
                }
                break;
            case 16:
                if (DataControl.Instance.GetBestScore() > 399){
                    shouldUnlock = true;
                }
                break;
            case 17:
                if (DataControl.Instance.GotPinball){
                    shouldUnlock = true;
                }
                break;
            case 18:
                if (DataControl.Instance.TmBetB > 199){
                    shouldUnlock = true;
                }
                break;
            case 100:
                if (DataControl.Instance.GetBestScore() > 4999){
                    shouldUnlock = true;
                }
                break;
        }

        return shouldUnlock;
    }

    public int GetGameVariation()
    {
        return gameVariation;
    }
    public string GetMyName()
    {
        // Null when Play Games is unsupported or the player is not signed in.
        if (!PlayGamesSupported || !PlayGamesPlatform.Instance.localUser.authenticated)
        {
            return null;
        }
        return PlayGamesPlatform.Instance.localUser.userName;
    }

    public bool RoomIsFriendmatch()
    {
        return RoomIsInvitation;
    }
}
