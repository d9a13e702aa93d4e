// Jobs 16 and 17: Google Play Games (sign-in from settings' Google button, the global leaderboard and the
// achievements on the scores screen, cloud save and its conflict panel) and Facebook (log in and out, the
// friends' leaderboard, share at game over). Two data folders on one cloud folder are two phones on one server;
// each phone's accounts come from BAIKOH_PLAYER, BAIKOH_FB_USER and BAIKOH_FB_FRIENDS.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Baikoh.Tests
{
    // The example started on a data folder and a cloud folder with account settings ("NAME=value") and
    // BAIKOH_SEED 1; Do sends commands and returns what they printed.
    sealed class Phone : IDisposable
    {
        readonly Process p;
        readonly StringBuilder errors = new StringBuilder();
        int marks;

        public Phone(string data, string cloud, params string[] env)
        {
            ProcessStartInfo si = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            si.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Baikoh.Example.dll"));
            si.Environment["BAIKOH_DATA"] = data;
            si.Environment["BAIKOH_CLOUD"] = cloud;
            si.Environment["BAIKOH_SEED"] = "1";
            foreach (string e in env) si.Environment[e.Split('=')[0]] = e.Split('=')[1];
            p = Process.Start(si);
            p.ErrorDataReceived += (s, e) => { lock (errors) errors.Append(e.Data).Append('\n'); };
            p.BeginErrorReadLine();
        }

        public string Errors { get { lock (errors) return errors.ToString().Trim(); } }

        public string Do(params string[] commands)
        {
            string mark = "mark" + ++marks;
            p.StandardInput.Write(string.Join("\n", commands) + "\n" + mark + "\n");
            p.StandardInput.Flush();
            StringBuilder o = new StringBuilder();
            string line;
            while ((line = p.StandardOutput.ReadLine()) != null && line != "error: unknown command: " + mark) o.Append(line).Append('\n');
            return o.ToString();
        }

        public void Dispose()
        {
            p.StandardInput.Close();
            if (!p.WaitForExit(60000)) p.Kill(true);
        }

        // One start of the phone: the commands' output, once it has closed without a script error.
        public static string Run(string data, string cloud, string[] env, params string[] commands)
        {
            Phone phone = new Phone(data, cloud, env);
            string output;
            using (phone) output = phone.Do(commands);
            Assert.Equal("", phone.Errors);
            Assert.Equal(0, phone.p.ExitCode);
            return output;
        }
    }

    public class SocialTests
    {
        static readonly string[] Ann = { "BAIKOH_PLAYER=Ann", "BAIKOH_FB_USER=Ann", "BAIKOH_FB_FRIENDS=Bob" };
        static readonly string[] Bob = { "BAIKOH_PLAYER=Bob", "BAIKOH_FB_USER=Bob", "BAIKOH_FB_FRIENDS=Ann" };
        static readonly string[] Accounts = { "wait 8", "tap Settings", "wait 2", "tap accountsBtn", "wait 1" };
        static readonly string[] Rankings = { "tap Scores", "wait 2", "tap RankingBtn", "wait 3" };

        static string Value(string screen, string path) => Regex.Match(screen, "^Canvas/" + Regex.Escape(path) + ": (.*)$", RegexOptions.Multiline).Groups[1].Value;

        static string Cloud(string cloud, params string[] path) => Path.Combine(cloud, Path.Combine(path));

        // The rows of the leaderboard on screen: "name score", top first.
        static string[] Rows(string screen) => Enumerable.Range(1, 11).Select(i => Value(screen, "Leaderboards/Boards/Row" + i + "/Name") + " " + Value(screen, "Leaderboards/Boards/Row" + i + "/Score"))
            .Where(r => r != "- -").ToArray();

        // A round on a phone past its first start (which shows the tutorial): words typed until the score reaches
        // `score`, then the letters fill the well. Returns the game-over screen and what `after` printed.
        static string Round(string data, string cloud, string[] env, int score, params string[] after)
        {
            using Phone p = new Phone(data, cloud, env);
            string screen = p.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6", "show");
            for (int i = 0; i < 60 && !screen.Contains("LostGroup/Score") && int.Parse(Value(screen, "ScoreHolder/Score")) < score; i++)
            {
                string word = new Board(screen).Word();
                screen = p.Do((word == null ? new[] { "wait 1" } : Board.Type(word).Append("wait 0.5")).Append("show").ToArray());
            }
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
            Phone.Run(a.Data, a.Cloud, Ann, "wait 8");
            int annScore = int.Parse(Value(Round(a.Data, a.Cloud, Ann, 20), "LostGroup/Score"));
            Phone.Run(b.Data, a.Cloud, Bob, "wait 8");
            int bobScore = int.Parse(Value(Round(b.Data, a.Cloud, Bob, 1), "LostGroup/Score"));
            Assert.True(annScore > bobScore);
            string output = Phone.Run(a.Data, a.Cloud, Ann, Rankings.Prepend("wait 8").Concat(new[] { "tap GlobalBtn", "wait 3", "show", "tap AchievementsBtn", "wait 1" }).ToArray());
            Assert.Contains("LeaderboardsTitle: GLOBAL RANKING", output);
            Assert.Equal(new[] { "ME " + annScore, "Bob " + bobScore }, Rows(output));
            Assert.Contains("Play Games achievements: ACHIEVEMENT_ID_5 unlocked", output); // the first trap typed in the first round
        }

        [Fact]
        public void CloudSaveConflictKeepsTheChosenSave()
        {
            using GameRun a = new GameRun(), b = new GameRun(), c = new GameRun(), d = new GameRun();
            string[] player = { "BAIKOH_PLAYER=Ann" };
            Phone.Run(a.Data, a.Cloud, player, "wait 8");
            string coins = Value(Round(a.Data, a.Cloud, player, 10), "LostGroup/TotalCoins");
            Assert.NotEqual("0", coins);
            // A new phone signed in as the same player: the cloud's save (after the round) against its own.
            var s = GameRun.Screens(Phone.Run(b.Data, a.Cloud, player, "wait 8", "show", "tap CloudBtn", "wait 1", "show"));
            Assert.Contains("CloudCanvas(Clone)/Popup/Device/Coins: 0", s[0]);
            Assert.Contains("CloudCanvas(Clone)/Popup/Cloud/Coins: " + coins, s[0]);
            Assert.DoesNotContain("CloudCanvas", s[1]);
            Assert.Contains("CurrentBaikoins: " + coins, Phone.Run(b.Data, a.Cloud, player, "wait 8", "tap Store", "wait 2", "show"));
            // Keeping this device's save: its own coins stay and the cloud's save goes, so the next phone is not asked.
            Phone.Run(c.Data, a.Cloud, player, "wait 8", "tap DeviceBtn", "wait 1");
            Assert.Contains("CurrentBaikoins: 0", Phone.Run(c.Data, a.Cloud, player, "wait 8", "tap Store", "wait 2", "show"));
            Assert.DoesNotContain("CloudCanvas", Phone.Run(d.Data, a.Cloud, player, "wait 8", "show"));
        }

        [Fact]
        public void ASaveChangedOnAnotherPhoneSinceThisOneReadItIsAskedForAtTheNextStart()
        {
            using GameRun a = new GameRun(), b = new GameRun();
            a.Run("wait 8");
            string mine = Value(Round(a.Data, a.Cloud, Array.Empty<string>(), 10), "LostGroup/TotalCoins");
            Phone.Run(b.Data, a.Cloud, Array.Empty<string>(), "wait 8", "tap CloudBtn", "wait 1");
            string theirs = Value(Round(b.Data, a.Cloud, Array.Empty<string>(), 10), "LostGroup/TotalCoins");
            Assert.NotEqual(mine, theirs);
            var s = GameRun.Screens(a.Run("wait 8", "show", "tap DeviceBtn", "wait 1", "tap Store", "wait 2", "show"));
            Assert.Contains("CloudCanvas(Clone)/Popup/Device/Coins: " + mine, s[0]);
            Assert.Contains("CloudCanvas(Clone)/Popup/Cloud/Coins: " + theirs, s[0]);
            Assert.Matches(@"Cloud/Date: \d{4}-\d\d-\d\d", s[0]); // both saves' dates
            Assert.Matches(@"Device/Date: \d{4}-\d\d-\d\d", s[0]);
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
            Assert.StartsWith("scene 1 titlescreen", s[0]);
            Assert.Contains("FbLoginBtn/Text: UNLINK", s[1]);
        }

        [Fact]
        public void FriendsLeaderboardListsBothFriendsScoresInOrder()
        {
            using GameRun a = new GameRun(), b = new GameRun();
            // Each logs in from the friends' board (read, then publish permission); the best score is posted at the next start.
            string[] login = { "tap BackBtn", "wait 3" };
            login = login.Concat(Rankings).Concat(new[] { "show", "tap FbLoginBtn", "wait 4" }).ToArray();
            Phone.Run(a.Data, a.Cloud, Ann, "wait 8");
            Phone.Run(b.Data, a.Cloud, Bob, "wait 8");
            string ann = Round(a.Data, a.Cloud, Ann, 20, login), bob = Round(b.Data, a.Cloud, Bob, 1, login);
            Assert.Contains("FacebookLogin/LonelyBarScore: " + Value(ann, "LostGroup/Score"), ann);
            Phone.Run(b.Data, a.Cloud, Bob, "wait 8");
            string board = Phone.Run(a.Data, a.Cloud, Ann, Rankings.Prepend("wait 8").Append("show").ToArray());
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
            string[] shares = File.ReadAllLines(Cloud(g.Cloud, "facebook", "shares.jsonl"));
            Assert.Single(shares);
            Assert.Contains("\"link\":\"http://www.game-site.example/\"", shares[0]);
            Assert.Contains("\"title\":\"I made " + Value(end, "LostGroup/Score") + " points on BAIKOH!\"", shares[0]);
        }
    }
}
