// The daily reward on the main menu, and the ad gates under it: once a day a card flips for coins
// (saved when the panel closes), a second card only after a rewarded video; the day is moved by editing the
// PlayerPrefs keys the menu reads (LastRewardYear) between two runs.
using System.Text.RegularExpressions;
using Xunit;

namespace Baikoh.Tests
{
    public class AdsTests
    {
        /// <summary>
        /// The "!" on the notification icon is how these tests see that a reward is waiting.
        /// </summary>
        const string Available = "DailyReward/DailyNotificationIcon/Text: !";

        // The last reward a year ago: the next run is on a new day.
        static void PassADay(GameRun g)
        {
            g.Prefs(p =>
            {
                // Checked first, so a menu that never stored the day fails with this message
                // rather than at the cast.
                Assert.True(p["ints"]["LastRewardYear"] != null, "the menu stored no reward day");
                p["ints"]["LastRewardYear"] = (int)p["ints"]["LastRewardYear"] - 1;
            });
        }

        static int Number(string screen, string path)
        {
            // Regex.Escape keeps the path literal; only the first match counts.
            Match m = Regex.Match(screen, Regex.Escape(path) + ": (\\d+)");
            Assert.True(m.Success, path + " not shown in:\n" + screen);
            return int.Parse(m.Groups[1].Value);
        }

        // A new user on the menu for the first time: the day is stored, no reward yet.
        static GameRun OnMenu()
        {
            GameRun g = new GameRun();
            // The first run only gets past the first start. The second run's menu stores today, so
            // nothing is offered yet.
            g.Run("wait 8");
            Assert.DoesNotContain(Available, g.Run("wait 10", "show"));
            return g;
        }

        [Fact]
        public void DailyRewardOnceADayItsCoinsSavedAndAgainTheNextDay()
        {
            using GameRun g = OnMenu();
            PassADay(g);
            // Three screens: s[0] on the menu, s[1] with the card turned, s[2] after the panel
            // closed.
            var s = GameRun.Screens(g.Run("wait 10", "show", "tap DailyReward", "wait 1", "tap Card02", "wait 1", "show", "tap Button", "wait 1", "show"));
            Assert.Contains(Available, s[0]);
            int won = Number(s[1], "Popup/Card02/Card02Txt");
            Assert.Contains(won, new[] { 10, 20, 50, 100 });
            Assert.Equal(won, Number(s[1], "Popup/Baikoins"));
            Assert.DoesNotContain("DailyRewardPanel", s[2]);
            Assert.DoesNotContain(Available, s[2]);

            // Same day: the tap opens no panel, and the store in the same run already shows the
            // saved coins.
            s = GameRun.Screens(g.Run("wait 10", "show", "tap DailyReward", "wait 1", "show", "tap Store", "wait 3", "show"));
            Assert.DoesNotContain(Available, s[0]);
            Assert.Contains("DailyBtnCountdownTxt", s[0]);
            Assert.DoesNotContain("DailyRewardPanel", s[1]);
            Assert.Equal(won, Number(s[2], "MainPanel/CurrentBaikoins"));

            PassADay(g);
            Assert.Contains(Available, g.Run("wait 10", "show"));
        }

        // No purchase (the store refuses remove-ads): the second card waits for the whole video; while it plays no
        // other video is ready, so a third card does nothing; the video's coins are saved with the first's.
        [Fact]
        public void SecondCardOnlyAfterTheVideoAndNoPremiumWithoutAPurchase()
        {
            using GameRun g = OnMenu();
            PassADay(g);
            // Card03 is tapped while the video still plays; "wait 30" lets the video finish.
            var s = GameRun.Screens(g.Run("wait 10", "tap Store", "wait 3", "tap SPECIAL_REMOVEADS", "wait 3", "tap ErrorPanelBtn", "wait 1", "tap Title", "wait 4",
                "tap DailyReward", "wait 1", "tap Card02", "wait 1", "tap Card01", "wait 1", "tap Card03", "wait 1", "show",
                "wait 30", "show", "tap Button", "wait 1", "tap Store", "wait 3", "show"));
            Assert.DoesNotContain("Card01Txt", s[0]);
            Assert.DoesNotContain("Card03Txt", s[0]);
            int first = Number(s[0], "Popup/Card02/Card02Txt");
            int second = Number(s[1], "Popup/Card01/Card01Txt");
            Assert.DoesNotContain("Card03Txt", s[1]);
            Assert.Equal(first + second, Number(s[1], "Popup/Baikoins"));
            Assert.Equal(first + second, Number(s[2], "MainPanel/CurrentBaikoins"));
        }
    }
}
