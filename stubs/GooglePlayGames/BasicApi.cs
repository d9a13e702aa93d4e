// Stand-in for GooglePlayGames.BasicApi (Google Play Games plugin): the client configuration and the
// leaderboard request/result types the game uses.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Each enum holds only the value the game passes, whereas the plugin's enums have more, such
    /// as network-only reads and the social collection.
    /// </summary>
    public enum DataSource { ReadCacheOrNetwork }

    public enum LeaderboardStart { TopScores }

    public enum LeaderboardCollection { Public }

    public enum LeaderboardTimeSpan { AllTime }

    public class PlayGamesClientConfiguration
    {
        internal bool SavedGamesEnabled { get; private set; }
        internal bool RequestsIdToken { get; private set; }

        public class Builder
        {
            private bool savedGames, idToken;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public Builder RequestIdToken()
            {
                idToken = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { SavedGamesEnabled = savedGames, RequestsIdToken = idToken };
            }
        }
    }

    public class LeaderboardScoreData
    {
        public bool Valid { get; private set; }
        public IScore[] Scores { get; private set; }
        public IScore PlayerScore { get; private set; }

        internal LeaderboardScoreData(bool valid, IScore[] scores, IScore playerScore)
        {
            Valid = valid;
            Scores = scores;
            PlayerScore = playerScore;
        }
    }
}
