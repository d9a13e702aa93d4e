// Stand-in for the Google Play Games plugin (GooglePlayGames, 0.9/0.10-era API): signs in as a local
// player (env BAIKOH_PLAYER, default "Player"; id "g" + a number made from the name) and keeps the
// players, leaderboards, achievements and saved games under BAIKOH_CLOUD/playgames, so processes that share
// BAIKOH_CLOUD share them; the game's achievements are its Play Games configuration (games-ids.xml). The device
// (Application.persistentDataPath) remembers whether it is signed in, which silent sign-in needs, as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private readonly PlayGamesClientConfiguration configuration;
        private readonly PlayGamesLocalUser user;
        private readonly SavedGameClient savedGames;

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
            user = new PlayGamesLocalUser(this, configuration.RequestsIdToken);
            savedGames = new SavedGameClient(user);
        }

        public static PlayGamesPlatform Instance { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform(configuration);
        }

        public ILocalUser localUser { get { return user; } }

        public ISavedGameClient SavedGame { get { return configuration.SavedGamesEnabled ? savedGames : null; } }

        // silent: signs in only if this device is still signed in from before, without asking the player.
        public void Authenticate(Action<bool> callback, bool silent)
        {
            bool ok = !silent || File.Exists(SignedInMark);
            if (ok)
            {
                user.SignIn();
                LocalCloud.Update<Dictionary<string, string>>(PlayersPath, players => players[user.id] = user.userName);
                File.WriteAllText(SignedInMark, user.id);
            }
            if (callback != null) callback(ok);
        }

        public void SignOut()
        {
            user.SignOut();
            LocalCloud.Delete(SignedInMark);
        }

        // Keeps the player's best score on the board.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
                LocalCloud.Update<Dictionary<string, ScoreEntry>>(LocalCloud.PathOf("playgames", "leaderboards", board + ".json"), scores =>
                {
                    ScoreEntry old;
                    if (!scores.TryGetValue(user.id, out old) || old.Score < score)
                        scores[user.id] = new ScoreEntry { Score = score, Time = DateTime.UtcNow };
                });
            if (callback != null) callback(user.authenticated);
        }

        // Highest first (the earlier of equal scores first); the player's own score has rank 0 if unranked.
        public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (!user.authenticated)
            {
                callback(new LeaderboardScoreData(false, new IScore[0], null));
                return;
            }
            Dictionary<string, ScoreEntry> scores = LocalCloud.Read<Dictionary<string, ScoreEntry>>(
                LocalCloud.PathOf("playgames", "leaderboards", board + ".json")) ?? new Dictionary<string, ScoreEntry>();
            Score[] ranked = scores.OrderByDescending(s => s.Value.Score).ThenBy(s => s.Value.Time)
                .Select((s, i) => new Score(s.Key, s.Value.Score, i + 1)).ToArray();
            Score mine = ranked.FirstOrDefault(s => s.userID == user.id) ?? new Score(user.id, 0, 0);
            callback(new LeaderboardScoreData(true, ranked.Take(rowCount).ToArray<IScore>(), mine));
        }

        // The profiles of the known players among the ids, in the order asked.
        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            Dictionary<string, string> players = LocalCloud.Read<Dictionary<string, string>>(PlayersPath) ?? new Dictionary<string, string>();
            callback(userIds.Where(players.ContainsKey).Select(id => (IUserProfile)new Profile(players[id])).ToArray());
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (user.authenticated)
                LocalCloud.Update<Dictionary<string, double>>(AchievementsPath, kept =>
                {
                    double old;
                    if (!kept.TryGetValue(achievementId, out old) || old < progress) kept[achievementId] = progress;
                });
            if (callback != null) callback(user.authenticated);
        }

        // Every achievement of the game, locked ones too: the game's Play Games configuration (games-ids.xml, as the
        // Play Console exports it, next to this library) lists them.
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (!user.authenticated)
            {
                callback(new IAchievement[0]);
                return;
            }
            Dictionary<string, double> kept = LocalCloud.Read<Dictionary<string, double>>(AchievementsPath) ?? new Dictionary<string, double>();
            double progress;
            callback(XDocument.Load(Path.Combine(AppContext.BaseDirectory, "games-ids.xml")).Root.Elements("string")
                .Where(e => ((string)e.Attribute("name")).StartsWith("achievement_", StringComparison.Ordinal))
                .Select(e => (IAchievement)new Achievement(e.Value, kept.TryGetValue(e.Value, out progress) && progress >= 100.0)).ToArray());
        }

        // Play Games' own achievements screen opens over the game: what it lists goes to standard output, where the
        // host shows the screen.
        public void ShowAchievementsUI()
        {
            Dictionary<string, double> kept = LocalCloud.Read<Dictionary<string, double>>(AchievementsPath) ?? new Dictionary<string, double>();
            System.Console.WriteLine("Play Games achievements: " + string.Join(", ", kept.Select(a => a.Key + (a.Value >= 100.0 ? " unlocked" : " " + a.Value + "%"))));
        }

        private string PlayersPath { get { return LocalCloud.PathOf("playgames", "players.json"); } }

        private string AchievementsPath { get { return LocalCloud.PathOf("playgames", "achievements", user.id + ".json"); } }

        private static string SignedInMark { get { return Path.Combine(Application.persistentDataPath, "playgames-signed-in"); } }

        private class ScoreEntry
        {
            public long Score;
            public DateTime Time;
        }

        private class Score : IScore
        {
            public string userID { get; private set; }
            public long value { get; private set; }
            public int rank { get; private set; }

            public Score(string userID, long value, int rank)
            {
                this.userID = userID;
                this.value = value;
                this.rank = rank;
            }
        }

        private class Profile : IUserProfile
        {
            public string userName { get; private set; }

            public Profile(string userName) { this.userName = userName; }
        }

        private class Achievement : IAchievement
        {
            public string id { get; private set; }
            public bool completed { get; private set; }

            public Achievement(string id, bool completed)
            {
                this.id = id;
                this.completed = completed;
            }
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly PlayGamesPlatform platform;
        private readonly bool idTokenRequested;

        internal PlayGamesLocalUser(PlayGamesPlatform platform, bool idTokenRequested)
        {
            this.platform = platform;
            this.idTokenRequested = idTokenRequested;
        }

        public bool authenticated { get; private set; }
        public string userName { get; private set; }
        internal string id { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(callback, false);
        }

        // An unsecured JWT naming the player (sub = player id), if the configuration asked for id tokens.
        public string GetIdToken()
        {
            if (!authenticated || !idTokenRequested) return null;
            return LocalCloud.UnsignedToken(new { iss = "playgames", sub = id, name = userName, iat = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
        }

        internal void SignIn()
        {
            string name = Environment.GetEnvironmentVariable("BAIKOH_PLAYER");
            userName = string.IsNullOrEmpty(name) ? "Player" : name;
            id = "g" + LocalCloud.NumericId(userName);
            authenticated = true;
        }

        internal void SignOut()
        {
            authenticated = false;
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class PlatformUtils
    {
        public static bool Supported { get { return true; } }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    // The game imports this namespace (MultiplayerController.cs) but uses nothing from it.
    public sealed class Participant
    {
    }
}
