using TMPro;
using UnityEngine;

// The versus menu (multiplayerSelect), on its main camera: matchmaking, handshake, lives and the friends panel.
// Its buttons (MultiplayerButtons) call BtnSelected: 1 and 2 search a match of that game variation, 3 gives up
// the search or the match found, 4 accepts the match, 5 closes the message, 6 and 7 open and close the friends
// panel. The skulls are the versus lives; the next one comes back when its countdown ends.
public class VersusMenuManager : MonoBehaviour
{
    /// <summary>
    /// Static flags set before this scene loads. Start reads them once and clears them all.
    /// </summary>
    public static bool IleftMidMatch;
    public static bool IlostConnectionMidMatch;
    public static bool WarnOpLeft;
    public static bool WillAutoMatch;
    public static bool canSearchAgain;
    public static bool versusMenuLogSent;
    public static bool gotOpHandshakeInOtherScene;
    public static bool invitationInBackgroundAccepted;

    public GameObject ModesPanel, SearchPanel, HandshakePanel, StatusPanel;
    public GameObject[] Skulls;
    public GameObject[] StatusMsgs; // 0 no lives, 1 the opponent left, 2 I left a match, 3 connection lost, 4 no server
    public TextMeshProUGUI RefillTxt, OpNameTxt, OpTierTxt, OpCoinsTxt, OpCrownsTxt, OpLostTxt, AcceptTxt;
    public GameObject OpChicken;
    public GameObject FriendsPanel, DeleteConfirm;
    public FriendListLayoutController FriendList;
    public TextMeshProUGUI FriendInfoTxt;
    public string[] FriendInfoTexts; // by ShowAddOrDeleteFriendInfo code, -3 to 6: {0} a name, {1} a number

    static int lastVariation = 1;
    int secToRefill = -1;
    bool searching, onHandshake, accepted;

    void Start()
    {
        FirebaseManager.Instance.TryRefreshConnection();
        UpdateSkulls();
        InvokeRepeating("RefillCountdown", 0f, 1f);
        // An automatic new search comes before any status message. Only one of the messages is
        // shown.
        if (WillAutoMatch && canSearchAgain) Invoke("SearchAgain", 1f);
        else if (IleftMidMatch) ShowStatus(2);
        else if (IlostConnectionMidMatch) ShowStatus(3);
        else if (WarnOpLeft) ShowStatus(1);
        if (invitationInBackgroundAccepted) ShowStatusPanelForBackgroundRoom();
        if (gotOpHandshakeInOtherScene) MultiplayerController.Instance.RetrieveOphandshakeDataAfterSceneLoad();
        invitationInBackgroundAccepted = gotOpHandshakeInOtherScene = false;
        IleftMidMatch = IlostConnectionMidMatch = WarnOpLeft = WillAutoMatch = canSearchAgain = false;
    }

    void SearchAgain()
    {
        BtnSelected(lastVariation);
    }

    public void BtnSelected(int code)
    {
        MultiplayerController mc = MultiplayerController.Instance;
        // Codes 1 and 2 are the variations. CanSearch already switches to the search panel.
        if (code < 3)
        {
            if (!CanSearch()) return;
            lastVariation = code;
            mc.StartMatchMaking(code);
        }
        else if (code == 3 && (searching || onHandshake))
        {
            mc.cancellingMatch = true;
            mc.LeaveGame(false);
        }
        else if (code == 4 && onHandshake && !accepted)
        {
            accepted = true;
            AcceptTxt.text = LangManager.instance.GetText("WaitingOpponent");
            mc.AcceptMatch(null);
        }
        else if (code == 5)
        {
            StatusPanel.SetActive(false);
        }
        else if (code == 6)
        {
            FriendsPanel.SetActive(true);
        }
        else if (code == 7)
        {
            FriendList.FriendsPanelHidden();
            FriendsPanel.SetActive(false);
        }
    }

    // Once both are in the room; the handshake goes a little later, when the opponent listens too.
    public void DelayedHandshake()
    {
        Invoke("SendHandshake", 0.5f);
    }

    void SendHandshake()
    {
        MultiplayerController.Instance.SendHandshake();
    }

    /// <summary>
    /// The opponent's data arrived: the handshake panel shows with Accept ready. The tier text key
    /// is built from the number, e.g. tier 5 reads "Tier5Txt".
    /// </summary>
    public void GetOpHandshake(int tier, int coins, int crowns, int lost, int lang, bool chicken)
    {
        searching = accepted = false;
        onHandshake = true;
        OpNameTxt.text = MultiplayerController.Instance.OpName;
        OpTierTxt.text = LangManager.instance.GetText("Tier" + tier + "Txt");
        OpCoinsTxt.text = coins.ToString();
        OpCrownsTxt.text = crowns.ToString();
        OpLostTxt.text = lost.ToString();
        OpChicken.SetActive(chicken);
        AcceptTxt.text = LangManager.instance.GetText("Accept");
        ShowPanel(HandshakePanel);
    }

    public bool OnHandshake()
    {
        return onHandshake;
    }

    // The room is left (MultiplayerController.OnLeftRoom): back to the modes.
    public void CancelMatchConfirm(bool confirmed)
    {
        searching = onHandshake = false;
        ShowPanel(ModesPanel);
        if (MultiplayerController.Instance.DidOpLeft()) ShowStatus(1);
    }

    public bool TitleVisible()
    {
        return !searching && !onHandshake;
    }

    // Back while searching or on the handshake gives that up instead of leaving the menu.
    public bool CanGoBack(bool androidBack)
    {
        if (TitleVisible()) return true;
        BtnSelected(3);
        return false;
    }

    public void AnimSceneOut()
    {
        CancelInvoke();
        LeanTween.moveLocalY(ModesPanel, -1900f, 0.4f).setEase(LeanTweenType.easeInBack);
    }

    public void UpdateSkulls()
    {
        // Skulls beyond the current lives are hidden.
        for (int i = 0; i < Skulls.Length; i++)
            Skulls[i].SetActive(i < DataControl.Instance.VersusLives);
    }

    // A rewarded video brings the next life now.
    public void RefillNextLifeNow()
    {
        if (DataControl.Instance.VersusLives < 3) AppodealManager.instance.TryShowVideo(LifeAdFinished);
    }

    void LifeAdFinished(VideoResult result)
    {
        if (result.Equals(VideoResult.Finished)) LifeRefilled();
    }

    // Each second. The seconds left come from DataControl (server time, or the device's without a connection).
    void RefillCountdown()
    {
        // More than 2 lives counts as full, and the countdown stops.
        if (DataControl.Instance.VersusLives > 2) secToRefill = -1;
        else if (secToRefill < 0) secToRefill = DataControl.Instance.CheckLivesRefill(); // -1 while the server time is on its way
        else if (--secToRefill <= 0) LifeRefilled();
        // -1 shows nothing. Otherwise minutes and two-digit seconds, e.g. 125 shows "2:05".
        RefillTxt.text = secToRefill < 0 ? string.Empty : (secToRefill / 60) + ":" + (secToRefill % 60).ToString("00");
    }

    void LifeRefilled()
    {
        DataControl.Instance.LifeRefilled();
        UpdateSkulls();
        // The countdown restarts from DataControl's value for the next life.
        secToRefill = DataControl.Instance.GetSecToNextRefill();
    }

    // A subscription bought or restored here: versus is open again.
    public void PurchaseComplete(bool success, StoreItemCode item)
    {
        if (success && DataControl.Instance.UserHasLives()) StatusPanel.SetActive(false);
    }

    void ShowPanel(GameObject panel)
    {
        ModesPanel.SetActive(panel == ModesPanel);
        SearchPanel.SetActive(panel == SearchPanel);
        HandshakePanel.SetActive(panel == HandshakePanel);
    }

    void ShowStatus(int msg)
    {
        StatusPanel.SetActive(true);
        for (int i = 0; i < StatusMsgs.Length; i++) StatusMsgs[i].SetActive(i == msg);
    }

    // The add-friend field let go (cleared, or its bar closed): its message goes with it.
    public void InputFieldUnselected(int field)
    {
        FriendInfoTxt.text = string.Empty;
    }

    // 1 adding, 2 added, 3 not added; -1 asks to confirm the delete, -2 deleted, -3 not; 4 importing, 5 imported, 6 not.
    public void ShowAddOrDeleteFriendInfo(int code, string name = null, long number = 0)
    {
        FriendInfoTxt.text = string.Format(FriendInfoTexts[code + 3], name, number);
        DeleteConfirm.SetActive(code == -1);
    }

    // The delete confirm's buttons.
    public void ConfirmDelete(bool confirmed)
    {
        FriendInfoTxt.text = string.Empty;
        DeleteConfirm.SetActive(false);
        FriendList.DeleteConfirmCallback(confirmed);
    }

    // Invite, from the friend list: a room is made and the friend invited, as a search.
    public void TryCreateFriendRoom()
    {
        if (CanSearch()) FriendList.InviteFriendToPlay();
    }

    public void CreateRoomFromInvitationBar(string friendId)
    {
        if (CanSearch()) FirebaseFriendMatch.Instance.CreateNewRoomFromBtn(friendId);
    }

    // None on already, lives left and signed in: the search panel shows.
    bool CanSearch()
    {
        if (searching || onHandshake) return false;
        if (!DataControl.Instance.UserHasLives())
        {
            ShowStatus(0);
            return false;
        }
        if (!FirebaseManager.Instance.signedIn)
        {
            FirebaseManager.Instance.TryRefreshConnection();
            ShowStatus(4);
            return false;
        }
        searching = true;
        ShowPanel(SearchPanel);
        return true;
    }

    // The friend joined the room made in the background: the handshake starts here.
    public void ShowStatusPanelForBackgroundRoom()
    {
        // Already on the handshake, the panels stay as they are.
        if (!onHandshake)
        {
            searching = true;
            ShowPanel(SearchPanel);
        }
        MultiplayerController.Instance.OnFriendRoomConnected();
    }
}
