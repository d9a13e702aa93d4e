using System;
using System.Collections.Generic;

// The game's server side over Firebase (auth, database, storage): versus rooms and messages, the friends
// list, and the downloads of word lists and string tables. A lazy singleton, like MultiplayerController.
public class FirebaseManager
{
    static FirebaseManager _instance = null;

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

    #region MATCH (#9)
    public string myDisplayname; // TODO(#9)
    public long myUserNumber; // TODO(#9)
    public bool lostRoomConnection; // TODO(#9)

    public void AuthWithToken(string provider, string token) { } // TODO(#9)
    public void NewGame(int variation) { } // TODO(#9)
    public void SearchGame(int modeIndex) { } // TODO(#9)
    public void CreateNewRoom(int variation) { } // TODO(#9)
    public void DisconnectMeFromRoom(bool opLeft) { } // TODO(#9)
    public string GetCurRoomKey() { return null; } // TODO(#9)
    public string GetCurRoomKeyForAnalytics() { return null; } // TODO(#9)
    public void SendMessage(object[] message) { } // TODO(#9)
    public void SendMessageWithCallback(object[] message, Action onSuccess) { } // TODO(#9)
    public void ResetAllCallbacks() { } // TODO(#9)
    public void TryRefreshConnection() { } // TODO(#9)
    public void UpdateGamesOnUserData(bool won, int games) { } // TODO(#9)
    #endregion

    #region FRIENDS (#10)
    public bool signedIn; // TODO(#10)
    public List<FriendReference> friendsReferences; // TODO(#10)
    public bool importedFriendsThisSession; // TODO(#10)
    public long currentOpponentUserNum; // TODO(#10)
    public bool currentOpponentIsInFriendlist; // TODO(#10)

    public void GetFriendList(Action<List<FriendReference>> callback) { } // TODO(#10)
    public void AddFriendFromNumber(int number, Action<FriendReference> callback) { } // TODO(#10)
    public void DeleteFriendsFromList(List<string> friendIds, Action<bool> callback) { } // TODO(#10)
    public void StartImportingFacebookFriends(Action<bool> callback) { } // TODO(#10)
    public void CheckFacebookFriendsOnDB(List<string> facebookIds) { } // TODO(#10)
    public void CheckIfCurrentOpponentIsInFriendsList(bool fromHandshake) { } // TODO(#10)
    public void AddFriendAtMidGame(Action<bool> callback) { } // TODO(#10)
    public void UpdateNumOfGamesWithFriend(bool won) { } // TODO(#10)
    #endregion

    #region STORAGE AND SUGGESTIONS (#13)
    public bool init; // TODO(#13)

    public void GetAssetFromStorage(string fileName) { } // TODO(#13)
    public void CheckForLatestLangFile(string fileName, int localVer, Action<int> callback) { } // TODO(#13)
    public void WriteSuggestionsToDatabase(List<object> suggestions) { } // TODO(#13)
    #endregion
}
