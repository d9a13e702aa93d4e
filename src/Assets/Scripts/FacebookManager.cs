/*
 * Wraps the Facebook SDK in one scene-wide instance. It handles initialization, toggling login,
 * passing the access token to FirebaseManager, caching and posting the player's score, fetching
 * the app's top ten scores, requesting publish permission and collecting IDs of friends who use
 * the app. Every SDK call is asynchronous, so each public entry point stores a caller delegate or
 * script and a busy flag, and the matching callback clears the flag and reports back. A successful
 * post updates CachedHighscore and patches the cached leaderboard in place, so later leaderboard
 * requests are answered without a new query.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance whose Start runs. Later instances leave it unchanged.
    /// </summary>
    public static FacebookManager instance;
    public FbLoginBtnDelegate FbLoginCallback;
    public FbLoginBtnDelegate FbWritePermsCallback;

    /// <summary>
    /// CachedLeaderboard becomes true after the first successful fetch, and cached data is served
    /// from then on. FetchingLeaderboard stops a second query while one is in flight.
    /// </summary>
    private bool CachedLeaderboard, FetchingLeaderboard;
    /// <summary>
    /// One-based position of the player in LeaderboardReturnData. It is -1 when the player is not
    /// listed and 0 before any fetch.
    /// </summary>
    private int MyCachedRank;
    private string MyName;
    private string myToken;
    private List<LeaderboardData> LeaderboardReturnData;
    private List<string> BaikohFriendsIDs;

    /// <summary>
    /// -1 means "not yet known". FetchHighscore queries the server only while the value is
    /// negative, and TryPushScore fetches first in that case.
    /// </summary>
    private int CachedHighscore = -1;
    private bool Logging;
    /// <summary>
    /// Carries across the asynchronous fetch whether FetchedScore should continue into
    /// TryPushScore.
    /// </summary>
    private bool WillTryPush;
    private bool TriedFromMain;
    private int ScoreToPush;
    private bool AskingPerms; // Avoid multiple AskingPerms invocations
    private bool loadingFriendsIDs; // Avoid multiple RequestBaikohFriends invokations

    [HideInInspector] public LeaderboardsScript leaderboardScript;

    private void Start()
    {
        if (instance == null)
            instance = this;

        // Initializes the SDK once and activates the app afterwards. If another scene already
        // initialized it, activation happens directly.
        if (!FB.IsInitialized)
            FB.Init(InitCallback);
        else
            FB.ActivateApp();
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
            FB.ActivateApp();
    }

    #region FACEBOOK BASICS

    public bool IsLogged()
    {
        return FB.IsLoggedIn;
    }

    public delegate void FbLoginBtnDelegate(bool b);

    public void FacebookLogin(FbLoginBtnDelegate LD)
    {
        // Blocks re-entry until AuthCallback clears the flag, so repeated taps during a login
        // dialog are ignored.
        if (Logging)
            return;
        else
            Logging = true;

        FbLoginCallback = LD;

        // Works as a toggle. When logged out it opens the read-permission login. When logged in it
        // logs out at once, clears the token and reports false.
        if (!FB.IsLoggedIn)
        {
            var perms = new List<string>() { "public_profile", "user_friends" };
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }
        else
        {
            FB.LogOut();
            Logging = false;

            myToken = string.Empty;

            FbLoginCallback(false);
        }
    }

    private void AuthCallback(ILoginResult result)
    {
        Logging = false;

        // On success it stores the token, tells the caller, then fetches the server score. The
        // fetch may push a higher local best. Cancel or failure reports false.
        if (FB.IsLoggedIn)
        {
            myToken = result.AccessToken.TokenString;

            FbLoginCallback?.Invoke(true);
            FetchHighscore(false);

            Debug.Log("My facebook UserID: " + result.AccessToken.UserId);
        }
        else
        {
            FbLoginCallback?.Invoke(false);
        }
    }

    public void GetAuthForFirebase()
    {
        // Logs in first if needed, then routes to the bool overload, which passes the token or
        // null on failure.
        if (!IsLogged())
        {
            FacebookLogin(GetAuthForFirebase);
        }
        else
        {
            // myToken is set only by AuthCallback. A session that was already logged in at startup
            // therefore reads the token from the current access token.
            if (string.IsNullOrEmpty(myToken))
                myToken = AccessToken.CurrentAccessToken.TokenString;

            FirebaseManager.Instance.AuthWithToken("f", myToken);
        }
    }

    private void GetAuthForFirebase(bool LoginSuccess)
    {
        if (LoginSuccess)
            FirebaseManager.Instance.AuthWithToken("f", myToken);
        else
            FirebaseManager.Instance.AuthWithToken("f", null);
    }

    public string GetFacebookId()
    {
        AccessToken token = AccessToken.CurrentAccessToken;

        // Returns null when there is no current access token.
        return token != null ? token.UserId : null;
    }

    #endregion

    #region SCORES

    /// <summary>
    /// The flag is stored even when no query is sent because the score is already cached.
    /// </summary>
    private void FetchHighscore(bool Push)
    {
        WillTryPush = Push;

        if (CachedHighscore < 0)
            FB.API("/me/scores?fields=score,user", HttpMethod.GET, FetchedScore);
    }

    public void GetFbHighscoreAtStart()
    {
        // One-shot guard: only the first call in the app's lifetime can trigger the startup fetch.
        if (TriedFromMain)
        {
            return;
        }
        else
        {
            TriedFromMain = true;

            if (FB.IsLoggedIn)
                FetchHighscore(false);
        }
    }

    /// <summary>
    /// Parses the "/me/scores" reply. An empty data list means no score was ever posted, so the
    /// cache becomes 0 and the name falls back to "Me". Parse errors and failed requests leave the
    /// cache at -1.
    /// </summary>
    private void FetchedScore(IGraphResult MyScore)
    {
        if (!MyScore.Cancelled && string.IsNullOrEmpty(MyScore.Error))
        {
            FBscore deserialized = null;

            bool deserializeSuccess = false;

            try
            {
                deserialized = JsonConvert.DeserializeObject<FBscore>(MyScore.RawResult);
                deserializeSuccess = true;
            }
            catch
            {
                deserializeSuccess = false;
            }

            if (deserializeSuccess && deserialized != null && deserialized.data != null)
            {
                if (deserialized.data.Count > 0)
                {
                    CachedHighscore = deserialized.data[0].score;
                    MyName = deserialized.data[0].user.name != null ? deserialized.data[0].user.name : "Me";
                }

                else
                {
                    CachedHighscore = 0;
                    MyName = "Me";
                }

                // A pending push resumes through TryPushScore. Otherwise, a local best above the
                // server value is uploaded. For example, server 300 and local 450 posts 450.
                if (WillTryPush)
                {
                    WillTryPush = false;
                    TryPushScore();
                }
                else if (CachedHighscore < DataControl.Instance.GetBestScore(1))
                {
                    PushNewScore(DataControl.Instance.GetBestScore(1));
                }
            }
        }
    }

    #endregion

    #region SHARE

    private void ShareAfterLogin(bool b)
    {
        if (b)
            OpenShareDialog();
    }

    public void OpenShareDialog()
    {
        if (FB.IsLoggedIn)
            FB.ShareLink(new Uri("http://www.game-site.example/"), "I made " + DataControl.Instance.LastScore + " points on BAIKOH!", string.Empty, null, ShareCallback);
        else
            FacebookLogin(ShareAfterLogin);
    }

    private void ShareCallback(IShareResult result)
    {
    }

    #endregion

    #region SEND SCORE ARROW

    public void PushNewScore(int score)
    {
        // Clamps to 0..9,999,999. For example, 12,000,000 is sent as 9,999,999 and -5 as 0.
        if (score > 9999999)
            score = 9999999;
        else if (score < 0)
            score = 0;

        ScoreToPush = score;

        TryPushScore();
    }

    private void TryPushScore()
    {
        // Needs both login and publish permission. An unknown cached score triggers a fetch whose
        // callback returns here. The post is sent only when strictly higher, so a cached 500 with
        // a pending 480 does nothing.
        if (FB.IsLoggedIn && HasWritePerms())
        {
            if (CachedHighscore < 0)
            {
                FetchHighscore(true);
            }
            else if (ScoreToPush > CachedHighscore)
            {
                var _scoreToPost = new Dictionary<string, string>() { { "score", ScoreToPush.ToString() } };

                FB.API("/me/scores", HttpMethod.POST, PushScoresCallback, _scoreToPost);
            }
        }
    }

    private void PushScoresCallback(IGraphResult PushScoreCallback)
    {
        // Only a confirmed post updates the cache and patches the cached leaderboard.
        if (string.IsNullOrEmpty(PushScoreCallback.Error) && !PushScoreCallback.Cancelled)
        {
            CachedHighscore = ScoreToPush;
            UpdateCachedLeaderboard();
        }
    }

    #endregion

    #region LEADERBOARDS

    /// <summary>
    /// Serves cached data immediately when present. Otherwise it starts one query and remembers lb
    /// for the reply. A call made while a query is running is dropped, and that lb is not stored.
    /// </summary>
    public void GetSocialSocres(LeaderboardsScript lb)
    {
        if (FB.IsLoggedIn)
        {
            if (CachedLeaderboard)
            {
                lb.GetSocialLeaderboard(LeaderboardReturnData.ToArray(), MyCachedRank);
            }
            else if (!FetchingLeaderboard)
            {
                FetchingLeaderboard = true;
                leaderboardScript = lb;

                FB.API("/" + FB.AppId + "/scores?fields=score,user.limit(10)", HttpMethod.GET, RecieveSocialScores);
            }
        }
    }

    private void RecieveSocialScores(IGraphResult ScoreData)
    {
        if (ScoreData != null)
        {
            if (!ScoreData.Cancelled && string.IsNullOrEmpty(ScoreData.Error))
            {
                FBscore deserialized = null;

                try
                {
                    deserialized = JsonConvert.DeserializeObject<FBscore>(ScoreData.RawResult);
                }
                catch
                {
                }

                if (deserialized != null && deserialized.data != null)
                {
                    LeaderboardReturnData = new List<LeaderboardData>();
                    LeaderboardData dataEntry = new LeaderboardData();

                    // Rank uses the raw index i, including entries skipped for a null user. If the
                    // player's entry is the third returned item, the rank is 3.
                    MyCachedRank = -1;
                    for (int i = 0; i < deserialized.data.Count; i++)
                    {
                        if (deserialized.data[i].user != null)
                        {
                            dataEntry.name = deserialized.data[i].user.name;
                            dataEntry.score = deserialized.data[i].score;

                            LeaderboardReturnData.Add(dataEntry);

                            if (deserialized.data[i].user.id == AccessToken.CurrentAccessToken.UserId)
                                MyCachedRank = i + 1;
                        }
                    }

                    CachedLeaderboard = true;

                    if (leaderboardScript != null)
                        leaderboardScript.GetSocialLeaderboard(LeaderboardReturnData.ToArray(), MyCachedRank);
                }
            }
        }

        // Cleared on every outcome so a later call can retry.
        FetchingLeaderboard = false;
    }

    #endregion

    #region WRITE PERMISSIONS

    /// <summary>
    /// AskingPerms blocks overlapping requests. A logged-out player first goes through
    /// read-permission login, then publish permission.
    /// </summary>
    public void AskForWritePerms(FbLoginBtnDelegate WD)
    {
        if (AskingPerms)
            return;
        else
            AskingPerms = true;

        FbWritePermsCallback = WD;

        if (FB.IsLoggedIn)
        {
            var perms = new List<string>() { "publish_actions" };
            FB.LogInWithPublishPermissions(perms, WritePermsCallback);
        }
        else
        {
            var perms = new List<string>() { "public_profile", "user_friends" };
            FB.LogInWithReadPermissions(perms, ConcatPermsCallback);
        }
    }

    /// <summary>
    /// After a successful read login it fetches the score and, one second later, opens the
    /// publish-permission login through ConcatWritePerms.
    /// </summary>
    private void ConcatPermsCallback(ILoginResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            AskingPerms = false;
            if (FbWritePermsCallback != null)
                FbWritePermsCallback(false);
        }
        else
        {
            if (FB.IsLoggedIn)
            {
                FetchHighscore(false);
                Invoke("ConcatWritePerms", 1f);
            }
            else
            {
                if (FbWritePermsCallback != null)
                    FbWritePermsCallback(false);
            }
        }
    }

    private void ConcatWritePerms()
    {
        var perms = new List<string>() { "publish_actions" };
        FB.LogInWithPublishPermissions(perms, WritePermsCallback);
    }

    /// <summary>
    /// The result is judged by the token's permissions rather than by the login result, so a dialog
    /// that grants nothing reports false.
    /// </summary>
    private void WritePermsCallback(ILoginResult result)
    {
        AskingPerms = false;
        if (HasWritePerms())
        {
            if (FbWritePermsCallback != null)
                FbWritePermsCallback(true);
        }
        else
        {
            if (FbWritePermsCallback != null)
                FbWritePermsCallback(false);
        }
    }

    public bool HasWritePerms()
    {
        if (FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
            return true;
        else
            return false;
    }

    #endregion

    // COMPLETE CACHED LEADERBOARD //
    
    private void UpdateCachedLeaderboard()
    {
        // Inserts the player's new score before the first lower entry and removes the old entry.
        // For example, with the player at rank 3 and an insert at index 0, the old entry shifts to
        // index 3 (= MyCachedRank), is removed there, and the rank becomes 1. Nothing changes when
        // no entry is lower.
        if (LeaderboardReturnData == null)
            return;

        for (int i = 0; i < LeaderboardReturnData.Count; i++)
        {
            if (CachedHighscore > LeaderboardReturnData[i].score)
            {
                LeaderboardData dataEntry = new LeaderboardData();
                dataEntry.name = MyName;
                dataEntry.score = CachedHighscore;

                LeaderboardReturnData.Insert(i, dataEntry);

                if (MyCachedRank > 0)
                    LeaderboardReturnData.RemoveAt(MyCachedRank);
                MyCachedRank = i + 1;

                break;
            }
        }
    }

    // FRIEND LISTS  //

    public void RequestBaikohFriends()
    {
        // loadingFriendsIDs stays set until SendLoadedFriendsIDs clears it, so overlapping
        // requests are ignored.
        if (loadingFriendsIDs)
            return;
        else
            loadingFriendsIDs = true;
        
        if (!FB.IsLoggedIn)
            FacebookLogin(RequestFbFriendsAfterLogin);
        else
            RequestFbFriendsAfterLogin(true);
    }

    private void RequestFbFriendsAfterLogin(bool IsLogged)
    {
        // The list is reset only here, so pages fetched later accumulate into it.
        if (BaikohFriendsIDs == null)
        {
            BaikohFriendsIDs = new List<string>();
        }
        else
        {
            BaikohFriendsIDs.Clear();
        }

        if (IsLogged)
            FB.API("/" + FB.AppId + "?fields=context.fields(friends_using_app)", HttpMethod.GET, RecieveBaikohFriendsIDs);
        else
            SendLoadedFriendsIDs();
    }

    /// <summary>
    /// Requests the next page after the given cursor. An empty cursor ends the collection.
    /// </summary>
    private void RequestFbFriendsWithPagination(string pageIndex)
    {
        if (!string.IsNullOrEmpty(pageIndex))
        {
            FB.API("/" + FB.AppId + "?fields=context.fields(friends_using_app.after(" + pageIndex + "))", HttpMethod.GET, RecieveBaikohFriendsIDs);
        }
        else
        {
            SendLoadedFriendsIDs();
        }
    }

    // DATA DEFINITION
    [Serializable]
    public class AgeRange
    {
        public AgeRange()
        {
        }

        public int min { get; set; }

        public int max { get; set; }
    }

    /// <summary>
    /// Json.NET shapes for Graph replies: FBscore → FBdata → FBuser for scores, and
    /// BaikohFriendsResult → Context → FriendsUsingApp → Paging → Cursors for friends.
    /// </summary>
    [Serializable]
    public class FBuser
    {
        public FBuser()
        {
        }

        public string name { get; set; }

        public string id { get; set; }

        public string gender { get; set; }

        public AgeRange age_range { get; set; }
    }

    [Serializable]
    public class FBdata
    {
        public FBdata()
        {
        }

        public int score { get; set; }

        public FBuser user { get; set; }
    }

    [Serializable]
    public class FBscore
    {
        public FBscore()
        {
        }

        public List<FBdata> data { get; set; }
    }

    [Serializable]
    public class BaikohFriendsResult
    {
        public BaikohFriendsResult()
        {
        }

        public Context context { get; set; }

        public string id { get; set; }
    }

    [Serializable]
    public class Context
    {
        public Context()
        {
        }

        public FriendsUsingApp friends_using_app { get; set; }

        public string id { get; set; }
    }

    [Serializable]
    public class FriendsUsingApp
    {
        public FriendsUsingApp()
        {
        }

        public List<FBuser> data { get; set; }

        public Paging paging { get; set; }

        public Summary summary { get; set; }
    }

    [Serializable]
    public class Paging
    {
        public Paging()
        {
        }

        public string next { get; set; }

        public Cursors cursors { get; set; }
    }

    [Serializable]
    public class Cursors
    {
        public Cursors()
        {
        }

        public string before { get; set; }

        public string after { get; set; }
    }

    [Serializable]
    public class Summary
    {
        public Summary()
        {
        }

        public int total_count { get; set; }
    }

    /// <summary>
    /// Adds each friend's id from one page. It follows the "after" cursor while the page has a next
    /// link, and otherwise hands the list on. Cancelled or failed replies are reported to Bugsnag
    /// when an error text exists.
    /// </summary>
    private void RecieveBaikohFriendsIDs(IGraphResult FriendsData)
    {
        if (FriendsData != null)
        {
            if (!FriendsData.Cancelled && string.IsNullOrEmpty(FriendsData.Error))
            {
                BaikohFriendsResult deserialized = null;

                try
                {
                    deserialized = JsonConvert.DeserializeObject<BaikohFriendsResult>(FriendsData.RawResult);
                }
                catch (Exception ex)
                {
                    Bugsnag.Notify(ex);
                    SendLoadedFriendsIDs();
                }

                if (deserialized != null)
                {
                    List<FBuser> FriendsUsingAppData = null;

                    try
                    {
                        // Any missing level in context.friends_using_app throws here. The
                        // exception is caught, so FriendsUsingAppData stays null.
                        FriendsUsingAppData = deserialized.context.friends_using_app.data;
                    }
                    catch (Exception ex)
                    {
                        Bugsnag.Notify(ex);
                    }

                    if (FriendsUsingAppData != null)
                    {
                        if (FriendsUsingAppData.Count > 0)
                        {
                            for (int i = 0; i < FriendsUsingAppData.Count; i++)
                            {
                                BaikohFriendsIDs.Add(FriendsUsingAppData[i].id);
                            }
                        }

                        if (deserialized.context.friends_using_app.paging != null && deserialized.context.friends_using_app.paging.cursors != null && !string.IsNullOrEmpty(deserialized.context.friends_using_app.paging.next))
                        {
                            RequestFbFriendsWithPagination(deserialized.context.friends_using_app.paging.cursors.after);
                        }
                        else
                        {
                            SendLoadedFriendsIDs();
                        }
                    }
                    else
                    {
                        SendLoadedFriendsIDs();
                    }
                }
                else
                {
                    SendLoadedFriendsIDs();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(FriendsData.Error))
                {
                    Bugsnag.Notify(new Exception(FriendsData.Error));
                }

                SendLoadedFriendsIDs();
            }
        }
        else
        {
            SendLoadedFriendsIDs();
        }
    }

    /// <summary>
    /// Passes null when not logged in and the collected list otherwise. The list may be empty.
    /// </summary>
    private void SendLoadedFriendsIDs()
    {
        loadingFriendsIDs = false;

        if (!FB.IsLoggedIn)
        {
            Debug.Log("Could not login to Facebook, no friends' IDs retrieved.");
            FirebaseManager.Instance.CheckFacebookFriendsOnDB(null);
        }
        else
        {
            Debug.Log("Recieved " + BaikohFriendsIDs.Count + " friends' IDs, sending to FirebaseManager.");
            FirebaseManager.Instance.CheckFacebookFriendsOnDB(BaikohFriendsIDs);
        }
    }
}
