// Versus rooms between friends over Firebase: invitations sent and received, rooms created from the friend
// list or in the background. A lazy singleton, like MultiplayerController.
public class FirebaseFriendMatch
{
    public class Invitation
    {
        public string friendName;
        public string roomKey;
    }

    static FirebaseFriendMatch _instance = null;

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

    public bool createInBackground; // TODO(#10)

    public void OnVersusMenuLoaded() { } // TODO(#10)
    public void CreateNewRoomFromBtn(string friendId) { } // TODO(#10)
    public void CreateNewRoomInBackground(string friendId) { } // TODO(#10)
    public void IacceptInvitation(bool accepted, Invitation invitation, RejectReason reason) { } // TODO(#10)
    public void CancelledInvitationOnBar(string roomKey) { } // TODO(#10)
    public void CancelMatchMaking() { } // TODO(#10)
    public void DisconnectMeFromRoom(bool opLeft) { } // TODO(#10)
    public string GetCurRoomKey() { return null; } // TODO(#10)
}
