/*
 * Holds one friend's display data: their id, name and number, a chicken flag, win and loss counts,
 * a games-played count kept as text, and online presence. The three constructors each fill a
 * different subset of these fields and leave the rest at their defaults. SetPrescence keeps the
 * presence text and its bool mirror in step. ResetData returns every field to placeholder values.
 */
using UnityEngine;
using Firebase.Auth;
using Firebase.Database;
using TMPro;

public class FriendReference
{
    private string friendId;

    public string friendName = string.Empty;
    public long friendNumber;
    /// <summary>
    /// Stored as text; the friend list row only treats the exact value "yes" as set.
    /// </summary>
    public string isChicken = "no";
    /// <summary>
    /// Kept as a string and parsed on each read, so text that isn't a number counts as zero games.
    /// </summary>
    public string timesPlayedWith = "0";

    public long won;
    public long lost;

    /// <summary>
    /// True only when the presence text is exactly "Online"; set it through SetPrescence so both
    /// fields agree.
    /// </summary>
    public bool presenceAsBool;
    private string presence = "Offline";

    public FriendReference(string friendId, string numOfGames)
    {
        SetFriendId(friendId);
        timesPlayedWith = numOfGames;
    }
    
    public FriendReference(string friendId, string name, long number, bool online, string numOfGames)
    {
        SetFriendId(friendId);
        friendName = name;
        friendNumber = number;
        timesPlayedWith = numOfGames;
        SetPrescence(online ? "Online" : "Offline");
    }

    public FriendReference(string friendId, string name, long number, string friendChicken, long friendWon, long friendLost)
    {
        SetFriendId(friendId);
        friendName = name;
        friendNumber = number;
        isChicken = friendChicken;
        won = friendWon;
        lost = friendLost;
    }

    public void SetFriendId(string friendId)
    {
        this.friendId = friendId;
    }

    public void SetPrescence(string presence)
    {
        this.presence = presence;
        presenceAsBool = presence == "Online";
    }

    public string GetFriendId()
    {
        return friendId;
    }

    public string GetPrescence()
    {
        return presence;
    }

    /// <summary>
    /// Example: "4" is stored back as "5" and 5 is returned. If the text doesn't parse, TryParse
    /// leaves 0, the stored text stays unchanged, and 1 is returned.
    /// </summary>
    public int AddAndGetNumOfGames()
    {
        int gamesPlayed = 0;
        if (int.TryParse(timesPlayedWith, out gamesPlayed))
            timesPlayedWith = (gamesPlayed + 1).ToString();

        gamesPlayed++;
        // In case of something went wrong -> make sure number won't be less than zero (will be shown in the UI)
        return gamesPlayed < 0 ? 0 : gamesPlayed;
    }

    public int GetNumOfGames()
    {
        int gamesPlayed = 0;
        int.TryParse(timesPlayedWith, out gamesPlayed);

        // In case of something went wrong -> make sure number won't be less than zero (will be shown in the UI)
        return gamesPlayed < 0 ? 0 : gamesPlayed;
    }

    /// <summary>
    /// The id and name become "-" placeholders, not empty strings or null.
    /// </summary>
    public void ResetData()
    {
        friendId = "-";
        presence = "Offline";
        friendName = "-";
        isChicken = "no";
        timesPlayedWith = "0";
        friendNumber = 0;
        won = 0;
        lost = 0;
        presenceAsBool = false;
    }
}
