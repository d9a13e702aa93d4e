using UnityEngine;

// The versus menu (multiplayerSelect), on its main camera: matchmaking, handshake, lives and the friends panel.
public class VersusMenuManager : MonoBehaviour
{
    public static bool IleftMidMatch; // TODO(#9)
    public static bool IlostConnectionMidMatch; // TODO(#9)
    public static bool WarnOpLeft; // TODO(#9)
    public static bool WillAutoMatch; // TODO(#9)
    public static bool canSearchAgain; // TODO(#9)
    public static bool versusMenuLogSent; // TODO(#9)
    public static bool gotOpHandshakeInOtherScene; // TODO(#10)
    public static bool invitationInBackgroundAccepted; // TODO(#10)

    public bool TitleVisible() { return true; } // TODO(#9)
    public bool CanGoBack(bool androidBack) { return true; } // TODO(#9)
    public void AnimSceneOut() { } // TODO(#9)
    public void BtnSelected(int code) { } // TODO(#9)
    public void DelayedHandshake() { } // TODO(#9)
    public void GetOpHandshake(int tier, int coins, int crowns, int crowned, int lang, bool chicken) { } // TODO(#9)
    public bool OnHandshake() { return false; } // TODO(#9)
    public void CancelMatchConfirm(bool opLeft) { } // TODO(#9)
    public void UpdateSkulls() { } // TODO(#9)
    public void RefillNextLifeNow() { } // TODO(#9)
    public void PurchaseComplete(bool success, StoreItemCode item) { } // TODO(#9)

    public void InputFieldUnselected(int field) { } // TODO(#10)
    public void ShowAddOrDeleteFriendInfo(int code, string name = null, long number = 0) { } // TODO(#10)
    public void TryCreateFriendRoom() { } // TODO(#10)
    public void CreateRoomFromInvitationBar(string friendId) { } // TODO(#10)
    public void ShowStatusPanelForBackgroundRoom() { } // TODO(#10)
}
