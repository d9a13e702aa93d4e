// Job 7, the tutorials: the first run's language choice and solo slides (TutoEnded, then the first game; a
// replay from the menu ends on the menu), a language that is downloaded first, and the versus tutorial
// (first from the versus button, into the versus menu; later from Tutorials, back to the main menu).
using System.IO;
using Xunit;

namespace Baikoh.Tests
{
    public class TutorialTests
    {
        static readonly string[] Slides = { "tap NextBtn", "wait 3", "tap NextBtn", "wait 3", "tap NextBtn", "wait 3", "tap NextBtn", "wait 3", "show", "tap NextBtn", "wait 6", "show" };
        static readonly string[] VsSlides = { "tap Next", "wait 1", "tap Next", "wait 1", "tap Next", "wait 1", "show", "tap Next", "wait 3", "show" };

        static string[] Then(string[] first, string[] rest)
        {
            string[] all = new string[first.Length + rest.Length];
            first.CopyTo(all, 0);
            rest.CopyTo(all, first.Length);
            return all;
        }

        [Fact]
        public void FirstRunTutorialChoosesTheLanguageGoesThroughItsSlidesAndSetsTutoEnded()
        {
            using GameRun g = new GameRun();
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
        public void GoingBackAndADownloadedLanguage()
        {
            using GameRun g = new GameRun();
            var s = GameRun.Screens(g.Run("wait 8", "tap Spanish", "wait 4", "tap NextBtn", "wait 3", "tap NextBtn", "wait 3", "show",
                "tap BackBtn", "wait 3", "show"));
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
            var s = GameRun.Screens(g.Run(Then(new[] { "wait 8", "tap Versus", "wait 3", "show", "tap Next", "wait 1", "tap Prev", "wait 1", "show" }, VsSlides)));
            Assert.StartsWith("scene 8 VsTutorial", s[0]);
            Assert.Contains("Canvas/TopTxt: Play against another player in real time.", s[0]);
            Assert.DoesNotContain("Canvas/Prev", s[0]);
            Assert.Contains("Canvas/TopTxt: Play against another player in real time.", s[1]);
            Assert.Contains("Canvas/TopTxt: The last player standing wins the loot.", s[2]);
            Assert.Contains("Canvas/BottomTxt: Good luck!", s[2]);
            Assert.Contains("Canvas/Next: PLAY", s[2]);
            Assert.StartsWith("scene 2 multiplayerSelect", s[3]); // the first time, on to the versus menu
            Assert.Contains("\"VsTuto\": 2", File.ReadAllText(g.DataFile("playerprefs.json")));

            s = GameRun.Screens(g.Run(Then(new[] { "wait 8", "tap Tutorials", "wait 2", "tap VsTuto", "wait 3", "show" }, VsSlides)));
            Assert.StartsWith("scene 8 VsTutorial", s[0]);
            Assert.StartsWith("scene 1 titlescreen", s[2]); // later, back to the main menu
        }
    }
}
