// The tutorials: the first run's language choice and solo slides (TutoEnded, then the first game; a
// replay from the menu ends on the menu), a language that is downloaded first, and the versus tutorial
// (first from the versus button, into the versus menu; later from Tutorials, back to the main menu); the first
// game's swipe practice, a trap's tutorial in a new player's round and the badge tutorial.
using System.IO;
using System.Linq;
using Xunit;
using static Baikoh.Tests.GameRun;

namespace Baikoh.Tests
{
    public class TutorialTests
    {
        /// <summary>
        /// Five NEXT taps. The fourth shows the last slide, whose button reads PLAY, and the fifth
        /// leaves the tutorial; the six-second wait covers the next scene loading.
        /// </summary>
        static readonly string[] Slides = { "tap NextBtn", "wait 3", "tap NextBtn", "wait 3", "tap NextBtn", "wait 3", "tap NextBtn", "wait 3", "show", "tap NextBtn", "wait 6", "show" };
        /// <summary>
        /// Four Next taps. The third shows the last slide and the fourth leaves it.
        /// </summary>
        static readonly string[] VsSlides = { "tap Next", "wait 1", "tap Next", "wait 1", "tap Next", "wait 1", "show", "tap Next", "wait 3", "show" };

        [Fact]
        public void FirstRunTutorialChoosesTheLanguageGoesThroughItsSlidesAndSetsTutoEnded()
        {
            using GameRun g = new GameRun();
            // The screens: s[0] is the first slide after the choice, s[1] the last slide, and s[2]
            // whatever follows the tutorial.
            var s = GameRun.Screens(g.Run(Then(new[] { "wait 8", "tap English", "wait 3", "show" }, Slides)));
            Assert.StartsWith("scene 7 Tutorial", s[0]);
            Assert.DoesNotContain("LangSelectPanel", s[0]);
            Assert.Contains("Canvas/NextBtn: NEXT", s[0]);
            Assert.Contains("Canvas/Text01: Traps get in your way.", s[1]);
            Assert.Contains("Canvas/NextBtn: PLAY", s[1]);
            Assert.StartsWith("scene 6 singleplayerGame", s[2]); // the first game follows the first tutorial
            Assert.Contains("\"TutoEnded\": 1", File.ReadAllText(g.DataFile("playerprefs.json")));

            // Replayed from the menu, it ends on the menu.
            s = GameRun.Screens(g.Run(Then(new[] { "wait 8", "tap Tutorials", "wait 2", "tap SoloTuto", "wait 3", "show" }, Slides)));
            Assert.StartsWith("scene 7 Tutorial", s[0]);
            Assert.Contains("Canvas/Text01: H O W   T O   P L A Y", s[0]);
            Assert.StartsWith("scene 1 titlescreen", s[2]);
        }

        [Fact]
        public void TheFirstGamePractisesTheSwipeThenTheMenuComes()
        {
            using GameRun g = new GameRun();
            using (Session s = new Session(g))
            {
                string screen = s.Do(Then(new[] { "wait 8", "tap English", "wait 3" }, Slides));
                // The second show in Slides is the screen after the tutorial.
                Assert.StartsWith("scene 6 singleplayerGame", GameRun.Screens(screen)[1]);
                Assert.DoesNotContain("DoneBtn", screen); // no badges yet
                string word = new Board(s.Do("wait 2", "show")).Word(3);
                // The letters are tapped one by one and not sent. A built word left on the bar is
                // the state in which the swipe hint appears.
                string built = s.Do(word.Select(c => "tap " + c).Concat(new[] { "wait 1", "show" }).ToArray());
                Assert.Contains("Canvas/SwipeTuto/SwipeTxt: Swipe up to send the word", built); // a word: the hand shows the swipe
                // Erasing the built word takes the hint away.
                Assert.DoesNotContain("SwipeTxt", s.Do("tap EraseBtn", "wait 1", "show"));
                string sent = s.Do(Board.Type(word).Concat(new[] { "wait 1", "show" }).ToArray());
                // A score above zero shows the sent word was taken.
                Assert.NotEqual("0", Value(sent, "ScoreHolder/Score"));
                Assert.DoesNotContain("SwipeTxt", sent);
                string again = new Board(sent).Word(3);
                Assert.DoesNotContain("SwipeTxt", s.Do(again.Select(c => "tap " + c).Concat(new[] { "wait 1", "show" }).ToArray())); // once only
                Assert.StartsWith("scene 1 titlescreen", s.Do("tap PauseBtn", "wait 1", "tap QuitBtn", "wait 0.5", "tap QuitBtn", "wait 3", "show"));
                // No errors were logged for the whole session.
                Assert.Equal("", s.Errors);
            }
            Assert.Contains("\"TutoEnded\": 1", File.ReadAllText(g.DataFile("playerprefs.json")));
        }

        // From the menu, a trap's card (Tutorials, Traps); then the first trap of its kind in a round of the
        // first-run tutorial: letters stop falling and the board takes no touch while its card shows, then only a
        // word with the trap counts; once it is gone the letters fall again (the first ice unlocks a badge).
        [Fact]
        public void TrapTutorialsFromTheMenuAndInTheFirstRounds()
        {
            using GameRun g = new GameRun();
            // Done in a run of its own, so the session starts past the first-run tutorial with
            // TutoEnded set.
            g.Run(Then(new[] { "wait 8", "tap English", "wait 3" }, Slides));
            using (Session s = new Session(g, 5))
            {
                string card = s.Do("wait 8", "tap Tutorials", "wait 2", "tap TrapsTuto", "wait 2", "tap EyeTuto", "wait 2", "show");
                Assert.Equal("GHOST", Value(card, "TrapsInfoCanvas/Popup/Title"));
                Assert.Equal("A ghost hides the letter of a tile.", Value(card, "TrapsInfoCanvas/Popup/TopDesc"));
                string screen = s.Do("tap OKbtn", "wait 1", "back", "wait 2", "back", "wait 2", "tap Play", "wait 2", "tap Solo", "wait 6", "show");
                // Up to sixty one-second steps for the ice card to appear in the round.
                for (int i = 0; i < 60 && !screen.Contains("BadgeInfo/Popup/Title"); i++) screen = s.Do("wait 1", "show");
                Assert.Equal("ICE", Value(screen, "BadgeInfo/Popup/Title"));
                Board board = new Board(s.Do("wait 2", "show"));
                Board.Tile ice = Assert.Single(board.Traps);
                // The tapped tile lies low on the board and carries a letter other than the ice's,
                // so the tap cannot land on the trap.
                Board held = new Board(s.Do("tap " + board.Tiles.First(t => t.Letter != ice.Letter && t.Y < 0f).Letter, "wait 3", "show"));
                Assert.Equal(board.Tiles.Count, held.Tiles.Count); // nothing falls
                Assert.DoesNotContain(held.Tiles, t => t.Face.EndsWith("p")); // the ray blocker takes the tap

                screen = s.Do("tap OKbtn", "wait 1", "show");
                Assert.DoesNotContain("BadgeInfo/Popup/Title", screen);
                // The word is picked from the list without the ice letter, which the round must
                // refuse while the ice stands.
                string without = new Board(screen).Word(3, Board.Words.Where(w => !w.Contains(ice.Letter)));
                // Erase clears the refused word, which would otherwise stay on the bar.
                screen = s.Do(Board.Type(without).Concat(new[] { "wait 1", "tap EraseBtn", "wait 1", "show" }).ToArray());
                Assert.Equal("0", Value(screen, "ScoreHolder/Score")); // refused
                for (int i = 0; i < 2; i++) // the first word cracks the ice, the second breaks it
                {
                    string with = new Board(screen).Word(2);
                    // The board's pick must use the ice letter, or the ice would not be hit.
                    Assert.Contains(ice.Letter, with);
                    screen = s.Do(Board.Type(with).Concat(new[] { "wait 1", "show" }).ToArray());
                }
                Assert.NotEqual("0", Value(screen, "ScoreHolder/Score"));
                Assert.Empty(new Board(screen).Traps);
                Assert.True(new Board(s.Do("wait 6", "show")).Tiles.Count > new Board(screen).Tiles.Count); // letters fall again
                Assert.Equal("", s.Errors);
            }
            string prefs = File.ReadAllText(g.DataFile("playerprefs.json"));
            // The first ice is counted, which unlocks a badge, and FirstRun moves on to 2.
            Assert.Contains("\"killedIce\": 1", prefs);
            Assert.Contains("\"FirstRun\": 2", prefs);
        }

        // The round after the first ice (FirstRun 2): two cards equip the tank, then the round shows how to use
        // it: the board takes no touch until the bubble's button fires the badge (FirstRun 4).
        [Fact]
        public void TheBadgeTutorialEquipsTheTankAndTheRoundShowsHowToUseIt()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            // FirstRun is set straight to 2 in place of playing the earlier rounds. It is kept
            // among the integer prefs.
            g.Prefs(p => p["ints"]["FirstRun"] = 2);
            using (Session s = new Session(g))
            {
                Assert.Contains("BadgeTutoPop1/NextBtn/Text: NEXT", s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 8", "show"));
                Assert.Contains("BadgeTutoPop2/PlayBtn/Text: PLAY", s.Do("tap NextBtn", "wait 2", "show"));
                Board board = new Board(s.Do("tap PlayBtn", "wait 8", "show"));
                // The board is filled before the tap is tried, so there is a resting tile to
                // press.
                Assert.True(board.Tiles.Count >= 24);
                // The tap comes before the bubble's button is used.
                Board held = new Board(s.Do("tap " + board.Tiles.First(t => t.Y < 0f).Letter, "wait 0.5", "show"));
                Assert.DoesNotContain(held.Tiles, t => t.Face.EndsWith("p")); // the ray blocker takes the tap
                Assert.Contains("Canvas/TxtBlob/UseBadgeBtn/Text: USE IT", s.Do("show"));
                s.Do("tap UseBadgeBtn", "wait 2");
                Assert.Equal("", s.Errors);
            }
            Assert.Contains("\"FirstRun\": 4", File.ReadAllText(g.DataFile("playerprefs.json")));
        }

        [Fact]
        public void GoingBackAndADownloadedLanguage()
        {
            using GameRun g = new GameRun();
            var s = GameRun.Screens(g.Run("wait 8", "tap Spanish", "wait 4", "tap NextBtn", "wait 3", "tap NextBtn", "wait 3", "show",
                "tap BackBtn", "wait 3", "show"));
            // The chosen language's word list is downloaded into the data folder before its slides
            // show.
            Assert.True(File.Exists(g.DataFile("WordsEs.bin")));
            Assert.Contains("Canvas/Text01: Desliza hacia arriba para enviar tu palabra.", s[0]);
            Assert.Contains("Canvas/BackBtn/Text: <", s[0]);
            Assert.Contains("Canvas/Text01: Toca letras para formar una palabra.", s[1]);
            Assert.DoesNotContain("BackBtn", s[1]); // no slide before the first
        }

        [Fact]
        public void VersusTutorialRunsFromTheVersusMenuThenFromTutorials()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            // Next then Prev returns to the first slide, so s[1] must match s[0].
            var s = GameRun.Screens(g.Run(Then(new[] { "wait 8", "tap Versus", "wait 3", "show", "tap Next", "wait 1", "tap Prev", "wait 1", "show" }, VsSlides)));
            Assert.StartsWith("scene 8 VsTutorial", s[0]);
            Assert.Contains("Canvas/TopTxt: Play against another player in real time.", s[0]);
            // The first slide has no Prev.
            Assert.DoesNotContain("Canvas/Prev", s[0]);
            Assert.Contains("Canvas/TopTxt: Play against another player in real time.", s[1]);
            Assert.Contains("Canvas/TopTxt: The last player standing wins the loot.", s[2]);
            Assert.Contains("Canvas/BottomTxt: Good luck!", s[2]);
            Assert.Contains("Canvas/Next: PLAY", s[2]);
            Assert.StartsWith("scene 2 multiplayerSelect", s[3]); // the first time, on to the versus menu
            // VsTuto 2 marks the versus tutorial as seen, so the versus button no longer opens it.
            Assert.Contains("\"VsTuto\": 2", File.ReadAllText(g.DataFile("playerprefs.json")));

            s = GameRun.Screens(g.Run(Then(new[] { "wait 8", "tap Tutorials", "wait 2", "tap VsTuto", "wait 3", "show" }, VsSlides)));
            Assert.StartsWith("scene 8 VsTutorial", s[0]);
            Assert.StartsWith("scene 1 titlescreen", s[2]); // later, back to the main menu
        }
    }
}
