/*
 * Drives a slide-in notification bar with two modes: a friend's match invitation the user can
 * accept or reject, or a notice that a friend is online with an offer to challenge them.
 * Activating the parent runs OnEnable's slide-in, which unlocks the buttons when it ends. HideBar
 * slides the bar out, and BarHidden then deactivates the parent, resets state and, in invitation
 * mode, sends the user's answer to FirebaseFriendMatch. The boolean fields act as a state machine
 * that decides whether a new invitation or online notice is shown, swapped in or rejected. Invoke
 * timeouts and DelayedHide dismiss bars and background invitations that nobody answers.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InvitationBarScript : MonoBehaviour
{
    TextMeshProUGUI myTxt, AcceptTxt;
    Image DismissIcon;
    RectTransform myRect;
    /// <summary>
    /// canInteract gates ButtonPressed: it becomes true only after a slide-in tween finishes and is
    /// cleared whenever the bar starts hiding or changes state. cancelCallback carries HideBar's
    /// noCallback flag through to BarHidden.
    /// </summary>
    bool init, accepted, cancelCallback, canInteract;
    /// <summary>
    /// iCancelInvitation stops ButtonPressed from calling CancelMatchMaking again once this bar has
    /// cancelled the background invitation. friendJoined blocks that cancel after the friend has
    /// joined.
    /// </summary>
    bool friendOnlineMode, friendJoined, iCancelInvitation;

    public bool showingBar, creatingBackgroundRoom, showingInvitation, invitationCancelled;
    public FirebaseFriendMatch.Invitation curInvitation;
    FriendReference friendOnline;

    /// <summary>
    /// Id of the slide-out tween. HideBar checks it so that a second call during the slide-out is
    /// ignored.
    /// </summary>
    int barDismissId;

    /// <summary>
    /// Finds the text and icon children by fixed child index (0 for the message, 5 for the accept
    /// label), so the bar's hierarchy order must match these indices.
    /// </summary>
    void Init() {
        myTxt = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        AcceptTxt = transform.GetChild(5).GetComponent<TextMeshProUGUI>();
        DismissIcon = transform.GetChild(3).GetComponent<Image>();
        myRect = GetComponent<RectTransform>();
        init = true;
    }

    void UnlockInteraction() {
        canInteract = true;
    }

    void OnEnable() {
        // The bar is shown by activating its parent, so every activation slides it to y -55 over
        // 0.3 s. The buttons unlock only when that slide ends.
        LeanTween.moveY(myRect, -55f, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(UnlockInteraction);
    }

    /// <summary>
    /// The guard order matters. A background room in progress or an invitation already on screen
    /// rejects the new invitation, a friend-online notice is replaced by it, and any other visible
    /// bar rejects it.
    /// </summary>
    public void ShowNewInvitation(FirebaseFriendMatch.Invitation invitation) {
        if(creatingBackgroundRoom) {
            Debug.Log("Recieved invitation while creating a background room, will auto reject");
            FirebaseFriendMatch.Instance.IacceptInvitation(false, invitation, RejectReason.creatingRoom);
            return;
        }

        if(showingInvitation) {
            Debug.Log("tried to show invitation while showing another invitation, should never happen, will auto reject new invitation");
            FirebaseFriendMatch.Instance.IacceptInvitation(false, invitation, RejectReason.internalError);
            return;
        }

        if(friendOnlineMode) {
            Debug.Log("recieved invitation while showing a friend online, will auto dismiss and show the recieved invitation");

            // Buttons stay locked until the bar slides back in. The online notice's 6 s auto-hide
            // is cancelled so it cannot hide the invitation.
            canInteract = false;
            curInvitation = invitation;
            friendOnlineMode = false;
            showingInvitation = true;
            invitationCancelled = false;
            iCancelInvitation = false;
            friendJoined = false;

            if(IsInvoking("BarIgnoredTimeout")) CancelInvoke("BarIgnoredTimeout");
            // The bar stays active here, so OnEnable will not run again. It slides out to y 220,
            // and ShowSwappedInvitation slides it back in with the invitation text.
            LeanTween.moveY(myRect, 220f, 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(ShowSwappedInvitation);
            return;
        }

        if(showingBar) {
            // not even a friendOnline bar should be showing if we are here, this condition should NEVER happen
            // but just in case, we will try to recover by rejecting the invitation
            Debug.Log("Bar still active when tried to show a recieved invitation, will auto reject ");
            FirebaseFriendMatch.Instance.IacceptInvitation(false, invitation, RejectReason.internalError);
            return;
        }


        // Child references are looked up once, on the first bar shown.
        if(!init) Init();

        curInvitation = invitation;
        myTxt.text = curInvitation.friendName + LangManager.instance.GetText("InvitationRecievedTxt");
        AcceptTxt.text = LangManager.instance.GetText("Accept");

        friendOnlineMode = false;
        showingInvitation = true;
        invitationCancelled = false;
        iCancelInvitation = false;
        friendJoined = false;

        ShowBar();
    }

    /// <summary>
    /// Marks the invitation cancelled, so BarHidden reports it through CancelledInvitationOnBar
    /// instead of sending an answer. It then shows the erased text and hides after 3 s. It uses
    /// myTxt, so Init must already have run.
    /// </summary>
    public void CurrentInvitationCancelled() {
        invitationCancelled = true;
        canInteract = false;
        if(IsInvoking("BarIgnoredTimeout")) CancelInvoke("BarIgnoredTimeout");
        if(IsInvoking("InvitationIgnoredTimeout")) CancelInvoke("InvitationIgnoredTimeout");
        myTxt.text = LangManager.instance.GetText("InvitationErasedTxt");
        StartCoroutine("DelayedHide", 3);
    }

    /// <summary>
    /// The notice is shown only when the bar is idle, so a second friend coming online while a
    /// notice is up is dropped. A notice nobody answers hides after 6 s.
    /// </summary>
    public void FriendIsOnline(FriendReference friend) {
        if(creatingBackgroundRoom) {
            Debug.Log("already handling a backgorund invitation, will skip friend online notification");
            return;
        }

        if(showingInvitation) {
            Debug.Log("showing an invitation, will skip friend online notification");
            return;
        }

        if(showingBar) {
            Debug.Log("bar showing another friend online status, should change the friend referene with the new one, currently will not show the new.");
            return;
        }

        if(!init) Init();

        friendOnline = friend;
        
        myTxt.text = friend.friendName + LangManager.instance.GetText("FriendOnlineTxt");
        AcceptTxt.text = LangManager.instance.GetText("FriendPanelChallengeBtn");

        friendOnlineMode = true;

        ShowBar();
        Invoke("BarIgnoredTimeout", 6f);
    }

    void ShowSwappedInvitation() {
        myTxt.text = curInvitation.friendName + LangManager.instance.GetText("InvitationRecievedTxt");
        AcceptTxt.text = LangManager.instance.GetText("Accept");
        LeanTween.moveY(myRect, -55f, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(UnlockInteraction);
    }

    void ShowBar() {
        showingBar = true;
        // Activating the parent fires OnEnable, which plays the slide-in.
        transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing when the bar is already inactive or already sliding out. Otherwise it cancels
    /// both timeouts, locks the buttons and slides the bar to y 220 over 0.3 s. Passing noCallback
    /// true hides the bar without answering the invitation.
    /// </summary>
    public void HideBar(bool noCallback) {
        if(transform.parent.gameObject.activeSelf && !LeanTween.isTweening(barDismissId)) {
            if(IsInvoking("BarIgnoredTimeout")) CancelInvoke("BarIgnoredTimeout");
            if(IsInvoking("InvitationIgnoredTimeout")) CancelInvoke("InvitationIgnoredTimeout");
            canInteract = false;
            cancelCallback = noCallback;
            barDismissId = LeanTween.moveY(myRect, 220f, 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(BarHidden).id;
        }
    }

    /// <summary>
    /// Runs when the slide-out ends. In friend-online mode it only clears the friend and
    /// background-room state. In invitation mode it answers unless the invitation was cancelled or
    /// hidden with noCallback: for example, Accept sets accepted to true, so this sends
    /// IacceptInvitation(true, invitation, notRejected), while Reject sends userRejected. A
    /// cancelled invitation is reported by its room key instead.
    /// </summary>
    void BarHidden() {
        transform.parent.gameObject.SetActive(false);
        showingBar = false;
        showingInvitation = false;
        if(friendOnlineMode) {
            friendOnline = null;
            friendOnlineMode = false;
            creatingBackgroundRoom = false;
        } else {
            if(!invitationCancelled && !cancelCallback) FirebaseFriendMatch.Instance.IacceptInvitation(
                accepted, curInvitation, accepted ? RejectReason.notRejected : RejectReason.userRejected
            );
            else if(invitationCancelled) FirebaseFriendMatch.Instance.CancelledInvitationOnBar(curInvitation.roomKey);

            accepted = false;
            invitationCancelled = false;
            cancelCallback = false;
        }
    }

    /// <summary>
    /// Hides the bar without answering and returns the room key of curInvitation, or null. This
    /// class sets curInvitation only when an invitation arrives and does not clear it on hide, so
    /// after a hide it still holds the last invitation.
    /// </summary>
    public string GetInvitationKeyAndAutoHide() {
        HideBar (true);
        return curInvitation == null ? null : curInvitation.roomKey;
    }

    /// <summary>
    /// canInteract stays false during background room creation, so a dismiss press then lands in
    /// this locked branch. That dismiss cancels matchmaking once, unless the friend has already
    /// joined, and hides the bar without a callback. Any other press locks the buttons at once, so
    /// a double tap acts only once.
    /// </summary>
    public void ButtonPressed(bool accept) {
        if(!canInteract) {
            if(creatingBackgroundRoom && !accept && !friendJoined && !iCancelInvitation) {
                iCancelInvitation = true;
                FirebaseFriendMatch.Instance.CancelMatchMaking();
                HideBar(true);
            }
            return;
        }
        canInteract = false;
        
        if(friendOnlineMode) {
            if(IsInvoking("BarIgnoredTimeout")) CancelInvoke("BarIgnoredTimeout");
            if(accept) {
                // In the Versus scene, the menu manager creates the room directly. Elsewhere the
                // bar stays up showing progress, and BackgroundRoomCreated and
                // FriendJoinedBackgroundRoom drive it from here on.
                if(DataControl.Instance.GetCurSceneIndex().Equals((int)Scenes.Versus)) {
                    Camera.main.GetComponent<VersusMenuManager>().CreateRoomFromInvitationBar(friendOnline.GetFriendId());
                    HideBar(true);
                } else {
                    myTxt.text = LangManager.instance.GetText("CreatingInvitationTxt");
                    creatingBackgroundRoom = true;
                    FirebaseFriendMatch.Instance.CreateNewRoomInBackground(friendOnline.GetFriendId());
                }
            } else {
                HideBar(false);
            }
        } else {
            // The answer is sent from BarHidden once the slide-out completes.
            accepted = accept;
            
            HideBar(false);
        }
    }

    /// <summary>
    /// On success it waits 25 s for the friend to join. On failure it hides after 3 s, and
    /// BarHidden then clears creatingBackgroundRoom because friendOnlineMode is still set.
    /// </summary>
    public void BackgroundRoomCreated(bool success) {
        if(success) {
            friendJoined = false;
            myTxt.text = LangManager.instance.GetText("SendInvitationSuccessTxt");
            // give the friend 25 seconds before timing out
            Invoke("InvitationIgnoredTimeout", 25f);
        } else {
            myTxt.text = LangManager.instance.GetText("SendInvitationFailTxt");
            StartCoroutine("DelayedHide", 3);
        }
    }

    public void FriendJoinedBackgroundRoom(bool success) {
        // The pending 25 s timeout is cancelled first, even when the bar is no longer shown.
        if(IsInvoking("InvitationIgnoredTimeout")) CancelInvoke("InvitationIgnoredTimeout");
        if(!transform.parent.gameObject.activeSelf) {
            Debug.Log("match from sent invitation callback on friendOnlineBar while bar is inactive!");
            return;
        }

        if(success) {
            // Setting friendJoined stops a later dismiss press from cancelling matchmaking. The
            // versus menu opens after 1 s.
            friendJoined = true;
            myTxt.text = LangManager.instance.GetText("InvitationAcceptedTxt");
            Invoke("GoToVersusMenu", 1f);
        } else {
            myTxt.text = LangManager.instance.GetText("InvitationErasedTxt");
            StartCoroutine("DelayedHide", 3);
        }
    }

    /// <summary>
    /// Fires 6 s after an online notice appears if nobody presses a button. Hiding in friend-online
    /// mode sends nothing.
    /// </summary>
    void BarIgnoredTimeout() {
        if(canInteract) canInteract = false;
        HideBar(false);
    }

    /// <summary>
    /// Fires 25 s after a background room is created if the friend has not joined. It cancels
    /// matchmaking, marks the invitation as cancelled by this bar so a dismiss press will not
    /// cancel again, and hides after 3 s.
    /// </summary>
    void InvitationIgnoredTimeout() {
        if(canInteract) canInteract = false;
        myTxt.text = LangManager.instance.GetText("InvitationIgnoredTxt");
        iCancelInvitation = true;
        FirebaseFriendMatch.Instance.CancelMatchMaking();
        StartCoroutine("DelayedHide", 3);
    }

    /// <summary>
    /// Waits the given number of seconds, then hides with the callback allowed. When
    /// invitationCancelled is set, that hide reports the cancellation.
    /// </summary>
    IEnumerator DelayedHide(float delay) {
        yield return new WaitForSeconds(delay);
        HideBar(false);
    }

    /// <summary>
    /// Outside the Versus scene, it sets a static flag on VersusMenuManager and loads that scene.
    /// Inside it, it asks the existing manager to show the background room's status.
    /// </summary>
    void GoToVersusMenu() {
        HideBar(false);
        if(!DataControl.Instance.GetCurSceneIndex().Equals((int)Scenes.Versus)) {
            VersusMenuManager.invitationInBackgroundAccepted = true;
            SceneManager.LoadScene((int)Scenes.Versus);
        } else {
            Camera.main.GetComponent<VersusMenuManager>().ShowStatusPanelForBackgroundRoom();
        }
    }
}
