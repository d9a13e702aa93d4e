// Layouts of a friend entry, as FriendListEntryScript.SetLayout(int) reads them: 1 plain checkbox with stats,
// 2 green check with the stats hidden (the single selection, which holds the Invite button), 3 blue check.
public enum FriendListSelectionLayout
{
    /// <summary>
    /// The numbering starts at 1; SetLayout receives these as ints.
    /// </summary>
    unselected = 1,
    firstOrLast = 2,
    selected = 3
}
