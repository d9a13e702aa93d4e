// Start-up: the profile in BaikohData.dat (DataControl.SaveData/LoadData), the boot intro, the
// first-run language choice, later runs on the main menu, a corrupt save rebuilt.
using System.IO;
using Xunit;

namespace Baikoh.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// Checks a fresh profile's defaults, then edits the saved file between runs: the next run
        /// must load TotalScore as the Store's coin count and BestScore on the scores screen rather
        /// than rebuild defaults.
        /// </summary>
        [Fact]
        public void DataControlSavesAndLoadsTheProfile()
        {
            using GameRun g = new GameRun();
            // The first run writes BaikohData.dat, so g.Profile has a saved profile to read.
            g.Run("wait 8");
            BaikohData saved = g.Profile();
            Assert.Equal(3, saved.VersusLives);
            Assert.Equal(1, saved.MaxBadges);
            Assert.Equal(0, saved.TotalScore);

            g.Profile(d => { d.TotalScore = 1234; d.BestScore = 4321; });
            var screens = GameRun.Screens(g.Run("wait 8", "tap Store", "wait 2", "show", "tap Title", "wait 3", "tap Scores", "wait 2", "tap Best", "wait 1", "show"));
            Assert.Contains("scene 9 Store", screens[0]);
            // The trailing newline makes the match exact: a screen showing 12345 would not contain
            // "1234\n".
            Assert.Contains("CurrentBaikoins: 1234\n", screens[0]);
            Assert.Contains("scene 3 scores", screens[1]);
            Assert.Contains("BestScore: 4321\n", screens[1]);
        }

        [Fact]
        public void FirstRunGoesThroughTheIntroToTheLanguageChoice()
        {
            using GameRun g = new GameRun();
            // A fresh data folder: the first show comes before the intro ends, the second after
            // eight seconds of waiting.
            var screens = GameRun.Screens(g.Run("show", "wait 8", "show"));
            Assert.StartsWith("scene 0 boot", screens[0]);
            Assert.StartsWith("scene 7 Tutorial", screens[1]);
            Assert.Contains("LangSelectPanel/Title: C H O O S E", screens[1]);
            Assert.Contains("LangSelectPanel/English/Text: ENGLISH", screens[1]);
        }

        [Fact]
        public void LaterRunsLandOnTheMainMenu()
        {
            using GameRun g = new GameRun();
            // This run only sets up the data folder, so the next start counts as a later run.
            g.Run("wait 8");
            string menu = GameRun.Screens(g.Run("wait 8", "show"))[0];
            Assert.StartsWith("scene 1 titlescreen", menu);
            Assert.Contains("Play/Text: PLAY", menu);
            Assert.Contains("FeedbackTxt: ", menu);
            Assert.DoesNotContain("FeedbackTxt: FeedbackMainMenuBottomTxt", menu); // the string table loaded
            Assert.DoesNotContain("LangSelectPanel", menu); // the dictionary loaded (else the menu asks for a language)
        }

        [Fact]
        public void ACorruptSaveIsRebuilt()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            // Overwriting the profile with text that cannot load; the next start must still reach
            // the menu, and a profile with the default 3 versus lives is found again.
            File.WriteAllText(g.DataFile("BaikohData.dat"), "not a profile");
            string menu = GameRun.Screens(g.Run("wait 8", "show"))[0];
            Assert.StartsWith("scene 1 titlescreen", menu);
            Assert.Equal(3, g.Profile().VersusLives);
        }
    }
}
