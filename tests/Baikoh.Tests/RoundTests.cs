// A solo round (badge panel, Done, letters falling into the well, words scored, game
// over, coins saved), a zen round, traps, and the in-round menus. The rounds run on BAIKOH_SEED so that
// their letters are the same on every run; a Session reads the board with `show` and types what it finds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Baikoh.Tests.GameRun;

namespace Baikoh.Tests
{
    // The tiles `show` lists (letter, position, what it draws), in the order `tap LETTER` looks them up.
    sealed class Board
    {
        /// <summary>
        /// Letter and Face are taken as `show` prints them, and X and Y as the tile's position;
        /// Face is empty when the line ends after the position, since the regex's last group may
        /// match nothing.
        /// </summary>
        public record Tile(string Letter, float X, float Y, string Face);
        public readonly List<Tile> Tiles = new List<Tile>();
        /// <summary>
        /// Candidate words for Word, tried longest first; an entry with a repeated letter, such as
        /// see, is never chosen, because Typable finds only one tile per letter.
        /// </summary>
        internal static readonly string[] Words = ("the and for are but not you any can her was one our out day get has him his how man new now old see two way " +
            "who boy did its let put say she use ten tea eat net set sit tie toe ant art bat bed bit bus cat cut dog ear end fan fit hat hot " +
            "ink lip map mat nut pan pen pet pie pin pot rat red rub run sad sea sun tan tap tip top van wet win yes time rain sand hand line " +
            "mind wind nest rest star that with this from they what when your said word some make like more many then them most over know than " +
            "down side find long made part name just hate date late rate seat heat neat tone note rose nose lost cost post host coat boat goat road " +
            "load read lead dear fear hear near year tear wear bear tile mile pile file rise wise dine fine mine nine pine wine hint mint stone heart " +
            "earth notes atone alert later water after often at in it is on an as or to no so he we be me do go up us of if by my am hi").Split(' ');
        /// <summary>
        /// Traps and Word match these against a tile's whole face, so only a listed face counts;
        /// Play folds the four Big faces into one name. BombTickSpriteP ends in a capital P, which
        /// the ordinal "p" check in Typable does not match.
        /// </summary>
        public static readonly string[] TrapFaces = { "OriginalIceVowel", "OriginalIceVocal", "IceVowelCrack", "IceConsCrack", "OriginalGhost", "Bomb", "BombTickSpriteP", "Magnet", "Big", "BigCrack1", "BigCrack2", "BigCrack3" };

        public Board(string screen)
        {
            // Multiline lets ^ and $ match at each line, so one tile is read from every line
            // shaped `tile LETTER (X, Y) FACE`; other lines are skipped, and a screen with no such
            // line gives no tiles.
            foreach (Match m in Regex.Matches(screen, @"^tile (\S+) \((\S+), (\S+)\) ?(\S*)$", RegexOptions.Multiline))
                Tiles.Add(new Tile(m.Groups[1].Value, F(m.Groups[2].Value), F(m.Groups[3].Value), m.Groups[4].Value));
        }

        /// <summary>
        /// InvariantCulture reads a dot as the decimal point whatever the machine's culture, so
        /// -2.15 parses the same everywhere.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public IEnumerable<Tile> Traps => Tiles.Where(t => TrapFaces.Contains(t.Face));

        // The first tile of a letter, if it rests on a row of the well and can go into a word.
        Tile Typable(char letter)
        {
            // Only the first tile of the letter in list order is weighed: if it cannot be typed,
            // the letter counts as untypable even when another tile of it could be.
            Tile t = Tiles.FirstOrDefault(x => x.Letter == letter.ToString());
            // A tile rests on a row when Y is below 2.8 and (Y + 2.85) / 0.7 is within 0.03 of a
            // whole number, so rows sit at -2.85, -2.15, -1.45 and so on; Y = -2.5 gives 0.5 and
            // is taken as still falling. A missing letter leaves t null and onRow false.
            bool onRow = t != null && t.Y < 2.8f && Math.Abs((t.Y + 2.85f) / 0.7f - Math.Round((t.Y + 2.85f) / 0.7f)) < 0.03f;
            // Big and Bombed faces are refused, and so is any face ending in a lowercase p, the
            // mark of a pressed tile as the invalid-word test shows.
            return onRow && !t.Face.StartsWith("Big") && !t.Face.StartsWith("Bombed") && !t.Face.EndsWith("p", StringComparison.Ordinal) ? t : null;
        }

        // A word of distinct letters whose tiles can be typed, one using a trap when there is one, longest first.
        public string Word(int minLength = 2, IEnumerable<string> from = null)
        {
            // Distinct letters are required because Typable returns the same tile for each repeat
            // of a letter; OrderByDescending is stable, so words of equal length keep the order of
            // the list.
            var found = (from ?? Words).Where(w => w.Length >= minLength && w.Distinct().Count() == w.Length && w.All(c => Typable(c) != null)).OrderByDescending(w => w.Length);
            // A word holding a trap tile wins over a longer one without; Typable can't be null
            // here, since the filter above checked every letter. Null comes back when no word
            // fits.
            return found.FirstOrDefault(w => w.Any(c => TrapFaces.Contains(Typable(c).Face))) ?? found.FirstOrDefault();
        }

        // The taps that type a word and the swipe up from the floor that sends it.
        public static string[] Type(string word) => word.Select(c => "tap " + c).Concat(new[] { "swipe Floor TilesHolder" }).ToArray();
    }

    public class RoundTests
    {
        /// <summary>
        /// Text found only on the lost screen; Play stops as soon as it appears, and the tests use
        /// it to tell a finished round.
        /// </summary>
        const string GameOver = "LostGroup/RetryBtn/Text: RETRY";

        // A player past the first round (the first goes straight to the letters): the badge panel comes first.
        internal static void Returning(GameRun g)
        {
            g.Run("wait 8");
            // The first run leaves saved prefs behind; FirstRun is set in them only after it, so
            // the next run or Session starts as a returning player.
            g.Prefs(p => p["ints"]["FirstRun"] = 4);
        }

        // Types a word while the board offers one (else waits a second) for `turns` turns, until `done` holds for
        // the screen or the round ends; notes the traps seen. Returns the last screen.
        internal static string Play(Session s, Func<string, bool> done, HashSet<string> traps = null, int turns = 400)
        {
            string screen = s.Do("show");
            // The stop conditions are checked in this order, so done is never called on a
            // game-over screen; turns caps the loop when the round neither ends nor meets done.
            for (int i = 0; i < turns && !screen.Contains(GameOver) && !done(screen); i++)
            {
                Board b = new Board(screen);
                // The null-conditional skips the tally when no set is passed; every face starting
                // with Big counts as the one trap Big.
                traps?.UnionWith(b.Traps.Select(t => t.Face.StartsWith("Big") ? "Big" : t.Face));
                string word = b.Word();
                // With no word the turn is a one-second wait, else the taps, the swipe and half a
                // second for the word to clear; both end with `show`, so the next turn reads a
                // fresh board.
                screen = s.Do((word == null ? new[] { "wait 1" } : Board.Type(word).Concat(new[] { "wait 0.5" })).Concat(new[] { "show" }).ToArray());
            }
            return screen;
        }

        /// <summary>
        /// int.Parse throws on a value that is not a number, so a done check built on Score fails
        /// the test instead of returning false.
        /// </summary>
        internal static int Score(string screen) => int.Parse(Value(screen, "ScoreHolder/Score"));

        [Fact]
        public void SoloRoundScoresWordsAndSavesTheCoinsAtGameOver()
        {
            using GameRun g = new GameRun();
            Returning(g);
            using (Session s = new Session(g))
            {
                // The badge panel: the round's scene with its DONE button and not yet a tile on
                // it.
                string badges = s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6", "show");
                Assert.StartsWith("scene 6 singleplayerGame", badges);
                Assert.Contains("BadgeSelector/DoneBtn/Text: DONE", badges);
                Assert.DoesNotContain("tile ", badges);

                Board board = new Board(s.Do("tap DoneBtn", "wait 3", "show"));
                Assert.Equal(24, board.Tiles.Count(t => t.Y < -1f)); // three rows dealt into the well
                string word = board.Word(3);
                // Only 0.3 seconds pass before `show`, so the score and the PlusPoints flash are
                // read right after the word is sent.
                string scored = s.Do(Board.Type(word).Concat(new[] { "wait 0.3", "show" }).ToArray());
                string score = Value(scored, "ScoreHolder/Score");
                // Only a point per letter at the least is checked here; the exact value is checked
                // in AWordScoresItsLetterValuesTimesTheLengthFactor.
                Assert.True(int.Parse(score) >= word.Length);
                // The score began at zero, so after one word the flash +N equals the whole score.
                Assert.Equal("+" + score, Value(scored, "PlusPoints"));
                // New tiles may drop in after the word, so only a lower bound is checked: the
                // tiles before less the letters used.
                Assert.True(new Board(scored).Tiles.Count >= board.Tiles.Count - word.Length);

                Play(s, screen => Score(screen) >= 12);
                // Without typing, 200 seconds let the round run out; DismissBtn and 30 seconds
                // lead on to the lost screen.
                string end = s.Do("wait 200", "tap DismissBtn", "wait 30", "show");
                Assert.Contains(GameOver, end);
                Assert.Equal(Value(end, "ScoreHolder/Score"), Value(end, "LostGroup/Score"));
                Assert.NotEqual("", Value(end, "LostGroup/BestWordHolder/BestWord"));
                int coins = int.Parse(Value(end, "LostGroup/TotalCoins"));
                Assert.True(coins > 0);
                // CoinsWon is "+ " with a space, then the coins; it equals TotalCoins because the
                // profile started with none.
                Assert.Equal("+ " + coins, Value(end, "LostGroup/CoinsWon"));
                Assert.Equal("", s.Errors);
            }
            // The Session is closed here, so this new run shows the store from what the round
            // saved.
            string next = g.Run("wait 8", "tap Store", "wait 2", "show");
            Assert.Matches(@"CurrentBaikoins: [1-9]", next);
        }

        [Fact]
        public void TrapsFallAsTheRoundGoesOnAndWordsDestroyThem()
        {
            using GameRun g = new GameRun();
            Returning(g);
            using Session s = new Session(g);
            string first = s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6", "tap DoneBtn", "wait 3", "show");
            Assert.Empty(new Board(first).Traps);
            HashSet<string> traps = new HashSet<string>();
            // done never holds, so Play runs until game over or its 400 turns, tallying every trap
            // face it sees.
            Play(s, screen => false, traps);
            string end = s.Do("wait 200", "tap DismissBtn", "wait 30", "show");
            Assert.Contains(GameOver, end);
            Assert.True(traps.Count >= 3, string.Join(",", traps)); // bombs, ghosts, magnets, big stones...
            Assert.True(int.Parse(Value(end, "LostGroup/TrapsValue")) > 0);
            Assert.Equal("", s.Errors);
        }

        [Fact]
        public void ZenRoundDealsNoTrapsSavesNoCoinsAndEndsOnItsGameOver()
        {
            using GameRun g = new GameRun();
            // No Returning here: zen is played by a profile still on its first round.
            g.Run("wait 8");
            using (Session s = new Session(g))
            {
                string start = s.Do("wait 8", "tap Play", "wait 2", "tap Zen", "wait 6", "show");
                Assert.StartsWith("scene 6 singleplayerGame", start);
                Assert.DoesNotContain("DoneBtn", start); // zen starts without badges
                Assert.True(new Board(start).Tiles.Count >= 24);
                HashSet<string> traps = new HashSet<string>();
                // A lower cap of 150 turns; after it the wait below lets the round run out.
                Play(s, screen => false, traps, 150);
                string end = s.Do("wait 200", "show");
                Assert.Empty(traps);
                Assert.Contains(GameOver, end);
                Assert.True(int.Parse(Value(end, "LostGroup/Score")) > 0);
                Assert.Equal("0", Value(end, "LostGroup/TotalCoins"));
                Assert.Equal("", Value(end, "LostGroup/CoinsWon"));
            }
            // The newline ends the match at the value, so the balance shown is exactly 0.
            Assert.Contains("CurrentBaikoins: 0\n", g.Run("wait 8", "tap Store", "wait 2", "show"));
        }

        [Fact]
        public void PauseRestartQuitAndTheBackKeyDoWhatTheirButtonsSay()
        {
            using GameRun g = new GameRun();
            Returning(g);
            using Session s = new Session(g);
            s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6", "tap DoneBtn", "wait 3");
            string paused = s.Do("tap PauseBtn", "wait 1", "show");
            Assert.Contains("PauseMenu/ResumeBtn/Text: RESUME", paused);
            // Record equality compares each tile's letter, position and face, and the lists must
            // match in order.
            Assert.Equal(new Board(paused).Tiles, new Board(s.Do("wait 3", "show")).Tiles); // nothing falls
            Assert.DoesNotContain("PauseMenu/", s.Do("tap ResumeBtn", "wait 1", "show"));
            // The back key opens the pause menu during a round and closes it when it is open.
            Assert.Contains("PauseMenu/", s.Do("back", "wait 1", "show"));
            Assert.DoesNotContain("PauseMenu/", s.Do("back", "wait 1", "show"));

            string once = s.Do("tap PauseBtn", "wait 1", "tap RestartBtn", "wait 0.5", "show");
            Assert.Contains("QuitConfirmTxt: Restart the game?", once); // asks again first
            Assert.Contains("tile ", once);
            // The second tap restarts the round, which opens again on the badge panel.
            string restarted = s.Do("tap RestartBtn", "wait 3", "show");
            Assert.StartsWith("scene 6 singleplayerGame", restarted);
            Assert.Contains("BadgeSelector/DoneBtn/Text: DONE", restarted);

            s.Do("tap DoneBtn", "wait 3", "tap PauseBtn", "wait 1", "tap QuitBtn", "wait 3"); // the confirm lapses
            // After the lapse one tap only asks again, so the scene is still the round; the next
            // tap within 0.5 seconds quits to the title.
            Assert.StartsWith("scene 6 ", s.Do("tap QuitBtn", "wait 0.5", "show"));
            Assert.StartsWith("scene 1 titlescreen", s.Do("tap QuitBtn", "wait 3", "show"));

            Assert.Contains(GameOver, s.Do("tap Play", "wait 2", "tap Solo", "wait 6", "tap DoneBtn", "wait 200", "tap DismissBtn", "wait 30", "show"));
            string retried = s.Do("tap RetryBtn", "wait 3", "show");
            Assert.Contains("BadgeSelector/DoneBtn/Text: DONE", retried);
            Assert.DoesNotContain("LostGroup/", retried);
            // On the lost screen the back key leads to the title.
            Assert.StartsWith("scene 1 titlescreen", s.Do("tap DoneBtn", "wait 200", "tap DismissBtn", "wait 30", "back", "wait 3", "show"));
            Assert.Equal("", s.Errors);
        }

        // ---- the rules the round rests on ----

        static string StartRound(Session s)
        {
            return s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6", "tap DoneBtn", "wait 3", "show");
        }

        [Fact]
        public void AWordScoresItsLetterValuesTimesTheLengthFactor()
        {
            // Letter values come from the game's own spawnProbability, so the expected points
            // follow whatever values it holds.
            spawnProbability letters = new spawnProbability();
            letters.Initialize(0);
            using GameRun g = new GameRun();
            Returning(g);
            using Session s = new Session(g);
            string screen = StartRound(s);
            foreach (int length in new[] { 3, 4 })
            {
                string word = new Board(screen).Word(length);
                float value = word.Sum(c => letters.GetLetterValue(c));
                // The length factor applies above three letters only: 0.0371 L² - 0.197 L + 1.26,
                // about 1.0656 for L = 4 and 1.2025 for L = 5; a four-letter word whose letters
                // add to 6 is worth 6.39, shown as +6.
                value = value * (word.Length > 3 ? 0.0371f * (word.Length * word.Length) - 0.197f * word.Length + 1.26f : 1f);
                screen = s.Do(Board.Type(word).Concat(new[] { "wait 0.3", "show" }).ToArray());
                // Math.Round rounds a half to the even neighbour, so 2.5 is expected as +2.
                Assert.Equal("+" + (int)Math.Round(value), Value(screen, "PlusPoints"));
                screen = s.Do("wait 1", "show");
            }
        }

        [Fact]
        public void AnInvalidWordScoresNothingKeepsItsLettersAndDropsPenaltyTiles()
        {
            using GameRun g = new GameRun();
            Returning(g);
            using Session s = new Session(g);
            Board before = new Board(StartRound(s));
            // Two consonants from the list, in its order, that have a tile below Y = 0; the pair
            // is no word.
            string bad = new string("bcdfgjkpqvwxz".Where(c => before.Tiles.Any(t => t.Letter == c.ToString() && t.Y < 0f)).Take(2).ToArray());
            Assert.Equal(2, bad.Length);
            string screen = s.Do(Board.Type(bad).Concat(new[] { "show" }).ToArray());
            Board after = new Board(screen);
            Assert.Equal("0", Value(screen, "ScoreHolder/Score"));
            // At least two more tiles than before: the penalty tiles dropped for the bad word.
            Assert.True(after.Tiles.Count >= before.Tiles.Count + 2);
            Assert.All(bad, c => Assert.EndsWith("p", after.Tiles.First(t => t.Letter == c.ToString()).Face)); // still pressed
        }

        [Fact]
        public void ANewPlayersFirstRoundStartsWithoutTheBadgePanel()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            using Session s = new Session(g);
            string screen = s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 8", "show");
            Assert.DoesNotContain("DoneBtn", screen);
            Assert.True(new Board(screen).Tiles.Count >= 24);
        }

        [Fact]
        public void ThirtyPointsAtTierZeroRaiseTheTierAndTheRoundIsSaved()
        {
            using GameRun g = new GameRun();
            Returning(g);
            string end;
            using (Session s = new Session(g))
            {
                StartRound(s);
                // 40 points puts the score well past the 30 the tier needs.
                Play(s, screen => Score(screen) >= 40);
                end = s.Do("wait 200", "tap DismissBtn", "wait 30", "show");
            }
            // Profile reads the saved data after the Session is closed.
            BaikohData saved = g.Profile();
            Assert.Equal(1, saved.Tier);
            Assert.Equal(Value(end, "LostGroup/Score"), saved.LastScore.ToString());
            // This is the profile's first round, so its last score is also its best.
            Assert.Equal(saved.LastScore, saved.BestScore);
            Assert.Equal(Value(end, "LostGroup/TypedValue"), saved.LsWords.ToString());
            Assert.Equal(Value(end, "LostGroup/TotalCoins"), saved.TotalScore.ToString());
            Assert.Equal(1, saved.TsGames);
        }
    }
}
