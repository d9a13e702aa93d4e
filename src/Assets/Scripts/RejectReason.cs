// Why an invitation was not accepted (InvitationBarScript -> FirebaseFriendMatch.IacceptInvitation).
public enum RejectReason
{
    notRejected,
    userRejected,
    creatingRoom,
    internalError
}
