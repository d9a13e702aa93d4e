// Badges before a round (pick and drop, exclusions, the budget, a slot unlocked for 200 coins, the
// boost), a badge's power in the round (its price on first use, its cooldown), badges unlocked at game over, and
// the last chance at the death line (pay, an ad, or give up); with the ad sides (boost and gift badge for
// a video). The profile's coins, slots and unlocked badges are written into BaikohData.dat before the start.
using System.Linq;
using Xunit;

namespace Baikoh.Tests
{
    /// <summary>
    /// Each test builds a profile with Phone, drives the game through GameRun or Session command
    /// scripts, and asserts on the text of the "show" screens. Some also read the saved profile and
    /// PlayerPrefs after the session block ends.
    /// </summary>
    public class BadgeTests
    {
        /// <summary>
        /// Taps and waits from launch to the badge selector; every test here reaches the panel
        /// through this script.
        /// </summary>
        static readonly string[] ToPanel = { "wait 8", "tap Play", "wait 2", "tap Solo", "wait 6" };
        /// <summary>
        /// With no input for 200 seconds the well fills and the last-chance panel appears, as the
        /// death-line test shows; DismissBtn declines it, and the 30-second wait reaches the
        /// game-over screen that is shown.
        /// </summary>
        static readonly string[] GiveUp = { "wait 200", "tap DismissBtn", "wait 30", "show" };
        static readonly string[] Page2 = { "swipe Slide1/SlideBg Slot4", "wait 0.5" }, Page1 = { "swipe Slide2/SlideBg Slot13", "wait 0.5" }; // badges 10 to 18, back to 1 to 9

        // A phone past its first rounds (the badge panel comes first, the traps' first cards seen) with the
        // given coins, badge slots, games played and unlocked badges.
        static GameRun Phone(int coins, int slots, int games, params int[] badges)
        {
            GameRun g = new GameRun();
            RoundTests.Returning(g);
            // Marks each of the six traps as met once, so no first-meeting card for a trap stands
            // in the way of the scripted taps.
            g.Prefs(p => { foreach (string trap in new[] { "Ice", "Big", "Eye", "Mag", "Spy", "Bomb" }) p["ints"]["killed" + trap] = 1; });
            g.Profile(d =>
            {
                d.TotalScore = coins;
                d.MaxBadges = slots;
                d.TsGames = games;
                // Badge numbers start at 1 and the array at 0: badge 5, the tank in Slot5, is
                // UnlockedBadgesB[4], the index checked after the unlock test.
                foreach (int b in badges) d.UnlockedBadgesB[b - 1] = true;
            });
            return g;
        }

        static string V(string screen, string path) => GameRun.Value(screen, path);
        static string Spend(string screen) => V(screen, "BadgeSelector/Baikoins");
        /// <summary>
        /// Strips the leading plus and spaces, so CoinsWon shown as "+ 15" reads as 15.
        /// </summary>
        static int Int(string screen, string path) => int.Parse(V(screen, path).TrimStart('+', ' '));

        // DataControl.PointsToBaikoins: the coins a score earns.
        static int CoinsFor(int p) => p < 6 ? 0 : p < 10 ? 1 : p / 10 + (p % 10 < 6 ? 0 : 1);

        // Types words (continuing at the last chance) for at least `seconds` of the round.
        static string Survive(Session s, double seconds)
        {
            string screen = s.Do("show");
            // t counts only simulated seconds of play: a typed word adds 0.5 and an idle step adds
            // 1, so Survive(s, 88) loops at most 176 times when a word is always found.
            for (double t = 0; t < seconds; )
            {
                // Continuing at the last chance adds no time, so the round is played on for the
                // full number of seconds.
                if (screen.Contains("AdPanelBg/AdPanelTitle: LAST CHANCE")) { screen = s.Do("tap AdPanelBtn", "wait 1", "show"); continue; }
                string word = new Board(screen).Word(3);
                t += word == null ? 1 : 0.5;
                // Types the word and waits half a second, or waits a second when no word was
                // found; in both cases it ends with "show", so the loop always sees a fresh
                // screen.
                screen = s.Do((word == null ? new[] { "wait 1" } : Board.Type(word).Append("wait 0.5")).Append("show").ToArray());
            }
            return screen;
        }

        [Fact]
        public void BadgesArePickedIntoSlotsDroppedBackAndExcludeEachOtherWithinTheBudget()
        {
            using GameRun g = Phone(500, 3, 0, 2, 5, 8, 11);
            using Session s = new Session(g);
            // With 500 coins the spend counter starts at the whole balance; each pick below lowers
            // it by the badge's price.
            Assert.Equal("500", Spend(s.Do(ToPanel.Append("show").ToArray())));
            string picked = s.Do("tap Slot2/Badge", "wait 0.5", "show");
            Assert.Equal("480", Spend(picked));
            Assert.Equal("<sprite=1> DOUBLE", V(picked, "BadgeSelector/BadgeTitle"));
            // The double cost 20 (500 to 480); replacing it gives back 20 and takes 40 (480 + 20 -
            // 40 = 460), so the quad costs 40, the price the budget test relies on.
            Assert.Equal("460", Spend(s.Do("tap Slot8/Badge", "wait 0.5", "show"))); // the quad takes the double's place
            // 460 to 445: the tank costs 15, the value shown on its slot after the unlock test.
            Assert.Equal("445", Spend(s.Do("tap Slot5/Badge", "wait 0.5", "show")));
            s.Do(Page2);
            // 445 + 15 for the tank dropped - 30 for the basket = 430; the tank stays out of the
            // slots after this.
            Assert.Equal("430", Spend(s.Do("tap Slot11/Badge", "wait 0.5", "show"))); // the basket takes the tank's
            // Tapping a picked badge again drops it: 430 + 30 = 460, with only the quad left
            // picked.
            Assert.Equal("460", Spend(s.Do("tap Slot11/Badge", "wait 0.5", "show"))); // dropped back
            // Dropping the quad from bar slot b1 gives back its 40, so 460 + 40 = 500 and every
            // picked coin has been returned.
            Assert.Equal("500", Spend(s.Do("tap b1", "wait 0.5", "show"))); // the quad dropped from the bar
            string info = s.Do(Page1.Concat(new[] { "tap Slot8/Badge", "wait 0.5", "tap MoreInfoBtn", "wait 1", "show" }).ToArray());
            Assert.Contains("BadgeInfo/Popup/Title: QUAD", info);
            Assert.Equal("", s.Errors);
        }

        [Fact]
        public void ALockedSlotUnlocksForTwoHundredCoinsAndIsSaved()
        {
            using GameRun g = Phone(500, 1, 0);
            using (Session s = new Session(g))
            {
                // Phone gave one slot, so bar slot b2 is locked and tapping it opens the unlock
                // offer.
                string offer = s.Do(ToPanel.Concat(new[] { "tap b2", "wait 1", "show" }).ToArray());
                Assert.Contains("BadgesDescPop/Topping/BadgeName: SLOT 2", offer);
                Assert.Contains("BadgesDescPop/UnlockCenter: 200", offer);
                Assert.Contains("BadgesDescPop/DescBtn/Text: UNLOCK", offer);
                // 500 - 200 = 300.
                Assert.Equal("300", Spend(s.Do("tap DescBtn", "wait 1", "show")));
            }
            // Read after the session block ends, so both values come from the saved profile and
            // not from the screen.
            Assert.Equal(2, g.Profile().MaxBadges);
            Assert.Equal(300, g.Profile().TotalScore);
        }

        [Fact]
        public void TheBoostTakesItsFiftyCoins()
        {
            using GameRun g = Phone(500, 1, 0, 5);
            using Session s = new Session(g);
            string boost = s.Do(ToPanel.Concat(new[] { "tap Slot5/Badge", "wait 0.5", "tap DoneBtn", "wait 2", "show" }).ToArray());
            Assert.Contains("AdPanelBg/AdPanelTitle: BOOST BADGES", boost);
            Assert.Equal("485", V(boost, "AdPanel/AdPanelBg/AdPanelBaikoins"));
            string paid = s.Do("tap AdPanelBtn", "wait 0.5", "show");
            // 485 - 435: the boost costs 50.
            Assert.Equal("435", V(paid, "AdPanel/AdPanelBg/AdPanelBaikoins"));
            Assert.Contains("Bslot1/BoostIco: BOOSTED", paid);
            string end = s.Do(GiveUp);
            // 500 - 50 for the boost = 450; the tank's 15 shown on the panel is not taken.
            Assert.Equal(450, Int(end, "LostGroup/TotalCoins") - Int(end, "LostGroup/CoinsWon")); // the tank unused costs nothing
            Assert.Equal("", s.Errors);
        }

        [Fact]
        public void TheTankIsChargedOnFirstUseBreaksATileAndCoolsDown()
        {
            using GameRun g = Phone(500, 1, 0, 5);
            using (Session s = new Session(g))
            {
                s.Do(ToPanel.Concat(new[] { "tap Slot5/Badge", "wait 0.5", "tap DoneBtn", "wait 2", "tap DismissBtn", "wait 3" }).ToArray());
                Assert.Contains("FireBtn/Text: FIRE", s.Do("tap b1", "wait 2", "show"));
                Assert.DoesNotContain("FireBtn", s.Do("tap FireBtn", "wait 2", "show")); // fired and gone
                // Right after a shot, tapping the badge offers no fire button until the cooldown
                // has passed; Survive then plays 88 seconds through it.
                Assert.DoesNotContain("FireBtn", s.Do("tap b1", "wait 2", "show")); // cooling down
                Survive(s, 88);
                Assert.Contains("FireBtn/Text: FIRE", s.Do("tap b1", "wait 2", "show"));
                string end = s.Do(new[] { "tap FireBtn", "wait 1" }.Concat(GiveUp).ToArray());
                // 500 - 15 = 485: the tank is charged once, on its first use, and the second shot
                // costs nothing more.
                Assert.Equal(485, Int(end, "LostGroup/TotalCoins") - Int(end, "LostGroup/CoinsWon"));
                Assert.Equal("", s.Errors);
            }
            Assert.True(g.Profile().Shot > 0); // the second shot may meet the letter that ends the round
        }

        [Fact]
        public void ABadgeWhoseThresholdTheRoundPassedIsUnlockedAndAnnounced()
        {
            using GameRun g = Phone(0, 1, 0);
            using (Session s = new Session(g))
            {
                string end = s.Do(ToPanel.Concat(new[] { "tap DoneBtn" }).Concat(GiveUp).ToArray());
                Assert.Contains("LostGroup/BadgeUnlock/Title: BADGE UNLOCKED!", end); // the tank: a first round played
            }
            // Index 4 is badge 5, the tank; UnlockedTags is set at the same index.
            Assert.True(g.Profile().UnlockedBadgesB[4]);
            Assert.True(g.Profile().UnlockedTags[4]);
            // A fresh run to the panel shows the unlocked tank's price, 15, on its slot.
            Assert.Equal("15", V(g.Run(ToPanel.Append("show").ToArray()), "BadgeSelector/Slide1/Slot5/Value"));
        }

        [Fact]
        public void AtTheDeathLinePayingContinuesOnceForHalfTheCoinsAndGivingUpEnds()
        {
            using GameRun g = Phone(0, 1, 0);
            using Session s = new Session(g);
            s.Do(ToPanel.Append("tap DoneBtn").Append("wait 3").ToArray());
            // Plays until the score reaches 30, so the round ends with coins to halve.
            RoundTests.Play(s, screen => RoundTests.Score(screen) >= 30);
            string offer = s.Do("wait 200", "show");
            Assert.Contains("AdPanelBg/AdPanelTitle: LAST CHANCE", offer);
            Assert.Contains("BoostpriceDesc/ContinuePrice: -50%", offer);
            Assert.Contains("AdPanelBg/AdBottomBtn: CONTINUE", offer);
            // At the offer the highest tile stands above y = 3, which is the death line being
            // reached.
            Assert.True(new Board(offer).Tiles.Max(t => t.Y) > 3f);
            string goesOn = s.Do("tap AdPanelBtn", "wait 3", "show");
            Assert.DoesNotContain("LAST CHANCE", goesOn);
            Assert.True(new Board(goesOn).Tiles.Count < new Board(offer).Tiles.Count - 8); // the top of the well cleared
            string end = s.Do("wait 200", "show"); // the next time the round ends
            int score = int.Parse(V(end, "LostGroup/Score"));
            // Paying halves the score before conversion: a score of 47 gives CoinsFor(23) = 23 /
            // 10 + 0 = 2, where the whole score would give 4 + 1 = 5.
            Assert.Equal("+ " + CoinsFor(score / 2), V(end, "LostGroup/CoinsWon"));

            // A second round in the same session, this time declined through GiveUp.
            s.Do("tap RetryBtn", "wait 3", "tap DoneBtn", "wait 3");
            RoundTests.Play(s, screen => RoundTests.Score(screen) >= 30);
            string gaveUp = s.Do(GiveUp);
            Assert.Contains("LostGroup/RetryBtn", gaveUp);
            // Having given up, the coins come from the whole score.
            Assert.Equal("+ " + CoinsFor(int.Parse(V(gaveUp, "LostGroup/Score"))), V(gaveUp, "LostGroup/CoinsWon"));
            Assert.Equal("", s.Errors);
        }

        [Fact]
        public void AfterTheVideoTheRoundContinuesWithItsCoinsWhole()
        {
            using GameRun g = Phone(0, 1, 0);
            using Session s = new Session(g);
            s.Do(ToPanel.Append("tap DoneBtn").Append("wait 3").ToArray());
            RoundTests.Play(s, screen => RoundTests.Score(screen) >= 30);
            Assert.Contains("AdBar/AdBarDescBottom: and continue for free", s.Do("wait 200", "show"));
            // The 31-second wait covers the video, after which the round goes on with neither the
            // last-chance panel nor the game-over screen.
            string goesOn = s.Do("tap PlayBtn", "wait 31", "show");
            Assert.DoesNotContain("LAST CHANCE", goesOn);
            Assert.DoesNotContain("LostGroup/", goesOn);
            string end = s.Do("wait 200", "show");
            // After the video the coins come from the whole score, unlike the paid continue.
            Assert.Equal("+ " + CoinsFor(int.Parse(V(end, "LostGroup/Score"))), V(end, "LostGroup/CoinsWon"));
            Assert.Equal("", s.Errors);
        }

        [Fact]
        public void TheGiftPeekGivesAFreeBadgeAfterTheVideoAndTheAdBoostIsFree()
        {
            using GameRun g = Phone(100, 2, 5, 5);
            using (Session s = new Session(g))
            {
                string banner = s.Do(ToPanel.Concat(new[] { "tap GiftPeek", "wait 1", "show" }).ToArray());
                Assert.Contains("GiftBannerTxt: Watch a video for a gift badge", banner);
                string gift = s.Do(new[] { "tap GiftAdBtn", "wait 31" }.Concat(Page2).Append("show").ToArray());
                Assert.Equal("FREE", V(gift, "BadgeSelector/Slide2/Slot14/Value")); // the fat burner on this seed: a passive
                // Of all the slot values shown, exactly one reads FREE: the gift applies to a
                // single badge.
                Assert.Single(gift.Split('\n'), l => l.EndsWith("/Value: FREE"));
                // Spend stays at the balance of 100 with the free badge picked.
                Assert.Equal("100", Spend(gift));
                // The tank goes into the second slot, and the boost is taken through a video
                // instead of coins.
                string boost = s.Do(Page1.Concat(new[] { "tap Slot5/Badge", "wait 0.5", "tap DoneBtn", "wait 2", "tap PlayBtn", "wait 31", "show" }).ToArray());
                Assert.Contains("Bslot2/BoostIco: BOOSTED", boost); // the tank; the gift on b1
                string end = s.Do(GiveUp);
                // the gift (charged at the start unless free) and the boost cost nothing
                Assert.Equal(100, Int(end, "LostGroup/TotalCoins") - Int(end, "LostGroup/CoinsWon"));
                Assert.Equal("", s.Errors);
            }
            // The game count saved with the gift equals the TsGames of 5 that Phone wrote, which
            // records the game in which the gift was given.
            Assert.Equal(5, (int)g.Prefs()["ints"]["lastGameWithGift"]);
        }

        // ---- the rules the badges rest on ----

        [Fact]
        public void TooFewCoinsAreRefusedAsTheCodeRefusesThemAndFullSlotsTakeNoMore()
        {
            using GameRun g = Phone(30, 1, 0, 8, 5, 2);
            using Session s = new Session(g);
            s.Do(ToPanel);
            Assert.Equal("30", Spend(s.Do("tap Slot8/Badge", "wait 0.5", "show"))); // 40: not picked
            // 30 - 15: the tank fits the budget and takes the only slot.
            Assert.Equal("15", Spend(s.Do("tap Slot5/Badge", "wait 0.5", "show")));
            string full = s.Do("tap Slot2/Badge", "wait 0.5", "show");
            // With that slot full, a third badge is refused and the spend counter does not change.
            Assert.Equal("15", Spend(full));
            Assert.Equal("NO FREE SLOTS", V(full, "BadgeSelector/TopFlag/FlagTitle"));
            string slot = s.Do("tap b2", "wait 1", "show");
            // The slot unlock costs 200, more than the 15 left, so the offer is refused.
            Assert.Contains("BadgesDescPop/Desc: Not enough Baikoins!", slot);
            // Tapping the button of the refused offer spends nothing.
            Assert.Equal("15", Spend(s.Do("tap DescBtn", "wait 1", "show")));
            string boost = s.Do("tap DoneBtn", "wait 2", "show");
            // The boost costs 50 and only 15 are left, so the panel offers no boost.
            Assert.Contains("AdPanelBg/AdBottomBtn: NOT ENOUGH BAIKOINS", boost);
            string end = s.Do(new[] { "tap AdPanelBtn", "wait 2" }.Concat(GiveUp).ToArray());
            Assert.Equal(30, Int(end, "LostGroup/TotalCoins") - Int(end, "LostGroup/CoinsWon")); // no boost, the tank unused
            Assert.Equal("", s.Errors);
        }
    }
}
