// Google Play Games (sign-in from settings' Google button, the global leaderboard and the
// achievements on the scores screen, cloud save and its conflict panel) and Facebook (log in and out, the
// friends' leaderboard, share at game over). Two data folders on one cloud folder are two phones on one server;
// each phone's accounts come from BAIKOH_PLAYER, BAIKOH_FB_USER and BAIKOH_FB_FRIENDS.
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Baikoh.Tests.GameRun;

namespace Baikoh.Tests
{
    public class SocialTests
    {
        static readonly string[] Accounts = { "wait 8", "tap Settings", "wait 2", "tap accountsBtn", "wait 1" };
        static readonly string[] Rankings = { "tap Scores", "wait 2", "tap RankingBtn", "wait 3" };

        // The rows of the leaderboard on screen: "name score", top first.
        static string[] Rows(string screen) => Enumerable.Range(1, 11).Select(i => Value(screen, "Leaderboards/Boards/Row" + i + "/Name") + " " + Value(screen, "Leaderboards/Boards/Row" + i + "/Score"))
            .Where(r => r != "- -").ToArray();

        // A round on a phone past its first start (which shows the tutorial): words typed until the score reaches
        // `score`, then the letters fill the well. Returns the game-over screen and what `after` printed.
        static string Round(string data, string cloud, string[] env, int score, params string[] after)
        {
            using Session p = new Session(data, cloud, env);
            p.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6");
            RoundTests.Play(p, screen => screen.Contains("LostGroup/Score") || RoundTests.Score(screen) >= score, null, 60);
            // The wait lets the letters fill the well, so the round reaches game over before
            // "after" runs.
            string end = p.Do(new[] { "wait 200", "tap DismissBtn", "wait 30", "show" }.Concat(after).ToArray());
            Assert.Contains("LostGroup/Score: ", end);
            Assert.Equal("", p.Errors);
            return end;
        }

        [Fact]
        public void GoogleButtonSignsOutAndIn()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8"); // the first start signs in (BraviTiaIntro)
            var s = GameRun.Screens(g.Run(Accounts.Concat(new[] { "show", "tap GoogleLoginBtn", "wait 1", "show" }).ToArray()));
            Assert.Contains("GoogleLoginBtn/Text: UNLINK", s[0]);
            Assert.Contains("GoogleLoginBtn/Text: CONNECT", s[1]);
            // Signed out, the next start's silent sign-in does not sign in again.
            s = GameRun.Screens(g.Run(Accounts.Concat(new[] { "show", "tap GoogleLoginBtn", "wait 1", "show" }).ToArray()));
            Assert.Contains("GoogleLoginBtn/Text: CONNECT", s[0]);
            Assert.Contains("GoogleLoginBtn/Text: UNLINK", s[1]);
        }

        [Fact]
        public void GlobalLeaderboardListsTheScoresOfTwoPhonesAndTheRoundsAchievement()
        {
            using GameRun a = new GameRun(), b = new GameRun();
            Session.Run(a.Data, a.Cloud, Ann, "wait 8");
            // Ann plays to 20 and Bob to 1, so Ann's row should come first. The assertion below
            // checks this.
            int annScore = int.Parse(Value(Round(a.Data, a.Cloud, Ann, 20), "LostGroup/Score"));
            // Bob's phone uses Ann's cloud folder: one server, two phones.
            Session.Run(b.Data, a.Cloud, Bob, "wait 8");
            int bobScore = int.Parse(Value(Round(b.Data, a.Cloud, Bob, 1), "LostGroup/Score"));
            Assert.True(annScore > bobScore);
            string output = Session.Run(a.Data, a.Cloud, Ann, Rankings.Prepend("wait 8").Concat(new[] { "tap GlobalBtn", "wait 3", "show", "tap AchievementsBtn", "wait 1" }).ToArray());
            Assert.Contains("LeaderboardsTitle: GLOBAL RANKING", output);
            // The phone's own player is listed as "ME".
            Assert.Equal(new[] { "ME " + annScore, "Bob " + bobScore }, Rows(output));
            Assert.Contains("Play Games achievements: ACHIEVEMENT_ID_5 unlocked", output); // the first trap typed in the first round
        }

        [Fact]
        public void CloudSaveConflictKeepsTheChosenSave()
        {
            using GameRun a = new GameRun(), b = new GameRun(), c = new GameRun(), d = new GameRun();
            string[] player = { "BAIKOH_PLAYER=Ann" };
            Session.Run(a.Data, a.Cloud, player, "wait 8");
            // The round must earn coins, otherwise the device's and the cloud's coins could not be
            // told apart.
            string coins = Value(Round(a.Data, a.Cloud, player, 10), "LostGroup/TotalCoins");
            Assert.NotEqual("0", coins);
            // A new phone signed in as the same player: the cloud's save (after the round) against its own.
            var s = GameRun.Screens(Session.Run(b.Data, a.Cloud, player, "wait 8", "show", "tap CloudBtn", "wait 1", "show"));
            // The new phone starts with 0 coins, and the cloud's save holds the round's coins.
            Assert.Contains("CloudCanvas(Clone)/Popup/Device/Coins: 0", s[0]);
            Assert.Contains("CloudCanvas(Clone)/Popup/Cloud/Coins: " + coins, s[0]);
            // Choosing the cloud's save closes the panel and gives this phone the round's coins.
            Assert.DoesNotContain("CloudCanvas", s[1]);
            Assert.Contains("CurrentBaikoins: " + coins, Session.Run(b.Data, a.Cloud, player, "wait 8", "tap Store", "wait 2", "show"));
            // Keeping this device's save: its own coins stay and the cloud's save goes, so the next phone is not asked.
            Session.Run(c.Data, a.Cloud, player, "wait 8", "tap DeviceBtn", "wait 1");
            Assert.Contains("CurrentBaikoins: 0", Session.Run(c.Data, a.Cloud, player, "wait 8", "tap Store", "wait 2", "show"));
            // Phone d is not asked, because the cloud's save was replaced.
            Assert.DoesNotContain("CloudCanvas", Session.Run(d.Data, a.Cloud, player, "wait 8", "show"));
        }

        [Fact]
        public void ASaveChangedOnAnotherPhoneSinceThisOneReadItIsAskedForAtTheNextStart()
        {
            using GameRun a = new GameRun(), b = new GameRun();
            a.Run("wait 8");
            string mine = Value(Round(a.Data, a.Cloud, Array.Empty<string>(), 10), "LostGroup/TotalCoins");
            // Phone b takes the cloud's save and then changes it with a round of its own.
            Session.Run(b.Data, a.Cloud, Array.Empty<string>(), "wait 8", "tap CloudBtn", "wait 1");
            string theirs = Value(Round(b.Data, a.Cloud, Array.Empty<string>(), 10), "LostGroup/TotalCoins");
            // The totals must differ so the panel's two sides can be told apart.
            Assert.NotEqual(mine, theirs);
            var s = GameRun.Screens(a.Run("wait 8", "show", "tap DeviceBtn", "wait 1", "tap Store", "wait 2", "show"));
            Assert.Contains("CloudCanvas(Clone)/Popup/Device/Coins: " + mine, s[0]);
            Assert.Contains("CloudCanvas(Clone)/Popup/Cloud/Coins: " + theirs, s[0]);
            Assert.Matches(@"Cloud/Date: \d{4}-\d\d-\d\d", s[0]); // both saves' dates
            Assert.Matches(@"Device/Date: \d{4}-\d\d-\d\d", s[0]);
            // Choosing the device's save keeps this phone's coins.
            Assert.Contains("CurrentBaikoins: " + mine, s[1]);
            Assert.DoesNotContain("CloudCanvas", a.Run("wait 8", "show")); // the save kept is the cloud's now
        }

        [Fact]
        public void FacebookButtonLogsInAndOut()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            var s = GameRun.Screens(g.Run(Accounts.Concat(new[] { "show", "tap FbLoginBtn", "wait 0.5", "show", "wait 1", "show" }).ToArray()));
            Assert.Contains("FbLoginBtn/Text: CONNECT", s[0]);
            Assert.Contains("FbLoginBtn/Text: WAITING...", s[1]); // the login dialog is open
            Assert.Contains("FbLoginBtn/Text: UNLINK", s[2]);
            s = GameRun.Screens(g.Run(Accounts.Concat(new[] { "show", "tap FbLoginBtn", "wait 1", "show" }).ToArray()));
            Assert.Contains("FbLoginBtn/Text: UNLINK", s[0]); // the login is kept on the phone
            Assert.Contains("FbLoginBtn/Text: CONNECT", s[1]);
            // Leaving settings before the login's answer: the answer comes in the menu, and the login holds.
            s = GameRun.Screens(g.Run(Accounts.Concat(new[] { "tap FbLoginBtn", "tap Title", "wait 3", "show", "tap Settings", "wait 2", "tap accountsBtn", "wait 1", "show" }).ToArray()));
            // Settings were left before the login's answer, so the first screen is the title
            // screen.
            Assert.StartsWith("scene 1 titlescreen", s[0]);
            Assert.Contains("FbLoginBtn/Text: UNLINK", s[1]);
        }

        [Fact]
        public void FriendsLeaderboardListsBothFriendsScoresInOrder()
        {
            using GameRun a = new GameRun(), b = new GameRun();
            // Each logs in from the friends' board (read, then publish permission); the best score is posted at the next start.
            string[] login = { "tap BackBtn", "wait 3" };
            // The login steps run after the round's game over, from the friends' board.
            login = login.Concat(Rankings).Concat(new[] { "show", "tap FbLoginBtn", "wait 4" }).ToArray();
            Session.Run(a.Data, a.Cloud, Ann, "wait 8");
            Session.Run(b.Data, a.Cloud, Bob, "wait 8");
            string ann = Round(a.Data, a.Cloud, Ann, 20, login), bob = Round(b.Data, a.Cloud, Bob, 1, login);
            // Logged in with no friend's score posted yet, Ann's board shows her score alone.
            Assert.Contains("FacebookLogin/LonelyBarScore: " + Value(ann, "LostGroup/Score"), ann);
            // Bob's best score is posted at this start, so it is on Ann's board next.
            Session.Run(b.Data, a.Cloud, Bob, "wait 8");
            string board = Session.Run(a.Data, a.Cloud, Ann, Rankings.Prepend("wait 8").Append("show").ToArray());
            Assert.Contains("LeaderboardsTitle: FRIENDS RANKING", board);
            Assert.Equal(new[] { "ME " + Value(ann, "LostGroup/Score"), "Bob " + Value(bob, "LostGroup/Score") }, Rows(board));
        }

        [Fact]
        public void ShareAtGameOverRecordsTheLinkWithTheScore()
        {
            using GameRun g = new GameRun();
            // Not logged in, sharing logs in first and then shares.
            g.Run("wait 8");
            string end = Round(g.Data, g.Cloud, Ann, 5, "tap ShareBtn", "wait 1", "tap FacebookShare", "wait 2");
            string[] shares = File.ReadAllLines(g.CloudFile("facebook", "shares.jsonl"));
            // Exactly one share is recorded, so the login that comes before sharing does not share
            // twice.
            Assert.Single(shares);
            Assert.Contains("\"link\":\"http://www.game-site.example/\"", shares[0]);
            Assert.Contains("\"title\":\"I made " + Value(end, "LostGroup/Score") + " points on BAIKOH!\"", shares[0]);
        }
    }
}
