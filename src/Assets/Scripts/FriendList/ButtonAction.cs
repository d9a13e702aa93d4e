namespace VersusMenuButtonEvents
{
    // Controls of the versus menu reported to VersusMenuManager.InputFieldUnselected (FriendListLayoutController).
    public enum ButtonAction
    {
        /// <summary>
        /// Its int value is the field number that InputFieldUnselected receives.
        /// </summary>
        input_addFriend
    }
}
