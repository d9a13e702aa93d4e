// How a rewarded video shown through AppodealManager.TryShowVideo ended (BadgeManager.AdFinished, DailyRewardManager).
public enum VideoResult
{
    Finished,
    Skipped,
    Failed
}
