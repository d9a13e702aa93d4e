/*
 * Builds and maintains a scrollable friends panel with two collapsible groups, one for online
 * friends and one for offline friends, plus a header showing the player's name, ID, score, tier
 * and language flag. OnEnable fetches the list through FirebaseManager, and OnFriendsLoaded
 * creates or reuses one prefab entry per friend. Entries are placed at fixed row heights, and the
 * group and container rects are sized from the counts. Later changes (adding a friend, deleting
 * friends, presence changes, importing Facebook friends) either patch the layout in place or call
 * RearangeFriendList to recompute every position and height. Selection state in FriendsSelected
 * drives the delete, unselect and invite controls. A two-phase LeanTween animation swaps the
 * add-friend bar with the delete/unselect bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using VersusMenuButtonEvents;

public class FriendListLayoutController : MonoBehaviour
{
    public GameObject FriendEntryPrefab;
    public RectTransform AddFriendGroup;
    public RectTransform DeleteOrUnselectGroup;
    public TMP_InputField NewFriendInputField;
    public TextMeshProUGUI BaikoinsTxt;
    public TextMeshProUGUI PlayerIdTxt;
    public TextMeshProUGUI PlayerNumberTxt;
    public TextMeshProUGUI UnselectBtn;
    public TextMeshProUGUI DeleteBtn;
    public Image TierIcon;
    public Image TierNumIcon;
    public Image LangFlagIcon;
    public Image UnselectCheckboxIcon;
    public Image ShowAddFriendBtn;
    public Image AddFriendBtn;
    /// <summary>
    /// Flag sprites indexed by the language switch in Awake; languages without a case keep the
    /// sprite already set on LangFlagIcon.
    /// </summary>
    public Sprite EsFlag, RuFlag, BrFlag, FrFlag, DeFlag, ItFlag;
    /// <summary>
    /// silverCoin replaces the tier coin for tiers 1 to 11, and T1 to T11 are the matching number
    /// sprites.
    /// </summary>
    public Sprite silverCoin, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11;
    private VersusMenuManager versusMenuManager;
    public Sprite AddFriendFilledSprite;
    public Sprite AddFriendClearSprite;

    private TextMeshProUGUI OnlineGroupTxt;
    private TextMeshProUGUI OfflineGroupTxt;
    /// <summary>
    /// One entry per friend in the order the last Firebase list arrived, with friends added later
    /// appended at the end; online or offline membership is read from each entry's
    /// friendData.presenceAsBool, not from its position.
    /// </summary>
    private List<FriendListEntryScript> friendEntriesList;
    /// <summary>
    /// Friend ids (as returned by GetFriendId) of the entries the player has toggled on; its count
    /// selects the button state in OnFriendSelected.
    /// </summary>
    private List<string> FriendsSelected;
    private Transform OnlineGroupTransform;
    private Transform OfflineGroupTransform;
    private Transform InviteButtonTransform;
    private RectTransform CombinedGroupsRect;
    private RectTransform OnlineGroupRect;
    private RectTransform OfflineGroupRect;
    private RectTransform InviteButtonRect;
    private GameObject OnlineArrow;
    private GameObject OfflineArrow;
    private Color32 redTxt = new Color32(229, 76, 88, 255);
    private Color32 checkOn = new Color32(127, 165, 218, 255);
    private Color32 checkOff = new Color32(45, 45, 45, 255);
    /// <summary>
    /// Captured in Awake from the sprites the icons start with, before any tier-based replacement.
    /// </summary>
    private Sprite goldCoin;
    private Sprite gold6;
    private int numOfFriends;
    private int numFriendsOnline;
    private int numFriendsOffline;
    private string friendToSendInvitation;
    /// <summary>
    /// Full expanded height (margins plus both groups) regardless of which groups are collapsed;
    /// the container rect is sized separately from the open flags.
    /// </summary>
    private float totalHeight;
    /// <summary>
    /// Height of the offline group's own header; offline entries start below it and a collapsed
    /// offline group shrinks to exactly this value, while the online group collapses to 0.
    /// </summary>
    private float groupHeight = 120f;
    private float entryHeight = 138f;
    private float onlineGroupHeight;
    private float offlineGroupHeight;
    /// <summary>
    /// Extra height added to the combined container on top of both groups.
    /// </summary>
    private float margins = 50f;
    /// <summary>
    /// Set at the end of Awake; UserLogout and FriendAddedAtHandshake return until then because the
    /// cached references would still be null.
    /// </summary>
    private bool init;
    private bool groupOneOpen = true;
    private bool groupTwoOpen = true;
    private bool showingAddFriendBar;
    private bool addingFriend;
    private bool deletingFriend;
    private bool friendListLoaded;
    /// <summary>
    /// Id of the LeanTween currently running for the bar swap, so a forced hide can cancel it.
    /// </summary>
    private int swapAnimId;
    /// <summary>
    /// True from the start of a bar swap until AddAndDeleteSwapped; blocks a new swap unless it is
    /// forced.
    /// </summary>
    private bool swapping;
    private bool deleteConfirmed;
    /// <summary>
    /// True while a Facebook import and its follow-up reload are pending; OnFriendsLoaded uses it
    /// to decide entry visibility and whether to toggle the offline group.
    /// </summary>
    private bool waitingImportCallback;

    void Awake()
    {
        versusMenuManager = Camera.main.GetComponent<VersusMenuManager>();
        // The lookups below depend on a fixed hierarchy: child 0 is the container, its child 0 is
        // the online group, the offline group is child 0 of the online group, and the invite
        // button is child 1 of the online group. Reordering these children breaks every cached
        // reference.
        CombinedGroupsRect = transform.GetChild(0).GetComponent<RectTransform>();
        OnlineGroupTransform = CombinedGroupsRect.transform.GetChild(0);
        OfflineGroupTransform = OnlineGroupTransform.GetChild(0);
        OnlineGroupRect = OnlineGroupTransform.GetComponent<RectTransform>();
        OfflineGroupRect = OfflineGroupTransform.GetComponent<RectTransform>();
        InviteButtonTransform = OnlineGroupTransform.GetChild(1);
        InviteButtonRect = InviteButtonTransform.GetComponent<RectTransform>();
        // The online label and arrow are siblings of this object, counted from the end of the
        // parent's children (fourth-last and third-last), so siblings added after them shift these
        // indices.
        int parentChildCount = transform.parent.childCount;
        OnlineGroupTxt = transform.parent.GetChild(parentChildCount - 4).GetComponent<TextMeshProUGUI>();
        OfflineGroupTxt = OfflineGroupTransform.GetChild(0).GetComponent<TextMeshProUGUI>();
        OnlineArrow = transform.parent.GetChild(parentChildCount - 3).gameObject;
        OfflineArrow = OfflineGroupTransform.GetChild(2).gameObject;

        friendEntriesList = new List<FriendListEntryScript>();
        FriendsSelected = new List<string>();

        goldCoin = TierIcon.sprite;
        gold6 = TierNumIcon.sprite;
        BaikoinsTxt.text = DataControl.Instance.TotalScore.ToString();
        PlayerIdTxt.text = FirebaseManager.Instance.myDisplayname;
        PlayerNumberTxt.text = "ID: " + FirebaseManager.Instance.myUserNumber;

        // Languages with no case, including any default one, leave the flag sprite unchanged.
        switch (DataControl.Instance.GetLang())
        {
            case (int)Langs.es:
                LangFlagIcon.sprite = EsFlag;
                break;
            case (int)Langs.ru:
                LangFlagIcon.sprite = RuFlag;
                break;
            case (int)Langs.br:
                LangFlagIcon.sprite = BrFlag;
                break;
            case (int)Langs.fr:
                LangFlagIcon.sprite = FrFlag;
                break;
            case (int)Langs.de:
                LangFlagIcon.sprite = DeFlag;
                break;
            case (int)Langs.it:
                LangFlagIcon.sprite = ItFlag;
                break;
        }

        int tier = DataControl.Instance.GetTier();
        // Tiers 1 to 11 use the silver coin with the silver tint. Other non-zero tiers keep the
        // original gold coin and number sprite, because the switch below has no case for them.
        if (tier > 0 && tier < 12)
        {
            TierIcon.sprite = silverCoin;
            TierNumIcon.color = DataControl.Instance.SilverCoinColor;
        }

        switch (tier)
        {
            // Tier 0 hides both tier icons entirely.
            case 0:
                TierIcon.gameObject.SetActive(false);
                TierNumIcon.gameObject.SetActive(false);
                break;
            case 1:
                TierNumIcon.sprite = T1;
                break;
            case 2:
                TierNumIcon.sprite = T2;
                break;
            case 3:
                TierNumIcon.sprite = T3;
                break;
            case 4:
                TierNumIcon.sprite = T4;
                break;
            case 5:
                TierNumIcon.sprite = T5;
                break;
            case 6:
                TierNumIcon.sprite = T6;
                break;
            case 7:
                TierNumIcon.sprite = T7;
                break;
            case 8:
                TierNumIcon.sprite = T8;
                break;
            case 9:
                TierNumIcon.sprite = T9;
                break;
            case 10:
                TierNumIcon.sprite = T10;
                break;
            case 11:
                TierNumIcon.sprite = T11;
                break;
        }

        init = true;
    }

    void OnEnable()
    {
        // UserLogout empties PlayerIdTxt, so an empty name here means the header must be refilled
        // for the newly signed-in player.
        if (string.IsNullOrEmpty(PlayerIdTxt.text))
        {
            BaikoinsTxt.text = DataControl.Instance.TotalScore.ToString();
            PlayerIdTxt.text = FirebaseManager.Instance.myDisplayname;
            PlayerNumberTxt.text = "ID: " + FirebaseManager.Instance.myUserNumber;
        }

        // The list is fetched only once per load. UnloadFriendsLayout resets friendListLoaded, so
        // a refetch happens on the next enable only after logout or a handshake add.
        if (!friendListLoaded)
        {
            FirebaseManager.Instance.GetFriendList(OnFriendsLoaded);
        }
    }

    void OnFriendsLoaded(List<FriendReference> firebaseFriendsList)
    {
        // A null list leaves the existing layout untouched and only ends a pending import.
        if (firebaseFriendsList == null)
        {
            if (waitingImportCallback)
            {
                waitingImportCallback = false;
            }
            return;
        }

        numOfFriends = firebaseFriendsList.Count;
        numFriendsOffline = 0;
        numFriendsOnline = 0;

        Debug.Log("Recieved " + numOfFriends + " friends from firebase, will inflate layout");
        for (int i = 0; i < firebaseFriendsList.Count; i++)
        {
            if (firebaseFriendsList[i].presenceAsBool)
            {
                // Existing entries are reused by index even if that friend changed group, with
                // SetEntryValues given the new group transform and offset. Online rows sit at
                // entryHeight times their online index, so the third online friend is at 276.
                if (friendEntriesList.Count > i)
                {
                    friendEntriesList[i].SetEntryValues(firebaseFriendsList[i], OnlineGroupTransform, entryHeight * numFriendsOnline, this);
                }
                else
                {
                    // New online entries take the current open state of the online group.
                    GameObject newFriend = Instantiate(FriendEntryPrefab, OnlineGroupTransform);
                    FriendListEntryScript fEntryScript = newFriend.GetComponent<FriendListEntryScript>();
                    fEntryScript.SetEntryValues(firebaseFriendsList[i], OnlineGroupTransform, entryHeight * numFriendsOnline, this);
                    friendEntriesList.Add(fEntryScript);
                    newFriend.SetActive(groupOneOpen);
                }
                numFriendsOnline++;
            }
            else
            {
                if (friendEntriesList.Count > i)
                {
                    // Offline rows are offset past the 120-unit group header, so the first two
                    // offline friends sit at 120 and 258.
                    friendEntriesList[i].SetEntryValues(firebaseFriendsList[i], OfflineGroupTransform, groupHeight + entryHeight * numFriendsOffline, this);
                }
                else
                {
                    GameObject newFriend = Instantiate(FriendEntryPrefab, OfflineGroupTransform);
                    FriendListEntryScript fEntryScript = newFriend.GetComponent<FriendListEntryScript>();
                    fEntryScript.SetEntryValues(firebaseFriendsList[i], OfflineGroupTransform, groupHeight + entryHeight * numFriendsOffline, this);
                    friendEntriesList.Add(fEntryScript);
                    // On a normal load, new offline entries start hidden because the accordion
                    // toggle at the end of this method closes the offline group. During an import
                    // reload no toggle runs, so they follow groupTwoOpen instead.
                    newFriend.SetActive(waitingImportCallback ? groupTwoOpen : false);
                }
                numFriendsOffline++;
            }

            
        }

        // Removes leftover entries when the list shrank, walking backwards so RemoveAt never
        // shifts an index still to be visited.
        if (friendEntriesList.Count > numOfFriends)
        {
            for (int i = friendEntriesList.Count - 1; i >= numOfFriends; i--)
            {
                Destroy(friendEntriesList[i].gameObject);
                friendEntriesList.RemoveAt(i);
            }
        }

        // For example, 2 online and 3 offline give 276 online, 120 + 414 = 534 offline, and 50 +
        // 276 + 534 = 860 for the container.
        onlineGroupHeight = numFriendsOnline * entryHeight;
        offlineGroupHeight = groupHeight + (numFriendsOffline * entryHeight);
        totalHeight = (margins + onlineGroupHeight + offlineGroupHeight);
        CombinedGroupsRect.sizeDelta = new Vector2(0, totalHeight);
        OnlineGroupRect.sizeDelta = new Vector2(0, onlineGroupHeight);
        OfflineGroupRect.sizeDelta = new Vector2(0, offlineGroupHeight);
        Debug.Log(numFriendsOnline + " friends are online.");
        Debug.Log(numFriendsOffline + " friends are offline.");
        OnlineGroupTxt.text = "(" + numFriendsOnline + LangManager.instance.GetText("FriendPanelOnlineTxt");
        OfflineGroupTxt.text = "(" + numFriendsOffline + LangManager.instance.GetText("FriendPanelOfflineTxt");
        friendListLoaded = true;

        // groupTwoOpen starts true, so after the first normal load this toggle collapses the
        // offline group, provided there is at least one friend offline. Otherwise
        // AccordionControls returns early and the group stays open.
        if (groupTwoOpen && !waitingImportCallback)
        {
            AccordionControls((int)FriendListGroup.offline);
        }

        if (waitingImportCallback)
        {
            waitingImportCallback = false;
        }
    }

    public void UserLogout()
    {
        // The header is reset to empty values so OnEnable reloads it for the next account.
        if (!init) return;

        PlayerIdTxt.text = string.Empty;
        PlayerNumberTxt.text = "ID: ";
        UnloadFriendsLayout();
    }

    void UnloadFriendsLayout()
    {
        // The invite button may be parented under an entry, so it is moved back to the online
        // group before the entries are destroyed, which keeps it from being destroyed along with
        // them.
        CheckInviteBtnHidden();

        if (FriendsSelected != null)
        {
            FriendsSelected.Clear();
        }

        if (friendEntriesList != null)
        {
            foreach (FriendListEntryScript fEntry in friendEntriesList)
            {
                Destroy(fEntry.gameObject);
            }
            friendEntriesList.Clear();
        }

        numOfFriends = 0;
        numFriendsOffline = 0;
        numFriendsOnline = 0;
        onlineGroupHeight = 0;
        // With no friends, the offline group still keeps its header height, giving a container of
        // 50 + 0 + 120 = 170.
        offlineGroupHeight = groupHeight;
        totalHeight = (margins + onlineGroupHeight + offlineGroupHeight);
        CombinedGroupsRect.sizeDelta = new Vector2(0, totalHeight);
        OnlineGroupRect.sizeDelta = new Vector2(0, onlineGroupHeight);
        OfflineGroupRect.sizeDelta = new Vector2(0, offlineGroupHeight);
        OnlineGroupTxt.text = "(" + numFriendsOnline + LangManager.instance.GetText("FriendPanelOnlineTxt");
        OfflineGroupTxt.text = "(" + numFriendsOffline + LangManager.instance.GetText("FriendPanelOfflineTxt");
        friendListLoaded = false;
    }

    /// <summary>
    /// Leaves the panel in a neutral state on close: invite button parked, selection cleared, and
    /// the add-friend bar forced back to the delete/unselect bar.
    /// </summary>
    public void FriendsPanelHidden()
    {
        CheckInviteBtnHidden();
        UnselectAll(false);
        if (showingAddFriendBar)
        {
            OpenAddFriendBarPressed(true);
        }
    }

    /// <summary>
    /// Toggles one group open or closed, where group is a FriendListGroup value cast to int.
    /// Nothing happens if there are no friends or the chosen group is empty, so the open flag never
    /// flips on an empty group.
    /// </summary>
    public void AccordionControls(int group)
    {
        if (numOfFriends < 1) return;

        if (group.Equals((int)FriendListGroup.online))
        {
            if (numFriendsOnline < 1) return;

            groupOneOpen = !groupOneOpen;
            for (int i = 0; i < friendEntriesList.Count; i++)
            {
                if (friendEntriesList[i].friendData.presenceAsBool)
                {
                    friendEntriesList[i].gameObject.SetActive(groupOneOpen);
                }
            }

            // A closed online group collapses to 0 height, and its arrow rotates to 0 degrees (90
            // when open) over 0.1 seconds.
            OnlineGroupRect.sizeDelta = new Vector2(0, groupOneOpen ? onlineGroupHeight : 0);
            LeanTween.rotateZ(OnlineArrow, (groupOneOpen ? 90 : 0), 0.1f);
            if (groupOneOpen)
                AudioManager.Instance.PopupIn();
            else
                AudioManager.Instance.PopupIn();

        }
        else if (group.Equals((int)FriendListGroup.offline))
        {
            if (numFriendsOffline < 1) return;

            groupTwoOpen = !groupTwoOpen;
            for (int i = 0; i < friendEntriesList.Count; i++)
            {
                if (!friendEntriesList[i].friendData.presenceAsBool)
                {
                    friendEntriesList[i].gameObject.SetActive(groupTwoOpen);
                }
            }

            // A closed offline group keeps its 120-unit header visible instead of collapsing to 0.
            OfflineGroupRect.sizeDelta = new Vector2(0, groupTwoOpen ? offlineGroupHeight : groupHeight);
            LeanTween.rotateZ(OfflineArrow, (groupTwoOpen ? 90 : 0), 0.1f);

            if (groupTwoOpen)
                AudioManager.Instance.PopupIn();
            else
                AudioManager.Instance.PopupIn();
        }

        // The container height counts only open groups. With 2 online and 3 offline and the
        // offline group closed, it is 50 + 276 + 120 = 446.
        CombinedGroupsRect.sizeDelta = new Vector2(0, (margins + (groupOneOpen ? onlineGroupHeight : 0) + ((groupTwoOpen ? offlineGroupHeight : groupHeight))));
    }

    /// <summary>
    /// The touch sound plays even when the tap is ignored because an add-friend request is pending.
    /// </summary>
    public void OnFriendSelected(string friendID)
    {
        AudioManager.Instance.AudioTouch();
        if (FriendsSelected == null || addingFriend) return;

        // Tapping an entry toggles its id in the selection, so a second tap deselects it.
        if (FriendsSelected.Contains(friendID))
            FriendsSelected.Remove(friendID);
        else
            FriendsSelected.Add(friendID);

        // Selecting anything while the add-friend bar is shown forces the swap back to the
        // delete/unselect bar.
        if (FriendsSelected.Count > 0 && showingAddFriendBar)
        {
            OpenAddFriendBarPressed(true);
        }

        // With nothing selected, all three controls go gray, the invite button is parked and every
        // entry returns to the unselected layout.
        if (FriendsSelected.Count < 1)
        {
            if (DeleteBtn.color != Color.gray)
                DeleteBtn.color = Color.gray;

            if (UnselectBtn.color != Color.gray)
                UnselectBtn.color = Color.gray;

            if (UnselectCheckboxIcon.color != checkOff)
                UnselectCheckboxIcon.color = checkOff;

            CheckInviteBtnHidden();

            for (int i = 0; i < friendEntriesList.Count; i++)
            {
                friendEntriesList[i].SetLayout((int)FriendListSelectionLayout.unselected);
            }
        }
        else if (FriendsSelected.Count.Equals(1))
        {
            if (DeleteBtn.color != redTxt)
                DeleteBtn.color = redTxt;

            if (UnselectBtn.color != Color.gray)
                UnselectBtn.color = Color.gray;

            if (UnselectCheckboxIcon.color != checkOff)
                UnselectCheckboxIcon.color = checkOff;

            for (int i = 0; i < friendEntriesList.Count; i++)
            {
                if (friendEntriesList[i].friendData.GetFriendId() == FriendsSelected[0])
                {
                    friendEntriesList[i].SetLayout((int)FriendListSelectionLayout.firstOrLast);
                    SetInviteBtn(friendEntriesList[i].transform);
                }
                else
                {
                    friendEntriesList[i].SetLayout((int)FriendListSelectionLayout.unselected);
                }
            }
        }
        else
        {
            if (DeleteBtn.color != redTxt)
                DeleteBtn.color = redTxt;

            if (UnselectBtn.color != checkOn)
                UnselectBtn.color = checkOn;

            if (UnselectCheckboxIcon.color != checkOn)
                UnselectCheckboxIcon.color = checkOn;

            CheckInviteBtnHidden();

            for (int i = 0; i < friendEntriesList.Count; i++)
            {
                if (FriendsSelected.Contains(friendEntriesList[i].friendData.GetFriendId()))
                {
                    friendEntriesList[i].SetLayout((int)FriendListSelectionLayout.selected);
                }
                else
                {
                    friendEntriesList[i].SetLayout((int)FriendListSelectionLayout.unselected);
                }
            }
        }
    }

    /// <summary>
    /// Starts a two-phase bar swap: the visible group slides to y = 160, and SwapAddAndDeleteGroups
    /// then slides the other group in to 0. A tap during a swap is ignored unless forceHide is
    /// true, in which case the running tween is cancelled first.
    /// </summary>
    public void OpenAddFriendBarPressed(bool forceHide)
    {
        if (swapping && !forceHide) return;

        swapping = true;

        if (forceHide && LeanTween.isTweening(swapAnimId))
        {
            LeanTween.cancel(swapAnimId);
        }

        // showingAddFriendBar is flipped only in AddAndDeleteSwapped, so both phases read the
        // value from before the swap to pick which group leaves and which enters.
        swapAnimId = LeanTween.moveY((showingAddFriendBar ? AddFriendGroup : DeleteOrUnselectGroup), 160.0f, 0.2f)
            .setEase(LeanTweenType.easeInCubic)
            .setOnComplete(SwapAddAndDeleteGroups)
            .id;

        ShowAddFriendBtn.sprite = showingAddFriendBar ? AddFriendFilledSprite : AddFriendClearSprite;
        // The toggle icon rotates 45 degrees while the add bar is being opened and returns to 0
        // when it closes.
        ShowAddFriendBtn.rectTransform.localRotation = Quaternion.Euler(0, 0, showingAddFriendBar ? 0 : 45);

        AudioManager.Instance.AudioTouch();
    }

    void SwapAddAndDeleteGroups()
    {
        // Swaps which group is active once the outgoing group is off-screen, then animates the
        // incoming group down to 0 after a 0.1 second delay.
        AddFriendGroup.gameObject.SetActive(!showingAddFriendBar);
        DeleteOrUnselectGroup.gameObject.SetActive(showingAddFriendBar);

        swapAnimId = LeanTween.moveY((showingAddFriendBar ? DeleteOrUnselectGroup : AddFriendGroup), 0.0f, 0.2f)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(AddAndDeleteSwapped)
            .setDelay(0.1f)
            .id;
    }

    void AddAndDeleteSwapped()
    {
        // When the add bar has just closed, its input is cleared and the manager is told the field
        // lost focus; only after that does the state flip and new swaps become possible.
        if (showingAddFriendBar)
        {
            NewFriendInputField.text = string.Empty;
            versusMenuManager.InputFieldUnselected((int)ButtonAction.input_addFriend);
        }
        showingAddFriendBar = !showingAddFriendBar;
        swapping = false;
    }

    public void IdFieldValueChanged()
    {
        // Shows the filled add icon while the field has text and the clear icon when it is empty;
        // each sprite is assigned only if it is not already set.
        if (NewFriendInputField.text.Length > 0 && AddFriendBtn.sprite != AddFriendFilledSprite)
        {
            AddFriendBtn.sprite = AddFriendFilledSprite;
        }
        else if (NewFriendInputField.text.Length <= 0 && AddFriendBtn.sprite != AddFriendClearSprite)
        {
            AddFriendBtn.sprite = AddFriendClearSprite;
        }
    }

    public void AddFriendBtnPressed()
    {
        AudioManager.Instance.AudioTouch();

        // Blank input or a pending request stops here.
        if (addingFriend || string.IsNullOrEmpty(NewFriendInputField.text))
        {
            return;
        }

        int newFriendNumber = 0;
        // Input must parse as an int friend number. Non-numeric input, the player's own number and
        // any number already in the list all lead to info 3, and no request is sent for them.
        if (int.TryParse(NewFriendInputField.text, out newFriendNumber))
        {
            bool friendAlreadyExists = false;
            if (newFriendNumber == FirebaseManager.Instance.myUserNumber)
            {
                friendAlreadyExists = true;
            }
            if (friendEntriesList != null)
            {
                foreach (FriendListEntryScript fEntry in friendEntriesList)
                {
                    if (fEntry.friendData.friendNumber == newFriendNumber)
                    {
                        friendAlreadyExists = true;
                        break;
                    }
                }
            }

            if (!friendAlreadyExists)
            {
                // addingFriend stays set until FriendAddedResult, blocking both further add
                // presses and selection taps.
                addingFriend = true;
                versusMenuManager.ShowAddOrDeleteFriendInfo(1);
                FirebaseManager.Instance.AddFriendFromNumber(newFriendNumber, FriendAddedResult);
            }
            else
            {
                versusMenuManager.ShowAddOrDeleteFriendInfo(3);
            }
        }
        else
        {
            versusMenuManager.ShowAddOrDeleteFriendInfo(3);
        }
    }

    /// <summary>
    /// Discards the whole layout so the next OnEnable fetches a fresh list.
    /// </summary>
    public void FriendAddedAtHandshake()
    {
        if (!init) return;

        UnloadFriendsLayout();
    }

    void FriendAddedResult(FriendReference friend)
    {
        // The input is reset whether the add succeeded or not; a null friend means failure and
        // shows info 3.
        addingFriend = false;
        NewFriendInputField.text = string.Empty;
        versusMenuManager.InputFieldUnselected((int)ButtonAction.input_addFriend);

        if (friend == null)
        {
            versusMenuManager.ShowAddOrDeleteFriendInfo(3);
            return;
        }
        // The new entry is appended to the end of its group instead of triggering a full
        // rearrange. With 2 online friends it is placed at 276, and onlineGroupHeight grows from
        // 276 to 414.
        if (friend.presenceAsBool)
        {
            GameObject newFriendGO = Instantiate(FriendEntryPrefab, OnlineGroupTransform);
            FriendListEntryScript newFriend = newFriendGO.GetComponent<FriendListEntryScript>();
            newFriend.SetEntryValues(friend, OnlineGroupTransform, numFriendsOnline * entryHeight, this);
            friendEntriesList.Add(newFriend);
            numFriendsOnline++;
            OnlineGroupTxt.text = "(" + numFriendsOnline + LangManager.instance.GetText("FriendPanelOnlineTxt");
            onlineGroupHeight += entryHeight;
            // If the group is collapsed, the new entry is hidden and the group rect keeps its
            // collapsed size, while the stored height still grows for when the group reopens.
            if (groupOneOpen)
            {
                OnlineGroupRect.sizeDelta = new Vector2(0, onlineGroupHeight);
            }
            else
            {
                newFriendGO.SetActive(false);
            }
        }
        else
        {
            GameObject newFriendGO = Instantiate(FriendEntryPrefab, OfflineGroupTransform);
            FriendListEntryScript newFriend = newFriendGO.GetComponent<FriendListEntryScript>();
            newFriend.SetEntryValues(friend, OfflineGroupTransform,  groupHeight + numFriendsOffline * entryHeight, this);
            friendEntriesList.Add(newFriend);
            numFriendsOffline++;
            OfflineGroupTxt.text = "(" + numFriendsOffline + LangManager.instance.GetText("FriendPanelOfflineTxt");
            offlineGroupHeight += entryHeight;
            if (groupTwoOpen)
            {
                OfflineGroupRect.sizeDelta = new Vector2(0, offlineGroupHeight);
            }
            else
            {
                newFriendGO.SetActive(false);
            }
        }

        numOfFriends++;
        totalHeight += entryHeight;
        // The container is sized from the open flags, like AccordionControls, rather than from
        // totalHeight.
        CombinedGroupsRect.sizeDelta = new Vector2(0, margins + (groupOneOpen ? onlineGroupHeight : 0) + ((groupTwoOpen ? offlineGroupHeight : groupHeight)));

        versusMenuManager.ShowAddOrDeleteFriendInfo(2, friend.friendName, friend.friendNumber);
    }

    /// <summary>
    /// Only checks that the id belongs to a listed friend, then rebuilds every position from each
    /// entry's presenceAsBool, so the entry's friendData must already hold the new presence before
    /// this call.
    /// </summary>
    public void FriendPresenceChanged(string friendId, string presence)
    {
        if (numOfFriends < 1) return;

        bool friendFound = false; 
        for (int i = 0; i<friendEntriesList.Count;i++)
        {
            if(friendEntriesList[i].friendData.GetFriendId() == friendId)
            {
                friendFound = true;
                break;
            }
        }
        if (!friendFound)
        {
            Debug.Log("friend not found on list.");
            return;
        }
        RearangeFriendList();
    }

    /// <summary>
    /// fromBtn only decides whether the click sound plays; with nothing selected this does nothing.
    /// </summary>
    public void UnselectAll(bool fromBtn)
    {
        if (FriendsSelected.Count > 0)
        {
            if (fromBtn)
                AudioManager.Instance.AudioTouch();

            FriendsSelected.Clear();

            if (DeleteBtn.color != Color.gray)
                DeleteBtn.color = Color.gray;

            if (UnselectBtn.color != Color.gray)
                UnselectBtn.color = Color.gray;

            if (UnselectCheckboxIcon.color != checkOff)
                UnselectCheckboxIcon.color = checkOff;

            CheckInviteBtnHidden();

            for (int i = 0; i < friendEntriesList.Count; i++)
            {
                friendEntriesList[i].SetLayout((int)FriendListSelectionLayout.unselected);
            }
        }
    }

    /// <summary>
    /// Only opens the confirmation (info -1); the deletion itself starts in DeleteConfirmCallback.
    /// </summary>
    public void DeleteSelectedFriends()
    {
        if (FriendsSelected.Count > 0)
        {
            AudioManager.Instance.AudioTouch();

            if (!deletingFriend)
            {
                versusMenuManager.ShowAddOrDeleteFriendInfo(-1);
            }
        }
    }

    public void DeleteConfirmCallback(bool confirm)
    {
        if (confirm && !deletingFriend)
        {
            deletingFriend = true;
            // The same FriendsSelected list is read again in OnFriendsDeleted to choose which
            // entries to destroy, so it is only cleared after the result arrives.
            FirebaseManager.Instance.DeleteFriendsFromList(FriendsSelected, OnFriendsDeleted);
        }
    }

    /// <summary>
    /// On failure, the entries and selection are kept and only deletingFriend is reset and info -3
    /// is shown; on success, info -2 is shown.
    /// </summary>
    void OnFriendsDeleted(bool success)
    {
        if (success)
        {
            // The invite button is parked before destroying entries so it cannot be destroyed
            // along with a selected entry.
            CheckInviteBtnHidden();

            // The loop walks backwards so RemoveAt does not skip the next entry, and
            // RearangeFriendList then closes the gaps left behind.
            for (int i = friendEntriesList.Count - 1; i >= 0; i--)
            {
                if (FriendsSelected.Contains(friendEntriesList[i].friendData.GetFriendId()))
                {
                    Destroy(friendEntriesList[i].gameObject);
                    friendEntriesList.RemoveAt(i);
                }
            }
            RearangeFriendList();

            FriendsSelected.Clear();

            if (DeleteBtn.color != Color.gray)
                DeleteBtn.color = Color.gray;

            if (UnselectBtn.color != Color.gray)
                UnselectBtn.color = Color.gray;

            if (UnselectCheckboxIcon.color != checkOff)
                UnselectCheckboxIcon.color = checkOff;
        }

        deletingFriend = false;
        versusMenuManager.ShowAddOrDeleteFriendInfo(success ? -2 : -3);
    }

    /// <summary>
    /// Recomputes every row from scratch in list order. Online entries are placed at tempOnline
    /// times 138, and offline entries at 120 plus tempOffline times 138. Each entry's visibility
    /// follows its group's open flag, and the counts, heights and labels are rebuilt to match.
    /// </summary>
    void RearangeFriendList()
    {
        if (friendEntriesList == null) return;

        Debug.Log("Rearranging friends list");
        int tempOnline = 0;
        int tempOffline = 0;

        for(int i = 0; i < friendEntriesList.Count; i++)
        {
            if (friendEntriesList[i].friendData.presenceAsBool)
            {
                friendEntriesList[i].SetPosition(OnlineGroupTransform, tempOnline * entryHeight);
                if (friendEntriesList[i].gameObject.activeSelf != groupOneOpen)
                    friendEntriesList[i].gameObject.SetActive(groupOneOpen);
                tempOnline++;
            }
            else
            {
                friendEntriesList[i].SetPosition(OfflineGroupTransform, groupHeight + tempOffline * entryHeight);
                if (friendEntriesList[i].gameObject.activeSelf != groupTwoOpen)
                    friendEntriesList[i].gameObject.SetActive(groupTwoOpen);
                tempOffline++;
            }
        }

        numFriendsOnline = tempOnline;
        numFriendsOffline = tempOffline;
        onlineGroupHeight = numFriendsOnline * entryHeight;
        offlineGroupHeight = groupHeight + (numFriendsOffline * entryHeight);
        totalHeight = (margins + onlineGroupHeight + offlineGroupHeight);
        // totalHeight and this first size are the fully expanded values; the second assignment
        // below, which respects collapsed groups, is the one that takes effect.
        CombinedGroupsRect.sizeDelta = new Vector2(0, totalHeight);
        OnlineGroupRect.sizeDelta = new Vector2(0, groupOneOpen ? onlineGroupHeight : 0);
        OfflineGroupRect.sizeDelta = new Vector2(0, groupTwoOpen ? offlineGroupHeight : groupHeight);
        CombinedGroupsRect.sizeDelta = new Vector2(0, margins + (groupOneOpen ? onlineGroupHeight : 0) + ((groupTwoOpen ? offlineGroupHeight : groupHeight)));
        OnlineGroupTxt.text = "(" + numFriendsOnline + LangManager.instance.GetText("FriendPanelOnlineTxt");
        OfflineGroupTxt.text = "(" + numFriendsOffline + LangManager.instance.GetText("FriendPanelOfflineTxt");
    }

    /// <summary>
    /// The button is moved only while it is parked under the online group, and worldPositionStays
    /// is false so it keeps its local placement inside the new entry.
    /// </summary>
    void SetInviteBtn(Transform parent)
    {
        if (InviteButtonTransform.parent == OnlineGroupTransform)
        {
            InviteButtonTransform.SetParent(parent, false);
            InviteButtonTransform.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Parking means reparenting the button under the online group and hiding it; SetInviteBtn
    /// treats that parent as the hidden state.
    /// </summary>
    void CheckInviteBtnHidden()
    {
        if (InviteButtonTransform == null) return;

        if (InviteButtonTransform.parent != OnlineGroupTransform)
        {
            InviteButtonTransform.SetParent(OnlineGroupTransform, false);
            InviteButtonTransform.gameObject.SetActive(false);
        }
    }

    public void ImportFriendsBtnPressed()
    {
        AudioManager.Instance.AudioTouch();

        // Only one import runs at a time; the flag is cleared by OnFacebookFriendsImported or by
        // the reload it triggers.
        if (waitingImportCallback)
        {
            return;
        }

        waitingImportCallback = true;
        versusMenuManager.ShowAddOrDeleteFriendInfo(4);
        FirebaseManager.Instance.StartImportingFacebookFriends(OnFacebookFriendsImported);
    }

    void OnFacebookFriendsImported(bool success)
    {
        if (!success || FirebaseManager.Instance.friendsReferences == null)
        {
            waitingImportCallback = false;
            versusMenuManager.ShowAddOrDeleteFriendInfo(6);
            return;
        }

        // New friends are counted as the references Firebase now holds minus the entries shown.
        // For example, 7 references and 5 entries give 2 new friends, which triggers a reload with
        // waitingImportCallback still set so OnFriendsLoaded skips the accordion toggle.
        int newFriendsCount = FirebaseManager.Instance.friendsReferences.Count - friendEntriesList.Count;

        if (newFriendsCount > 0)
        {
            FirebaseManager.Instance.GetFriendList(OnFriendsLoaded);
        }
        else
        {
            waitingImportCallback = false;
        }

        // The count is reported even when it is zero or below, in which case no reload happens and
        // the flag has already been cleared.
        versusMenuManager.ShowAddOrDeleteFriendInfo(5, null, newFriendsCount);
        FirebaseManager.Instance.importedFriendsThisSession = true;
    }

    public void InviteButtonPressed()
    {
        // An invite needs exactly one selected, non-empty id and a signed-in player.
        if (FriendsSelected.Count != 1 || string.IsNullOrEmpty(FriendsSelected[0]))
        {
            return;
        }

        if (!FirebaseManager.Instance.signedIn)
        {
            return;
        }

        // The id is stored here and used later by InviteFriendToPlay once the manager has handled
        // the room request.
        friendToSendInvitation = FriendsSelected[0];
        versusMenuManager.TryCreateFriendRoom();
    }

    public void InviteFriendToPlay()
    {
        // The stored id is used once and then cleared, so a repeated call without a new
        // InviteButtonPressed does nothing.
        if (!string.IsNullOrEmpty(friendToSendInvitation))
        {
            FirebaseFriendMatch.Instance.CreateNewRoomFromBtn(friendToSendInvitation);
            friendToSendInvitation = null;
        }
    }
}
