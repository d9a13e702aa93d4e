// The main menu: its buttons reach scores, settings, the store and versus, tapping the title
// comes back; the about and what's-new pages open and close.
using Xunit;

namespace Baikoh.Tests
{
    public class MenuTests
    {
        [Fact]
        public void MenuButtonsReachTheirScenesAndTheTitleComesBack()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            // Screens gives one entry per `show`, in order, so the seven shows here fill s[0] to
            // s[6], each taken after the tap and wait before it.
            var s = GameRun.Screens(g.Run("wait 8",
                "tap Scores", "wait 2", "show", "tap Title", "wait 3", "show",
                "tap Settings", "wait 2", "show", "tap Title", "wait 3", "show",
                "tap Store", "wait 2", "show", "tap Title", "wait 3", "show",
                "tap Versus", "wait 3", "show"));
            Assert.StartsWith("scene 3 scores", s[0]);
            Assert.StartsWith("scene 1 titlescreen", s[1]);
            Assert.StartsWith("scene 4 settings", s[2]);
            Assert.StartsWith("scene 1 titlescreen", s[3]);
            Assert.StartsWith("scene 9 Store", s[4]);
            // The store is told apart by its badges button as well as by the scene name.
            Assert.Contains("BadgesBtn/Text: BADGES", s[4]);
            Assert.StartsWith("scene 1 titlescreen", s[5]);
            Assert.StartsWith("scene 8 VsTutorial", s[6]); // the first versus goes through its tutorial
        }

        [Fact]
        public void AboutAndWhatsNewOpenAndClose()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            var s = GameRun.Screens(g.Run("wait 8", "show",
                "tap About", "wait 1", "show", "tap WhatsNewBack", "wait 1", "show",
                "tap WhatsNew", "wait 1", "show"));
            // s[0] is the title before any tap, so the about text is absent until About is tapped;
            // s[2] shows that WhatsNewBack also closes the about page.
            Assert.DoesNotContain("AboutTxt/", s[0]);
            Assert.Contains("AboutTxt/Title: A B O U T", s[1]);
            Assert.DoesNotContain("AboutTxt/", s[2]);
            Assert.Contains("WhatsNewTxt/Title: W H A T ' S   N E W", s[3]);
        }
    }
}
