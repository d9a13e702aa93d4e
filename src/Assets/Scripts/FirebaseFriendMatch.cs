using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine.SceneManagement;

// Versus rooms between friends over Firebase: invitations sent and received, rooms created from the friend
// list or in the background. A lazy singleton, like MultiplayerController. Once both are in, the room is
// FirebaseManager's, as any match (messages, leaving).
//
// Database: friendRooms/<room> {p1, p2: the players' uids, p2 once the friend joins; rejected: the RejectReason
// of a friend who said no}; invitations/<uid>/<room> {name}: a player's invitations, until answered or cancelled.
public class FirebaseFriendMatch
{
    /// <summary>
    /// One invitation as the bar shows it: the room to join and the name of the friend who sent it.
    /// </summary>
    public class Invitation
    {
        public string friendName;
        public string roomKey;
    }

    static FirebaseFriendMatch _instance = null;

    /// <summary>
    /// Not thread-safe. It is only reached from Firebase callbacks run on the main thread and from
    /// Unity code.
    /// </summary>
    public static FirebaseFriendMatch Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FirebaseFriendMatch();
            }
            return _instance;
        }
    }

    public bool createInBackground;

    readonly DatabaseReference db = FirebaseDatabase.DefaultInstance.RootReference;
    /// <summary>
    /// Room keys already given to the bar. Nothing is ever removed, so a key is shown at most once
    /// a session, even if it comes back.
    /// </summary>
    readonly HashSet<string> seen = new HashSet<string>();
    DatabaseReference room, invitation; // the room I made and its invitation, until the friend answers
    string acceptedKey; // accepted out of the versus menu: joined there

    // The bar, on the DataControl object that keeps itself across scenes.
    public InvitationBarScript Bar
    {
        get { return DataControl.Instance.GetComponentInChildren<InvitationBarScript>(true); }
    }

    public void ListenForInvitations(string uid)
    {
        db.Child("invitations").Child(uid).ValueChanged += InvitationsChanged;
    }

    // Each new invitation goes to the bar; the one it shows is cancelled when it goes away unanswered.
    void InvitationsChanged(object sender, ValueChangedEventArgs e)
    {
        InvitationBarScript bar = Bar;
        // This is checked before the new keys are added, so it holds for the invitation on the bar
        // even when others arrive in the same change.
        if (bar.showingInvitation && !bar.invitationCancelled && !e.Snapshot.HasChild(bar.curInvitation.roomKey)) bar.CurrentInvitationCancelled();
        // With no invitations the value is null, which is read as an empty list.
        foreach (KeyValuePair<string, object> i in e.Snapshot.Value as Dictionary<string, object> ?? new Dictionary<string, object>())
        {
            if (seen.Add(i.Key)) bar.ShowNewInvitation(new Invitation { roomKey = i.Key, friendName = (string)e.Snapshot.Child(i.Key).Child("name").Value });
        }
    }

    public void CreateNewRoomFromBtn(string friendId)
    {
        CreateRoom(friendId);
    }

    public void CreateNewRoomInBackground(string friendId)
    {
        createInBackground = true;
        CreateRoom(friendId);
    }

    void CreateRoom(string friendId)
    {
        MultiplayerController.Instance.StartingFriendRoom();
        MultiplayerController.Instance.OnFriendRoomCreated();
        room = db.Child("friendRooms").Push();
        invitation = db.Child("invitations").Child(friendId).Child(room.Key);
        // Until the friend answers, losing the connection removes both the room and the
        // invitation.
        room.OnDisconnect().RemoveValue();
        invitation.OnDisconnect().RemoveValue();
        Task made = Task.WhenAll(room.SetValueAsync(new Dictionary<string, object> { { "p1", FirebaseManager.Instance.myUid } }),
            invitation.SetValueAsync(new Dictionary<string, object> { { "name", FirebaseManager.Instance.myDisplayname } }));
        // The room is watched from here. Close removes this handler once the friend joins.
        room.ValueChanged += RoomChanged;
        made.ContinueWithOnMainThread(t =>
        {
            if (createInBackground) Bar.BackgroundRoomCreated(!t.IsFaulted);
            // A failed write takes back whatever was made and ends the match through
            // FirebaseManager.
            if (t.IsFaulted) DisconnectMeFromRoom(false);
        });
    }

    // The friend joined (the room is FirebaseManager's from now on; in the background the handshake waits for the
    // versus menu: ShowStatusPanelForBackgroundRoom) or said no, which the inviter hears as an opponent who left.
    void RoomChanged(object sender, ValueChangedEventArgs e)
    {
        if (e.Snapshot.HasChild("p2"))
        {
            // This is kept before Close, which sets room to null.
            DatabaseReference r = room;
            Close();
            // From here on FirebaseManager watches the room and sets its own disconnect clean-up.
            FirebaseManager.Instance.Enter(r, "p1", (string)e.Snapshot.Child("p2").Value);
            if (createInBackground) Bar.FriendJoinedBackgroundRoom(true);
            else MultiplayerController.Instance.OnFriendRoomConnected();
        }
        else if (e.Snapshot.HasChild("rejected"))
        {
            if (createInBackground) Bar.FriendJoinedBackgroundRoom(false);
            // The room stays in room until DisconnectMeFromRoom removes it.
            MultiplayerController.Instance.OpponentLeft();
        }
    }

    void Close()
    {
        room.ValueChanged -= RoomChanged;
        invitation.RemoveValueAsync();
        room = invitation = null;
    }

    public void IacceptInvitation(bool accepted, Invitation invitation, RejectReason reason)
    {
        // The invitation leaves my list first, whatever the answer.
        CancelledInvitationOnBar(invitation.roomKey);
        if (!accepted)
        {
            db.Child("friendRooms").Child(invitation.roomKey).RunTransaction(data =>
            {
                Dictionary<string, object> players = data.Value as Dictionary<string, object>;
                // A room already gone reads null and is left as it is. The reason is stored as a
                // number.
                if (players != null) { players["rejected"] = (long)reason; data.Value = players; }
                return TransactionResult.Success(data);
            });
        }
        else if (DataControl.Instance.GetCurSceneIndex() == (int)Scenes.Versus) Join(invitation.roomKey);
        else
        {
            // This is kept across the scene load. OnVersusMenuLoaded joins it.
            acceptedKey = invitation.roomKey;
            SceneManager.LoadScene((int)Scenes.Versus);
        }
    }

    // Takes the free seat of the room, if it is still there and free.
    void Join(string roomKey)
    {
        DatabaseReference r = db.Child("friendRooms").Child(roomKey);
        string me = FirebaseManager.Instance.myUid, creator = null;
        r.RunTransaction(data =>
        {
            Dictionary<string, object> players = data.Value as Dictionary<string, object>;
            // Creator stays null when the room is gone, taken or rejected, and then nothing is
            // written. It is set again on every run of the transaction, so the last run decides.
            creator = players == null || players.ContainsKey("p2") || players.ContainsKey("rejected") ? null : (string)players["p1"];
            if (creator != null) { players["p2"] = me; data.Value = players; }
            return TransactionResult.Success(data);
        }).ContinueWithOnMainThread(t =>
        {
            // A room that could not be joined ends here without a word to the player.
            if (t.IsFaulted || creator == null) return;
            MultiplayerController.Instance.StartingFriendRoom();
            MultiplayerController.Instance.OnFriendRoomCreated();
            FirebaseManager.Instance.Enter(r, "p2", creator);
            MultiplayerController.Instance.OnFriendRoomConnected();
        });
    }

    // The invitation is done with: off my list.
    public void CancelledInvitationOnBar(string roomKey)
    {
        db.Child("invitations").Child(FirebaseManager.Instance.myUid).Child(roomKey).RemoveValueAsync();
    }

    public void CancelMatchMaking()
    {
        DisconnectMeFromRoom(false);
    }

    // A room the friend has not joined goes with its invitation; else it is left as any match.
    public void DisconnectMeFromRoom(bool opLeft)
    {
        // Room is set only until the friend joins, so only an unjoined room, or a rejected one, is
        // removed here.
        if (room != null)
        {
            room.RemoveValueAsync();
            Close();
        }
        FirebaseManager.Instance.DisconnectMeFromRoom(opLeft);
    }

    public string GetCurRoomKey()
    {
        // My waiting room comes first. Once it is joined, the key is FirebaseManager's.
        return room != null ? room.Key : FirebaseManager.Instance.GetCurRoomKey();
    }

    // An invitation accepted out of the versus menu is joined once there.
    public void OnVersusMenuLoaded()
    {
        if (acceptedKey != null) Join(acceptedKey);
        // This is cleared so that a later load of the menu does not join again.
        acceptedKey = null;
    }
}
