using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Facebook.Unity;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Storage;
using UnityEngine;

// The game's server side over Firebase (auth, database, storage): versus rooms and messages, the friends
// list, and the downloads of word lists and string tables. A lazy singleton, like MultiplayerController.
//
// Database: users/<uid> {name, number, won, lost, friends/<uid>: games played together}; userNumbers/<number>:
// uid, the number other players type; presence/<uid>: true while that player's app runs; facebookIds/<Facebook
// id>: the player of that Facebook account; langFiles/<table>: the version of a string table in storage;
// suggestions/<lang>/<key>: a word; rooms/<variation>/<room> {p1, p2: the players' uids, p2 once one joins;
// left: the slot of the one who left}; msgs/<room>/<slot>/<key>: the messages of that slot's player, in order.
public class FirebaseManager
{
    static FirebaseManager _instance = null;

    /// <summary>
    /// Not thread-safe. It is only reached from main-thread code and Firebase callbacks run on it.
    /// </summary>
    public static FirebaseManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FirebaseManager();
            }
            return _instance;
        }
    }

    readonly FirebaseAuth auth;
    readonly DatabaseReference db;
    readonly FirebaseStorage storage;

    private FirebaseManager()
    {
        auth = FirebaseAuth.DefaultInstance;
        db = FirebaseDatabase.DefaultInstance.RootReference;
        storage = FirebaseStorage.DefaultInstance;
        // True once the Firebase services are taken.
        init = true;
    }

    #region MATCH
    public bool signedIn;
    public string myDisplayname;
    public long myUserNumber;
    public bool lostRoomConnection;
    public long currentOpponentUserNum;

    string uid, mySlot, opUid;
    bool signingIn, roomFull;
    DatabaseReference room, inbox, outbox;
    int search, callbacks;

    // Signs in through Google Play Games, else (no Play Games) through Facebook when logged in there; both answer
    // AuthWithToken. One account a player: the Facebook login is linked to it once signed in (LinkFacebook).
    public void TryRefreshConnection()
    {
        // While one sign-in is under way, another is not started.
        if (signedIn || signingIn) return;
        signingIn = true;
        MultiplayerController.Instance.GetAuthForFirebase();
    }

    public void AuthWithToken(string provider, string token)
    {
        if (string.IsNullOrEmpty(token))
        {
            // An empty Google token falls back to Facebook when logged in there. Otherwise the
            // attempt ends, and a later call may try again.
            if (provider == "g" && FB.IsLoggedIn) FacebookManager.instance.GetAuthForFirebase();
            else signingIn = false;
            return;
        }
        // "f" is Facebook. Any other provider is taken as Google.
        Credential credential = provider == "f" ? FacebookAuthProvider.GetCredential(token) : GoogleAuthProvider.GetCredential(token, null);
        auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(t =>
        {
            if (t.IsFaulted)
            {
                signingIn = false;
                return;
            }
            uid = t.Result.UserId;
            myDisplayname = t.Result.DisplayName;
            string number = null;
            // One number a player, given in turn: the transaction finds mine or takes the next.
            db.Child("userNumbers").RunTransaction(data =>
            {
                Dictionary<string, object> numbers = data.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
                // A player already in the list keeps their number. A new one gets 10001 plus the
                // count: with 3 taken, 10004. This only stays unique while no number is ever
                // removed.
                number = numbers.FirstOrDefault(n => uid.Equals(n.Value)).Key ?? (10001 + numbers.Count).ToString();
                numbers[number] = uid;
                data.Value = numbers;
                return TransactionResult.Success(data);
            }).ContinueWithOnMainThread(n =>
            {
                // This is cleared on failure too, so a later TryRefreshConnection can try again.
                // Only a player with a number counts as signed in.
                signingIn = false;
                if (n.IsFaulted) return;
                myUserNumber = long.Parse(number);
                db.Child("users").Child(uid).UpdateChildrenAsync(new Dictionary<string, object> { { "name", myDisplayname }, { "number", myUserNumber } });
                signedIn = true;
                FriendsSignedIn();
            });
        });
    }

    public void NewGame(int variation)
    {
        Search(variation, false);
    }

    // Searched as a variation.
    public void SearchGame(int variation)
    {
        Search(variation, false);
    }

    public void CreateNewRoom(int variation)
    {
        Search(variation, true);
    }

    // Takes the oldest open room of the variation, in a transaction, so that two players never take one room and
    // two who search at once do not both open one. With none open it opens one when asked to, else
    // MultiplayerController searches on. A search given up meanwhile (DisconnectMeFromRoom) leaves what it got.
    void Search(int variation, bool open)
    {
        // Every search gets a number. DisconnectMeFromRoom and later searches raise it, so an
        // older answer sees it is stale.
        int attempt = ++search;
        DatabaseReference rooms = db.Child("rooms").Child(variation.ToString());
        string key = null, creator = null;
        rooms.RunTransaction(data =>
        {
            Dictionary<string, object> all = data.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
            // The transaction can run again with fresher data, so an earlier run's pick is
            // dropped.
            key = creator = null;
            foreach (KeyValuePair<string, object> r in all)
            {
                // Each room is read as a dictionary with p1.
                Dictionary<string, object> players = (Dictionary<string, object>)r.Value;
                if (players.ContainsKey("p2")) continue;
                key = r.Key;
                creator = (string)players["p1"];
                players["p2"] = uid;
                break;
            }
            if (key == null && open)
            {
                // Push only makes a key locally. The room is written by this transaction.
                key = rooms.Push().Key;
                all[key] = new Dictionary<string, object> { { "p1", uid } };
            }
            data.Value = all;
            return TransactionResult.Success(data);
        }).ContinueWithOnMainThread(t =>
        {
            // A failed transaction gets no room, whatever a run picked.
            if (t.IsFaulted) key = null;
            if (key != null) Enter(rooms.Child(key), creator == null ? "p1" : "p2", creator);
            if (attempt != search)
            {
                if (key != null) Leave(false);
            }
            else if (t.IsFaulted) MultiplayerController.Instance.OnLeftRoom();
            else if (key == null) MultiplayerController.Instance.SearchWithNewMode();
            else if (creator != null) MultiplayerController.Instance.OnRoomConnected(true);
        });
    }

    public void Enter(DatabaseReference r, string slot, string opponent)
    {
        room = r;
        mySlot = slot;
        opUid = opponent;
        // An opener waits with no opponent until p2 appears.
        roomFull = opponent != null;
        DatabaseReference msgs = db.Child("msgs").Child(r.Key);
        outbox = msgs.Child(slot);
        inbox = msgs.Child(slot == "p1" ? "p2" : "p1");
        // If this app goes away, the room and its messages go with it.
        r.OnDisconnect().RemoveValue();
        msgs.OnDisconnect().RemoveValue();
        r.ValueChanged += RoomChanged;
        // ChildAdded also fires for each message already there, in key order.
        inbox.ChildAdded += MessageReceived;
    }

    DatabaseReference Detach()
    {
        DatabaseReference r = room;
        // A room must be set. Every caller checks for that first.
        room.ValueChanged -= RoomChanged;
        inbox.ChildAdded -= MessageReceived;
        room = inbox = outbox = null;
        return r;
    }

    // The last one out, or one alone in the room, removes it and its messages; else it is marked left, so that
    // the opponent hears.
    Task Leave(bool opLeft)
    {
        // Example: with the opponent gone (opLeft), or with nobody ever joined, the room is
        // removed rather than marked.
        bool last = opLeft || !roomFull;
        DatabaseReference r = Detach();
        // Marked with my slot, which the opponent's RoomChanged takes as the opponent leaving.
        if (!last) return r.Child("left").SetValueAsync(mySlot);
        // The messages are removed without waiting. The task returned is the room's removal.
        db.Child("msgs").Child(r.Key).RemoveValueAsync();
        return r.RemoveValueAsync();
    }

    void RoomChanged(object sender, ValueChangedEventArgs e)
    {
        DataSnapshot s = e.Snapshot;
        if (!s.Exists)
        {
            if (!roomFull) return;
            Detach();
            MultiplayerController.Instance.OpponentDestroyedRoom();
        }
        else if (!roomFull && s.HasChild("p2"))
        {
            roomFull = true;
            opUid = (string)s.Child("p2").Value;
            MultiplayerController.Instance.OnRoomConnected(true);
        }
        else if (s.HasChild("left") && !mySlot.Equals(s.Child("left").Value))
        {
            // Only the other slot's mark counts. My own is ignored.
            MultiplayerController.Instance.OpponentLeft();
        }
    }

    void MessageReceived(object sender, ChildChangedEventArgs e)
    {
        // A message written as an array comes back as a list.
        MultiplayerController.Instance.OnRealTimeMessageReceived((List<object>)e.Snapshot.Value);
    }

    public void DisconnectMeFromRoom(bool opLeft)
    {
        // Raising this makes a search still in flight stale, so its room is left when it comes
        // back.
        search++;
        if (room == null) MultiplayerController.Instance.OnLeftRoom();
        else Leave(opLeft).ContinueWithOnMainThread(t => MultiplayerController.Instance.OnLeftRoom());
    }

    public string GetCurRoomKey()
    {
        return room == null ? null : room.Key;
    }

    public string GetCurRoomKeyForAnalytics()
    {
        return GetCurRoomKey();
    }

    public void SendMessage(object[] message)
    {
        SendMessageWithCallback(message, null);
    }

    // Out of a room the message goes nowhere. The callback comes once it is stored, unless the scene it was
    // given in has gone since (ResetAllCallbacks).
    public void SendMessageWithCallback(object[] message, Action onSuccess)
    {
        if (outbox == null) return;
        // ResetAllCallbacks raises the counter, and then this callback is dropped.
        int set = callbacks;
        outbox.Push().SetValueAsync(message).ContinueWithOnMainThread(t =>
        {
            if (!t.IsFaulted && set == callbacks && onSuccess != null) onSuccess();
        });
    }

    public void ResetAllCallbacks()
    {
        callbacks++;
    }

    public void UpdateGamesOnUserData(bool won, int games)
    {
        // Without sign-in nothing is written. The count replaces the stored one.
        if (uid != null) db.Child("users").Child(uid).Child(won ? "won" : "lost").SetValueAsync(games);
    }

    // One more game with the opponent, when a friend (won: the caller's result, not kept).
    public void UpdateNumOfGamesWithFriend(bool won)
    {
        if (!currentOpponentIsInFriendlist || uid == null || opUid == null) return;
        db.Child("users").Child(uid).Child("friends").Child(opUid).RunTransaction(data =>
        {
            // No value yet counts as 0, so the first game writes 1.
            data.Value = Convert.ToInt64(data.Value ?? 0L) + 1;
            return TransactionResult.Success(data);
        });
    }
    #endregion

    #region FRIENDS
    public List<FriendReference> friendsReferences;
    public bool importedFriendsThisSession;
    public bool currentOpponentIsInFriendlist;
    Action<bool> importCallback;

    public string myUid { get { return uid; } }

    // Signed in: online while the app runs (presence/<uid>), my friends' presence followed, invitations heard.
    void FriendsSignedIn()
    {
        DatabaseReference me = db.Child("presence").Child(uid);
        FirebaseDatabase.DefaultInstance.GetReference(".info/connected").ValueChanged += (s, e) =>
        {
            // This fires on every reconnect. The server drops the disconnect handler when the
            // connection goes, so it is set again along with presence.
            if (e.DatabaseError != null || !true.Equals(e.Snapshot.Value)) return;
            me.OnDisconnect().RemoveValue();
            me.SetValueAsync(true);
        };
        // The whole presence node is watched. Each change is compared against the friends list.
        db.Child("presence").ValueChanged += PresenceChanged;
        FirebaseFriendMatch.Instance.ListenForInvitations(uid);
        if (FB.IsLoggedIn) LinkFacebook();
        GetFriendList(null);
    }

    // The same FriendReference objects the list shows change, and the list is told; a friend who comes online
    // is shown on the invitation bar.
    void PresenceChanged(object sender, ValueChangedEventArgs e)
    {
        if (friendsReferences == null) return;
        foreach (FriendReference f in friendsReferences)
        {
            bool online = e.Snapshot.HasChild(f.GetFriendId());
            // Only a change of presence is reported.
            if (online == f.presenceAsBool) continue;
            f.SetPrescence(online ? "Online" : "Offline");
            // The main camera carries the menu only in the versus menu, so elsewhere this is null.
            VersusMenuManager menu = Camera.main.GetComponent<VersusMenuManager>();
            if (menu != null) menu.FriendList.FriendPresenceChanged(f.GetFriendId(), f.GetPrescence());
            if (online) FirebaseFriendMatch.Instance.Bar.FriendIsOnline(f);
        }
    }

    public void GetFriendList(Action<List<FriendReference>> callback)
    {
        if (!signedIn)
        {
            if (callback != null) callback(null);
            return;
        }
        db.Child("users").Child(uid).Child("friends").GetValueAsync().ContinueWithOnMainThread(t =>
        {
            // Null marks a failed read. No friends gives an empty list.
            Dictionary<string, object> games = t.IsFaulted ? null : t.Result.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
            (t.IsFaulted ? Task.FromException<FriendReference[]>(t.Exception) : Task.WhenAll(games.Select(g => Friend(g.Key, g.Value)))).ContinueWithOnMainThread(f =>
            {
                // The list is replaced only on success. The callback gets null on failure.
                if (!f.IsFaulted) friendsReferences = f.Result.ToList();
                if (callback != null) callback(f.IsFaulted ? null : friendsReferences);
            });
        });
    }

    // A friend as the list shows it: users/<id> and presence/<id>.
    Task<FriendReference> Friend(string id, object games)
    {
        // Either read failing makes t.Result throw, so this friend's task faults, and the whole
        // list fails with it.
        return Task.WhenAll(db.Child("users").Child(id).GetValueAsync(), db.Child("presence").Child(id).GetValueAsync()).ContinueWith(t =>
        {
            DataSnapshot user = t.Result[0];
            // Convert.ToInt64 of a missing value gives 0, so an absent number, won or lost reads
            // as 0.
            return new FriendReference(id, (string)user.Child("name").Value, Convert.ToInt64(user.Child("number").Value), t.Result[1].Exists, games.ToString())
            {
                won = Convert.ToInt64(user.Child("won").Value),
                lost = Convert.ToInt64(user.Child("lost").Value)
            };
        }, TaskContinuationOptions.ExecuteSynchronously);
    }

    // Into users/<me>/friends, keeping the games played with those already there.
    Task AddFriends(IEnumerable<string> ids)
    {
        return db.Child("users").Child(uid).Child("friends").RunTransaction(data =>
        {
            Dictionary<string, object> friends = data.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
            foreach (string id in ids)
                if (!friends.ContainsKey(id)) friends[id] = 0L;
            data.Value = friends;
            return TransactionResult.Success(data);
        });
    }

    void AddFriend(string id, Action<FriendReference> callback)
    {
        AddFriends(new[] { id }).ContinueWithOnMainThread(a =>
        {
            if (a.IsFaulted)
            {
                callback(null);
                return;
            }
            Friend(id, 0L).ContinueWithOnMainThread(t =>
            {
                // A list not loaded yet is left alone. GetFriendList will read the new friend with
                // the rest.
                if (!t.IsFaulted && friendsReferences != null) friendsReferences.Add(t.Result);
                callback(t.IsFaulted ? null : t.Result);
            });
        });
    }

    // The number another player typed (userNumbers/<number>); none, or mine, is no friend.
    public void AddFriendFromNumber(int number, Action<FriendReference> callback)
    {
        if (!signedIn)
        {
            callback(null);
            return;
        }
        db.Child("userNumbers").Child(number.ToString()).GetValueAsync().ContinueWithOnMainThread(t =>
        {
            string id = t.IsFaulted ? null : t.Result.Value as string;
            // A number with no player, or my own number, adds nobody.
            if (id == null || id == uid) callback(null);
            else AddFriend(id, callback);
        });
    }

    public void AddFriendAtMidGame(Action<bool> callback)
    {
        if (!signedIn || opUid == null)
        {
            callback(false);
            return;
        }
        AddFriend(opUid, f =>
        {
            currentOpponentIsInFriendlist = f != null;
            callback(f != null);
        });
    }

    public void DeleteFriendsFromList(List<string> friendIds, Action<bool> callback)
    {
        // Setting children to null removes them, all in one update.
        db.Child("users").Child(uid).Child("friends").UpdateChildrenAsync(friendIds.ToDictionary(id => id, id => (object)null)).ContinueWithOnMainThread(t =>
        {
            if (!t.IsFaulted) friendsReferences.RemoveAll(f => friendIds.Contains(f.GetFriendId()));
            callback(!t.IsFaulted);
        });
    }

    // Facebook finds the friends who play (FacebookManager.RequestBaikohFriends, logging in when needed), then
    // CheckFacebookFriendsOnDB.
    public void StartImportingFacebookFriends(Action<bool> callback)
    {
        importCallback = callback;
        FacebookManager.instance.RequestBaikohFriends();
    }

    // facebookIds/<Facebook id>: the player of that Facebook account, so that friends find them; and the Facebook
    // login linked to the account, so that a sign-in through it comes here (refused when linked already).
    void LinkFacebook()
    {
        db.Child("facebookIds").Child(FacebookManager.instance.GetFacebookId()).SetValueAsync(uid);
        auth.CurrentUser.LinkWithCredentialAsync(FacebookAuthProvider.GetCredential(AccessToken.CurrentAccessToken.TokenString));
    }

    // The Facebook friends (null: not logged in) who have a player become friends; the list is read again.
    public void CheckFacebookFriendsOnDB(List<string> facebookIds)
    {
        if (facebookIds == null || !signedIn)
        {
            importCallback(false);
            return;
        }
        LinkFacebook();
        Task.WhenAll(facebookIds.Select(id => db.Child("facebookIds").Child(id).GetValueAsync())).ContinueWithOnMainThread(t =>
        {
            // A failed lookup passes its fault on. My own account is never added.
            Task added = t.IsFaulted ? t : AddFriends(t.Result.Where(p => p.Exists).Select(p => (string)p.Value).Where(id => id != uid).ToList());
            added.ContinueWithOnMainThread(a =>
            {
                if (a.IsFaulted) importCallback(false);
                else GetFriendList(list => importCallback(list != null));
            });
        });
    }

    public void CheckIfCurrentOpponentIsInFriendsList(bool fromHandshake)
    {
        // This reads false until the answer comes back.
        currentOpponentIsInFriendlist = false;
        if (opUid == null) return;
        db.Child("users").Child(uid).Child("friends").Child(opUid).GetValueAsync().ContinueWithOnMainThread(t =>
        {
            currentOpponentIsInFriendlist = !t.IsFaulted && t.Result.Exists;
        });
    }
    #endregion

    #region STORAGE AND SUGGESTIONS
    public bool init;

    // Into persistentDataPath, where DataControl looks for the word lists it downloaded.
    public void GetAssetFromStorage(string fileName)
    {
        storage.GetReference(fileName).GetFileAsync(Path.Combine(Application.persistentDataPath, fileName))
            .ContinueWithOnMainThread(t => DataControl.Instance.WordListDownloaded(!t.IsFaulted));
    }

    // A string table newer on the server (langFiles/<table>) than the device's is downloaded into
    // persistentDataPath and its version kept. Answers -1 failed, 0 up to date, 1 downloaded.
    public void CheckForLatestLangFile(string fileName, int localVer, Action<int> callback)
    {
        string table = Path.GetFileNameWithoutExtension(fileName);
        db.Child("langFiles").Child(table).GetValueAsync().ContinueWithOnMainThread(t =>
        {
            // A table with no version reads 0, so a device at 0 counts as up to date.
            int version = t.IsFaulted || !t.Result.Exists ? 0 : Convert.ToInt32(t.Result.Value);
            if (t.IsFaulted || version <= localVer)
            {
                callback(t.IsFaulted ? -1 : 0);
                return;
            }
            storage.GetReference(fileName).GetFileAsync(Path.Combine(Application.persistentDataPath, fileName)).ContinueWithOnMainThread(d =>
            {
                // For example, "FrLang.json" gives table "FrLang" and the key "localFrFileVer". It
                // is kept only after the file is in place.
                if (!d.IsFaulted) PlayerPrefs.SetInt("local" + table.Replace("Lang", "") + "FileVer", version);
                callback(d.IsFaulted ? -1 : 1);
            });
        });
    }

    public void WriteSuggestionsToDatabase(List<object> suggestions)
    {
        DatabaseReference words = db.Child("suggestions").Child(DataControl.Instance.GetLang().ToString());
        Dictionary<string, object> added = new Dictionary<string, object>();
        // Keys are made locally, and all words go in one write.
        foreach (object word in suggestions) added[words.Push().Key] = word;
        words.UpdateChildrenAsync(added).ContinueWithOnMainThread(t =>
        {
            if (!t.IsFaulted) DataControl.Instance.SendSuggestionsSuccess();
        });
    }
    #endregion
}
