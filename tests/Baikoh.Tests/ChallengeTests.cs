// The daily challenges: each of the five from the menu takes a word that keeps its rule and counts one
// that breaks it, and ends (won or on three strikes) with the reward bar and the coins; then the rules they
// rest on: a non-word costs a strike only in the deadly challenge, and the challenge interstitial plays at most
// once in its three minutes. The boards are read with `show` (RoundTests' Session and Board, on BAIKOH_SEED);
// the words come from the game's own list of common words.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Baikoh.Tests
{
    /// <summary>
    /// Each test starts the example twice on one data folder: once through the tutorial, then as a
    /// Session on a fixed BAIKOH_SEED. The seed makes the boards repeatable, so each First() over
    /// Words picks the same word on every run.
    /// </summary>
    public class ChallengeTests
    {
        /// <summary>
        /// The list is read once, when the class is first used, one word per line. Words keeps the
        /// file's order, so a test's chosen word depends only on the list and the board.
        /// </summary>
        static readonly string[] Common = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "EnCommon.txt"));
        const string Reward = "LostGroup/ChallengeInfoHolder/RewardBannerGroupRect/ChallengeRewardBannerTxt";

        /// <summary>
        /// On no match, Regex's Groups[1].Value is the empty string. So a check for "" passes both
        /// when the object shows nothing and when it is not on the screen at all.
        /// </summary>
        static string V(string screen, string path) => GameRun.Value(screen, path);

        /// <summary>
        /// From the menu it opens the challenges, taps the named one and waits for its board. It
        /// returns what the commands printed, ending with the `show` screen.
        /// </summary>
        static string Start(Session s, string button) => s.Do("wait 8", "tap Challenges", "wait 2", "tap " + button, "wait 6", "show");

        // Common words of different letters that the board's unpressed tiles hold.
        static IEnumerable<string> Words(string screen, Func<string, bool> keep)
        {
            // The set keeps each letter once, however many tiles carry it. That is why Words also
            // demands words with distinct letters: "tree" on a board with one E is never offered.
            HashSet<string> letters = new HashSet<string>(new Board(screen).Tiles.Where(t => !t.Face.EndsWith("p")).Select(t => t.Letter));
            // A word passes only with three or more letters, no letter twice, every letter on an
            // unpressed tile, and the test's own condition checked last.
            return Common.Where(w => w.Length >= 3 && w.Distinct().Count() == w.Length && w.All(c => letters.Contains(c.ToString())) && keep(w));
        }

        // Four consonants of the board: no word.
        static string Junk(string screen) => new string(new Board(screen).Tiles.Select(t => t.Letter[0]).Where(c => "bcdfghjklmnpqrstvwxz".Contains(c)).Distinct().Take(4).ToArray());

        /// <summary>
        /// It types the word through Board.Type, then waits a second so the game can judge it
        /// before the board is printed.
        /// </summary>
        static string Send(Session s, string word) => s.Do(Board.Type(word).Concat(new[] { "wait 1", "show" }).ToArray());

        // Baikoh's command, as the header says it.
        static bool Keeps(string rule, string w)
        {
            // The letter is the rule's last character, lowercased to match the word list. The
            // negated and "without" rules are tested first, and any rule none of the phrases catch
            // falls back to "contains". Example: a rule ending "ends with E" gives c = 'e', and
            // "cake" keeps it.
            char c = char.ToLowerInvariant(rule[rule.Length - 1]);
            if (rule.Contains("does not start")) return w[0] != c;
            if (rule.Contains("does not end")) return w[w.Length - 1] != c;
            if (rule.Contains("without")) return !w.Contains(c);
            if (rule.Contains("starts with")) return w[0] == c;
            if (rule.Contains("ends with")) return w[w.Length - 1] == c;
            return w.Contains(c);
        }

        /// <summary>
        /// The first start is consumed by `g.Run`, so the Session's start opens on the menu and
        /// Start's tap sequence reaches the challenges.
        /// </summary>
        static Session Player(GameRun g, int seed)
        {
            g.Run("wait 8"); // the first start's tutorial: the next start lands on the menu
            return new Session(g, seed);
        }

        [Fact]
        public void BaikohSaysTakesAWordThatDoesWhatItSaysAndEndsOnThreeStrikes()
        {
            using GameRun g = new GameRun();
            using Session s = Player(g, 1);
            string screen = Start(s, "BaikohSays");
            Assert.StartsWith("scene 6 singleplayerGame", screen);
            string rule = V(screen, "ChallengeHeader/ChallengeTxt");
            Assert.StartsWith("Baikoh says: a word", rule);
            // Baikoh Says deals 16 tiles.
            Assert.Equal(16, new Board(screen).Tiles.Count);

            // A word that keeps the command scores: the score must read a positive number out of
            // 300.
            screen = Send(s, Words(screen, w => Keeps(rule, w)).First());
            Assert.Matches("^[1-9][0-9]*/300$", V(screen, "ScoreHolder/Score"));
            Assert.NotEqual(rule, V(screen, "ChallengeHeader/ChallengeTxt")); // the next command, on a new board
            rule = V(screen, "ChallengeHeader/ChallengeTxt");

            // The rule is read again from the new board, so the wrong word breaks the current
            // command, not the first one.
            string wrong = Words(screen, w => !Keeps(rule, w)).First();
            screen = Send(s, wrong);
            Assert.Equal("X", V(screen, "ChallengeHeader/Strikes"));
            // Each letter of a distinct-letter word presses exactly one tile, so a refused
            // five-letter word leaves five pressed tiles.
            Assert.Equal(wrong.Length, new Board(screen).Tiles.Count(t => t.Face.EndsWith("p"))); // refused: its letters stay pressed

            // After the two swipes and a 12 s wait, the end screen is read. With one command done,
            // it shows +50 and −150, no reward and no coins.
            string end = s.Do("swipe Floor TilesHolder", "wait 0.5", "swipe Floor TilesHolder", "wait 12", "show");
            Assert.Equal("THREE STRIKES!", V(end, "LostGroup/Title"));
            Assert.Equal("Commands done", V(end, "LostGroup/ChallengeInfoHolder/ChallengeMultiplierTxt"));
            Assert.Equal("+ 50", V(end, "LostGroup/ChallengeInfoHolder/ChallengeMultiplierValTxt"));
            Assert.Equal("- 150", V(end, "LostGroup/ChallengeInfoHolder/ChallengeRestValTxt"));
            Assert.Equal("No reward this time", V(end, Reward));
            Assert.Equal("0", V(end, "LostGroup/TotalCoins"));
            // Errors collects every line the example wrote to standard error, so any script error
            // fails the test.
            Assert.Equal("", s.Errors);
        }

        [Fact]
        public void DictationSendsTheWordShownOnceTypedAndEndsWithTheClock()
        {
            using GameRun g = new GameRun();
            using Session s = Player(g, 1);
            string screen = Start(s, "Dictation");
            // The dictated word is shown in capitals; it is lowercased because the tap commands
            // name tiles by their lowercase letter.
            string word = V(screen, "ChallengeHeader/ChallengeTxt").ToLowerInvariant();
            screen = s.Do(word.Select(c => "tap " + c).Concat(new[] { "wait 1", "show" }).ToArray()); // no swipe
            // The score grows by one per letter: a five-letter dictation reads "5/100".
            Assert.Equal(word.Length + "/100", V(screen, "ScoreHolder/Score"));
            string next = V(screen, "ChallengeHeader/ChallengeTxt");
            Assert.NotEqual(word.ToUpperInvariant(), next);

            // Any word other than the next dictated one is a strike and adds nothing to the score.
            screen = Send(s, Words(screen, w => w != next.ToLowerInvariant()).First());
            Assert.Equal("X", V(screen, "ChallengeHeader/Strikes"));
            Assert.Equal(word.Length + "/100", V(screen, "ScoreHolder/Score"));
            Assert.DoesNotContain(new Board(screen).Tiles, t => t.Face.EndsWith("p")); // its letters were dealt again

            // The 100 s wait lets the challenge clock run out, ending the challenge as complete
            // rather than on strikes.
            string end = s.Do("wait 100", "show");
            Assert.Equal("CHALLENGE COMPLETE", V(end, "LostGroup/Title"));
            // The final score is the one word's letter count, since the wrong word earned nothing.
            Assert.Equal(word.Length.ToString(), V(end, "LostGroup/ChallengeInfoHolder/ChallengeScoreValTxt"));
            Assert.Equal("No reward this time", V(end, Reward));
            Assert.Equal("", s.Errors);
        }

        [Fact]
        public void WordListClearsEachWordFoundAndTheWholeListEarnsItsTimeLeft()
        {
            using GameRun g = new GameRun();
            using Session s = Player(g, 5);
            string screen = Start(s, "WordList");
            // The header lists the words separated by spaces; RemoveEmptyEntries drops any doubled
            // space, so the list length matches the score's denominator.
            string[] list = V(screen, "ChallengeHeader/ChallengeTxt").ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("0/" + list.Length, V(screen, "ScoreHolder/Score"));
            // The tile count is kept to check that a found word's letters leave the board for
            // good.
            int tiles = new Board(screen).Tiles.Count;

            screen = Send(s, list[0]);
            Assert.Equal("1/" + list.Length, V(screen, "ScoreHolder/Score"));
            Assert.Equal(tiles - list[0].Length, new Board(screen).Tiles.Count); // its letters left the board
            Assert.DoesNotContain(list[0].ToUpperInvariant(), V(screen, "ChallengeHeader/ChallengeTxt"));

            // A word that is not on the list costs the one strike counted in the final score
            // below.
            screen = Send(s, Words(screen, w => !list.Contains(w)).First());
            Assert.Equal("X", V(screen, "ChallengeHeader/Strikes"));
            // Each remaining listed word is sent in turn, so the whole list is cleared and the
            // clock's remainder becomes the bonus.
            foreach (string w in list.Skip(1)) screen = Send(s, w);

            string end = s.Do("wait 8", "show");
            Assert.Equal("CHALLENGE COMPLETE", V(end, "LostGroup/Title"));
            Assert.Equal("Time left", V(end, "LostGroup/ChallengeInfoHolder/ChallengeMultiplierTxt"));
            // Scored at two points a letter: a list of 20 letters scores 40.
            int letters = list.Sum(w => w.Length);
            Assert.Equal((2 * letters).ToString(), V(end, "LostGroup/ChallengeInfoHolder/ChallengeScoreValTxt"));
            // Substring(2) strips the "+ " before the bonus value.
            int bonus = int.Parse(V(end, "LostGroup/ChallengeInfoHolder/ChallengeMultiplierValTxt").Substring(2));
            Assert.True(bonus > 900, "time bonus " + bonus);
            int final = int.Parse(V(end, "LostGroup/ChallengeInfoHolder/ChallengeFinalValTxt"));
            // The final value is score plus bonus minus 50, the one strike taken.
            Assert.Equal(2 * letters + bonus - 50, final);
            // The coin tiers: a final of 1200 is at least 1125 but under 1500, so it earns 40
            // coins.
            int coins = final >= 1500 ? 100 : final >= 1125 ? 40 : final >= 750 ? 20 : 10;
            Assert.Equal(coins + " baikoins.", V(end, Reward));
            Assert.Equal(coins.ToString(), V(end, "LostGroup/TotalCoins"));
            Assert.Equal("", s.Errors);
        }

        [Fact]
        public void NoRepeatTakesEachWordOnceAndItsRewardIsSaved()
        {
            using GameRun g = new GameRun();
            // The block closes the Session's process before the store check, so that later start
            // reads the coins the challenge saved.
            using (Session s = Player(g, 1))
            {
                string screen = Start(s, "NoRepeat");
                int tiles = new Board(screen).Tiles.Count;
                // The board holds 9, 12 or 15 tiles.
                Assert.Contains(tiles, new[] { 9, 12, 15 });
                // Nine words are drawn from the first board's letters; the board is dealt again
                // with the same letters, so every one stays playable.
                string[] words = Words(screen, w => true).Take(9).ToArray();
                Assert.Equal(9, words.Length);
                foreach (string w in words) screen = Send(s, w);
                Assert.Equal(tiles, new Board(screen).Tiles.Count(t => !t.Face.EndsWith("p"))); // the same letters, dealt again
                Assert.Equal("", V(screen, "ChallengeHeader/Strikes"));
                // Sending the first word a second time is the repeat that earns a strike.
                screen = Send(s, words[0]);
                Assert.Equal("X", V(screen, "ChallengeHeader/Strikes"));

                // The 125 s wait runs the challenge clock out. Nine unique words give +900; the
                // rest value reads −100.
                string end = s.Do("wait 125", "show");
                Assert.Equal("CHALLENGE COMPLETE", V(end, "LostGroup/Title"));
                Assert.Equal("Unique words", V(end, "LostGroup/ChallengeInfoHolder/ChallengeMultiplierTxt"));
                Assert.Equal("+ 900", V(end, "LostGroup/ChallengeInfoHolder/ChallengeMultiplierValTxt"));
                Assert.Equal("- 100", V(end, "LostGroup/ChallengeInfoHolder/ChallengeRestValTxt"));
                Assert.Equal("10 baikoins.", V(end, Reward));
                Assert.Equal("10", V(end, "LostGroup/TotalCoins"));
                Assert.Equal("", s.Errors);
            }
            // A new start on the same data folder reads the saved profile: the store shows the 10
            // coins won.
            Assert.Contains("CurrentBaikoins: 10\n", g.Run("wait 8", "tap Store", "wait 2", "show"));
        }

        [Fact]
        public void BombSquadDefusesABombWithAWordAndEachBombThatGoesOffIsAStrike()
        {
            using GameRun g = new GameRun();
            using Session s = Player(g, 1);
            string screen = Start(s, "BombChallenge");
            Board board = new Board(screen);
            // Bombs are tiles whose face starts with "Bomb"; the board opens with two.
            List<string> bombs = board.Tiles.Where(t => t.Face.StartsWith("Bomb")).Select(t => t.Letter).ToList();
            Assert.Equal(2, bombs.Count);
            Assert.Equal("0", V(screen, "ScoreHolder/Score"));

            // A word whose first tile of a bomb's letter is that bomb.
            string[] defusing = Words(screen, w => w.Any(c => board.Tiles.First(t => t.Letter == c.ToString()).Face.StartsWith("Bomb"))).ToArray();
            screen = Send(s, defusing[0]);
            // Only the defused bomb is gone; one remains.
            Assert.Single(new Board(screen).Tiles, t => t.Face.StartsWith("Bomb"));

            // The lambda reads `screen` before Send reassigns it, because First() runs first. The
            // chosen word touches no bomb.
            screen = Send(s, Words(screen, w => w.All(c => !new Board(screen).Tiles.First(t => t.Letter == c.ToString()).Face.StartsWith("Bomb"))).First());
            Assert.Equal("X", V(screen, "ChallengeHeader/Strikes"));

            // The other bomb goes off, then a board of three bombs: the third strike.
            screen = s.Do("wait 12", "show");
            Assert.Equal("XX", V(screen, "ChallengeHeader/Strikes"));
            Assert.Equal("0", V(screen, "ScoreHolder/Score")); // boards cleared: not one whose last bomb went off
            Assert.Equal(3, new Board(screen).Tiles.Count(t => t.Face.StartsWith("Bomb")));
            // Another 14 s lets the third strike come. Even then the end screen's reward banner is
            // not empty.
            string end = s.Do("wait 14", "show");
            Assert.Equal("THREE STRIKES!", V(end, "LostGroup/Title"));
            Assert.Equal("Bombs defused", V(end, "LostGroup/ChallengeInfoHolder/ChallengeMultiplierTxt"));
            Assert.Equal("+ 100", V(end, "LostGroup/ChallengeInfoHolder/ChallengeMultiplierValTxt"));
            Assert.NotEqual("", V(end, Reward));
            Assert.Equal("", s.Errors);
        }

        // ---- the rules the challenges rest on ----

        [Fact]
        public void ANonWordIsAStrikeOnlyInTheDeadlyChallenge()
        {
            using GameRun g = new GameRun();
            using Session s = Player(g, 1);
            // Both challenges run in one Session; each pass ends by quitting back to the menu,
            // which the next Start needs.
            foreach (string challenge in new[] { "NoRepeat", "BaikohSays" })
            {
                string screen = Start(s, challenge);
                // Junk takes up to four distinct consonants from the board; they form no word.
                string junk = Junk(screen);
                screen = Send(s, junk);
                // Only Baikoh Says counts the non-word as a strike.
                Assert.Equal(challenge == "BaikohSays" ? "X" : "", V(screen, "ChallengeHeader/Strikes"));
                // In both challenges the non-word is refused and its letters stay pressed.
                Assert.Equal(junk.Length, new Board(screen).Tiles.Count(t => t.Face.EndsWith("p")));
                // Pause, quit, then confirm the quit: the session is back on the menu.
                s.Do("tap PauseBtn", "wait 1", "tap QuitBtn", "wait 0.5", "tap QuitBtn", "wait 3");
            }
            Assert.Equal("", s.Errors);
        }

        // The interstitial plays on the way out of a challenge (for 5 s, before the menu loads) only when the
        // challenge started more than three minutes after the last one that set the clock.
        [Fact]
        public void TheChallengeInterstitialPlaysAtMostOnceInThreeMinutes()
        {
            using GameRun g = new GameRun();
            using Session s = Player(g, 1);
            // Out opens Baikoh Says after `first` and sends junk, a strike. Two swipes and a 12 s
            // wait end the challenge on three strikes, as in the first test. It then taps Back and
            // prints the screen.
            string Out(string first)
            {
                string screen = s.Do(first, "wait 2", "tap BaikohSays", "wait 6", "show");
                string junk = Junk(screen);
                s.Do(Board.Type(junk).Concat(new[] { "wait 0.5", "swipe Floor TilesHolder", "wait 0.5", "swipe Floor TilesHolder", "wait 12" }).ToArray());
                // Two seconds after Back the menu is already loaded unless the interstitial is
                // playing. In that case the challenge scene is still shown.
                return s.Do("tap BackBtn", "wait 2", "show");
            }
            // The two commands travel as one string; Send joins commands with newlines, so the
            // game reads them as separate lines.
            Assert.StartsWith("scene 1 titlescreen", Out("wait 8\ntap Challenges")); // the first sets the clock
            // A second exit within three minutes of the first plays no interstitial.
            Assert.StartsWith("scene 1 titlescreen", Out("wait 1"));
            // Waiting 200 s passes the three minutes, so this exit plays it.
            Assert.StartsWith("scene 6 singleplayerGame", Out("wait 200")); // the ad plays
            // After its 5 s the menu loads.
            Assert.StartsWith("scene 1 titlescreen", s.Do("wait 5", "show"));
            // The ad's challenge reset the clock, so an exit soon after plays none.
            Assert.StartsWith("scene 1 titlescreen", Out("wait 1"));
            Assert.Equal("", s.Errors);
        }
    }
}
