// One leaderboard row. A struct: the callers fill one value and add it to a list again and again
// (FacebookManager, MultiplayerController).
public struct LeaderboardData
{
    public string name;
    public int score;
}
