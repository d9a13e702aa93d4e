// The two folding groups of the friend list (FriendListLayoutController.AccordionControls).
public enum FriendListGroup
{
    /// <summary>
    /// AccordionControls compares its int argument with these: online 0, offline 1.
    /// </summary>
    online,
    offline
}
