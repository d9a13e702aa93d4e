// Versus: two phones on one server search, meet in one room, see each other's handshake and both load
// the game; one turning the match down is reported to the other; each board is mirrored on the other's screen,
// summon tiles typed land as traps on the other board, the first well full ends the match for both (result,
// coins, lives saved), a rematch starts a new round; a bet is offered and answered; one leaving mid-match is
// reported to the other, who wins the bet; without lives versus is refused until the refill brings one back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Baikoh.Tests.GameRun;

namespace Baikoh.Tests
{
    public class VersusTests
    {
        // Both run on together, a quarter second of game time a step (each step done before the next, so that
        // neither runs ahead), until each has shown its text.
        static void Until(Session a, string textA, Session b, string textB)
        {
            // The marks are taken first, so only what is shown from now counts, not an earlier
            // screen with the same text.
            int ma = a.Mark, mb = b.Mark;
            // At most 240 steps of a quarter second, that is sixty seconds of game time.
            for (int i = 0; i < 240 && !(a.Showed(ma, textA) && b.Showed(mb, textB)); i++)
            {
                a.Do("wait 0.25", "show");
                b.Do("wait 0.25", "show");
            }
            Assert.True(a.Showed(ma, textA) && b.Showed(mb, textB), "not shown: " + textA + " / " + textB);
        }

        // Both search the mode, meet (each sees `seen` on the handshake), accept and load the game.
        static void Meet(Session a, Session b, string mode, string seen)
        {
            foreach (Session x in new[] { a, b })
            {
                x.Send("wait 8");
                x.Send("tap Versus");
                x.Send("wait 2");
            }
            // Both must see the mode list before tapping a mode.
            Until(a, "Modes/" + mode, b, "Modes/" + mode);
            a.Send("tap " + mode);
            b.Send("tap " + mode);
            Until(a, seen, b, seen);
            a.Send("tap Accept");
            b.Send("tap Accept");
            Until(a, "scene 6 singleplayerGame", b, "scene 6 singleplayerGame");
        }

        // The tiles resting in the lowest rows of a board, and those the other screen shows there of it.
        static string[] Low(string screen, string kind)
        {
            // A line reads kind, name, "(x, y)" and face. Group 1 keeps the position with the face
            // and group 2 the y, parsed with the invariant culture so the decimal point reads the
            // same under any locale. The rows below y -1.2 are the lowest, sorted so the two
            // boards compare regardless of order.
            return Regex.Matches(screen, "^" + kind + @" \S+ (\(\S+, (\S+)\) \S+)$", RegexOptions.Multiline)
                .Where(m => float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) < -1.2f).Select(m => m.Groups[1].Value).OrderBy(t => t).ToArray();
        }

        // b's screen comes to show a's lowest rows as a's screen does: each letter pressed, a summon tile as one.
        static void Mirrored(Session a, Session b)
        {
            string[] mine = null, shown = null;
            // An empty set never counts, so two boards with nothing resting yet are not taken as
            // mirrored. At most 20 steps.
            for (int i = 0; i < 20 && (mine == null || mine.Length == 0 || !mine.SequenceEqual(shown)); i++)
            {
                // Bob's clock is moved by the same half second as Ann's.
                b.Send("wait 0.5");
                // A summon face becomes "sum" and any other face takes a trailing p. For example,
                // "(0.5, -1.6) K" and "(0.5, -1.6) Kp" both become "(0.5, -1.6) Kp".
                mine = Low(a.Do("wait 0.5", "show"), "tile").Select(t => Regex.Replace(t, @" (Summon\S*|(\S+?)p?)$", m => " " + (m.Groups[2].Success ? m.Groups[2].Value + "p" : "sum"))).OrderBy(t => t).ToArray();
                shown = Low(b.Do("show"), "optile");
            }
            Assert.Equal(mine, shown);
        }

        // The trap each summon tile sends, as the board draws it.
        static readonly Dictionary<string, string> TrapOf = new Dictionary<string, string> { { "OriginalIce", "SummonIce" }, { "IceVowel", "SummonIce" },
            { "IceCons", "SummonIce" }, { "OriginalGhost", "SummonGhost" }, { "Bomb", "SummonBomb" }, { "Magnet", "SummonMagnet" }, { "Big", "SummonBig" } };

        // Ann types words while Bob does nothing, until Bob's well is full (`meanwhile` runs once early on);
        // returns the summon tiles Ann typed and, named by their summons, the traps seen on Bob's board.
        static (HashSet<string> sent, HashSet<string> landed) AnnOutlastsBob(Session a, Session b, Action meanwhile = null)
        {
            HashSet<string> sent = new HashSet<string>(), landed = new HashSet<string>();
            string sb = "", score = null;
            // At most 400 steps, until Bob's screen shows the match's end.
            for (int i = 0; i < 400 && !sb.Contains("LostGroup/Title"); i++)
            {
                string sa = a.Do("show");
                Board board = new Board(sa);
                // A word that did not score (a tap missed its tile) is left pressed: taken back by tapping its
                // letters again (the word bar's, which a tap finds first).
                string[] back = Value(sa, "ScoreHolder/Score") != score ? new string[0]
                    : board.Tiles.Where(t => t.Face.EndsWith("p", StringComparison.Ordinal)).Select(t => "tap " + t.Letter).ToArray();
                string word = board.Word();
                score = word == null ? null : Value(sa, "ScoreHolder/Score");
                // Bob gets a second of game time each step with no input.
                b.Send("wait 1");
                a.Do(back.Concat(word == null ? new[] { "wait 1" } : Board.Type(word).Append("wait 0.5")).ToArray());
                // The face is taken from the first tile bearing each letter of the word.
                sent.UnionWith(word == null ? new string[0] : word.Select(c => board.Tiles.First(t => t.Letter == c.ToString()).Face).Where(f => f.StartsWith("Summon")));
                landed.UnionWith(new Board(sb = b.Do("show")).Traps.Select(t => TrapOf.First(k => t.Face.StartsWith(k.Key)).Value));
                // On the fourth step, once.
                if (i == 3) meanwhile?.Invoke();
            }
            return (sent, landed);
        }

        [Fact]
        public void TwoPhonesMeetInOneRoomAndBothLoadTheGame()
        {
            using GameRun ann = Ready(), bob = Ready();
            // Bob's session is given Ann's cloud folder, so both phones use one server.
            using (Session a = new Session(ann.Data, ann.Cloud, Ann), b = new Session(bob.Data, ann.Cloud, Bob))
            {
                foreach (Session x in new[] { a, b })
                {
                    x.Send("wait 8");
                    x.Send("tap Versus");
                    x.Send("wait 2");
                }
                Until(a, "Modes/Classic", b, "Modes/Classic");
                a.Send("tap Classic");
                b.Send("tap Classic");
                Until(a, "HandshakePanel/OpName: Bob", b, "HandshakePanel/OpName: Ann");

                // Turned down: the other hears of it and both can search again.
                a.Send("tap Decline");
                // Ann, who declined, is back on the mode list, and Bob is told.
                Until(a, "Modes/Classic", b, "StatusPanel/OpLeft: YOUR OPPONENT LEFT");
                b.Send("tap StatusOk");
                a.Send("tap Classic");
                b.Send("tap Classic");
                Until(a, "HandshakePanel/OpTier: ROOKIE", b, "HandshakePanel/OpName: Ann");
                a.Send("tap Accept");
                b.Send("tap Accept");
                Until(a, "scene 6 singleplayerGame", b, "scene 6 singleplayerGame");
            }
            // Gone with the players: no room is left open to join.
            Assert.DoesNotContain("rooms", ann.Database().ToString());
        }

        [Fact]
        public void WithoutLivesVersusIsRefusedUntilTheRefillBringsOne()
        {
            using GameRun g = Ready();
            // With no lives left, versus must refuse the search.
            g.Profile(d => d.VersusLives = 0);

            // Waits of 1770 and then 30 seconds: the first screen after is still under the
            // thirty-minute refill, and the second is past it.
            var s = GameRun.Screens(g.Run("wait 8", "tap Versus", "wait 3", "tap Classic", "wait 1", "show",
                "wait 1770", "show", "wait 30", "show",
                "tap StatusOk", "tap Classic", "wait 1", "show", "tap CancelSearch", "wait 1", "show"));
            Assert.Contains("StatusPanel/NoLives: NO LIVES LEFT", s[0]);
            Assert.DoesNotContain("SearchPanel", s[0]);
            Assert.DoesNotContain("Skull", s[0]);
            // Under thirty minutes remain, shown as 29 minutes and some seconds.
            Assert.Contains("Lives/RefillTxt: 29:", s[0]);
            Assert.DoesNotContain("Skull", s[1]); // not before its time
            Assert.Contains("Lives/Skull1", s[2]);
            // A refill brings back one life, not all of them.
            Assert.DoesNotContain("Lives/Skull2", s[2]);
            Assert.Contains("SearchPanel/CancelSearch", s[3]);
            Assert.Contains("Modes/Classic", s[4]);
            Assert.DoesNotContain("rooms", g.Database().ToString()); // the room given up is gone
        }

        // The refill time is kept as server time plus the phone's uptime: a restart, however far the last run went,
        // finds the server's clock agreeing with it.
        [Fact]
        public void TheRefillCountdownHoldsAcrossARestart()
        {
            using GameRun g = Ready();
            // One life and a wait of 1900 seconds, past one refill period: the next start should
            // show two lives and a countdown to the third.
            g.Profile(d => d.VersusLives = 1);
            g.Run("wait 8", "tap Versus", "wait 1900");
            var s = GameRun.Screens(g.Run("wait 8", "tap Versus", "wait 3", "show"));
            Assert.Contains("Lives/Skull2", s[0]);
            Match left = Regex.Match(s[0], @"Lives/RefillTxt: (\d+):(\d\d)");
            int seconds = int.Parse(left.Groups[1].Value) * 60 + int.Parse(left.Groups[2].Value);
            // At most one full period of 1800 seconds is left.
            Assert.InRange(seconds, 1, 1800);
            // The extra eight seconds cover the start before the menu.
            s = GameRun.Screens(g.Run("wait 8", "tap Versus", "wait " + (seconds + 8), "show"));
            Assert.Contains("Lives/Skull3", s[0]);
        }

        [Fact]
        public void AMatchIsMirroredSendsTrapsEndsForBothAndIsPlayedAgain()
        {
            using GameRun ann = Ready(), bob = Ready();
            // Ann's coins before the match, to measure what she wins.
            int annCoins = ann.Profile().TotalScore;
            using (Session a = new Session(ann.Data, ann.Cloud, Ann, 1), b = new Session(bob.Data, ann.Cloud, Bob, 2))
            {
                // Both start with no coins, so each handshake shows 0.
                Meet(a, b, "Classic", "HandshakePanel/OpCoins: 0");
                Mirrored(a, b);
                Mirrored(b, a);

                // Ann plays, Bob does not: each summon tile Ann types lands on Bob's board as its trap (his own round
                // drops none) until his well fills.
                var (sent, landed) = AnnOutlastsBob(a, b, () => Mirrored(a, b));
                Assert.NotEmpty(landed);
                Assert.Subset(sent, landed);
                // Bob's clock is moved by the same eight seconds as Ann's.
                b.Send("wait 8");
                string sa = a.Do("wait 8", "show"), sb = b.Do("show");
                string score = Value(sa, "LostGroup/MpHolder/MyScore");
                Assert.Equal("YOU WON!", Value(sa, "LostGroup/Title"));
                Assert.Equal("Bob", Value(sa, "LostGroup/MpHolder/Opname"));
                Assert.NotEqual("0", Value(sa, "LostGroup/TrapsValue"));
                Assert.Equal("YOU LOST", Value(sb, "LostGroup/Title"));
                Assert.Equal("Ann", Value(sb, "LostGroup/MpHolder/Opname"));
                // Ann's own score shows as the opponent's score on Bob's screen.
                Assert.Equal(score, Value(sb, "LostGroup/MpHolder/OpScore"));
                Assert.Equal("PLAY AGAIN", Value(sb, "LostGroup/RematchTxt"));
                // The winner takes the coins of both scores, the loser pays a life; both saved.
                int won = int.Parse(Value(sa, "LostGroup/CoinsWon").TrimStart('+', ' '));
                Assert.True(won > 0);
                // Read from the saves while both apps still run: the result is saved when the
                // match ends. Bob goes from three lives to two.
                Assert.Equal(annCoins + won, ann.Profile().TotalScore);
                Assert.Equal(1, ann.Profile().Crowns);
                Assert.Equal(2, bob.Profile().VersusLives);
                Assert.Equal(1, bob.Profile().TmLost);

                // Both ask for a rematch: a new round starts on both.
                a.Send("tap RetryBtn");
                // The first request only waits for the other player.
                Assert.Contains("RetryBtn/Text: WAITING FOR OPPONENT...", a.Do("wait 1", "show"));
                b.Send("tap RetryBtn");
                // Tiles on both boards mean the new round has started.
                Until(a, "tile ", b, "tile ");
                sa = a.Do("wait 3", "show");
                Assert.DoesNotContain("LostGroup/Title", sa);
                Assert.Equal("0", Value(sa, "ScoreHolder/Score"));
                Mirrored(b, a);
            }
        }

        [Fact]
        public void ABetIsOfferedAndAnsweredAndOneLeavingMidMatchPaysItToTheOther()
        {
            using GameRun ann = Ready(), bob = Ready();
            // Both start with 100 coins, enough to cover the bet.
            foreach (GameRun g in new[] { ann, bob }) g.Profile(d => d.TotalScore = 100);
            using (Session a = new Session(ann.Data, ann.Cloud, Ann), b = new Session(bob.Data, ann.Cloud, Bob))
            {
                Meet(a, b, "Bet", "HandshakePanel/OpCoins: 100");
                // The opening offer is 10, and each BetPlus adds 10: 20, then 30.
                Until(a, "BetPanel/MyBet: 10", b, "BetPanel/MyBet: 10");
                a.Send("tap BetPlus");
                a.Send("tap OfferBet");
                Until(a, "BetPanel/MyBet: 20", b, "OpOffer/OpBet: 20");
                // Turned down, raised and offered again, taken: both play for it.
                b.Do("tap DeclineBet"); // done before her taps, so that her raise does not reach him first
                a.Send("tap BetPlus");
                a.Send("tap OfferBet");
                Until(a, "BetPanel/MyBet: 30", b, "OpOffer/OpBet: 30");
                b.Send("tap AcceptBet");
                Until(a, "TopUI/BetVal: 30", b, "TopUI/BetVal: 30");

                // Ann quits mid-match: Bob is told and wins; she pays the bet and a life.
                a.Do("wait 2", "tap PauseBtn", "wait 1", "tap QuitBtn", "wait 0.5", "tap QuitBtn");
                Until(a, "StatusPanel/ILeft: YOU LEFT THE MATCH", b, "LostGroup/RematchTxt: OPPONENT LEFT");
                b.Send("wait 8");
                string sb = b.Do("show");
                Assert.Equal("YOU WON!", Value(sb, "LostGroup/Title"));
                Assert.Equal("30", Value(sb, "LostGroup/TypedValue"));
            }
            // Ann pays the bet, 100 - 30 = 70, and a life, 3 to 2. Bob gains it, 100 + 30 = 130,
            // and keeps his three lives.
            Assert.Equal(70, ann.Profile().TotalScore);
            Assert.Equal(2, ann.Profile().VersusLives);
            Assert.Equal(130, bob.Profile().TotalScore);
            Assert.Equal(3, bob.Profile().VersusLives);
        }

        // ---- the rules the match rests on ----

        [Fact]
        public void NoBetWithoutCoinsToCoverItAndNoRematchWithoutLives()
        {
            using GameRun ann = Ready(), bob = Ready();
            ann.Profile(d => d.TotalScore = 100);
            // With a single life, losing this match leaves Bob none.
            bob.Profile(d => d.VersusLives = 1);
            using (Session a = new Session(ann.Data, ann.Cloud, Ann, 3), b = new Session(bob.Data, ann.Cloud, Bob, 4))
            {
                // Bob has no coins: the bet panel never opens, the round starts at once.
                Meet(a, b, "Bet", "HandshakePanel/OpTier: ROOKIE");
                Until(a, "tile ", b, "tile ");
                Assert.DoesNotContain("BetPanel", a.Do("show"));

                // Bob loses his last life: he has none to play again with, and Ann is told her opponent is gone.
                AnnOutlastsBob(a, b);
                b.Send("wait 8");
                Assert.Equal("OPPONENT LEFT", Value(a.Do("wait 8", "show"), "LostGroup/RematchTxt"));
                Assert.Equal("NO LIVES", Value(b.Do("show"), "LostGroup/RematchTxt"));
                Assert.Equal(0, bob.Profile().VersusLives);
                Assert.Contains("RetryBtn/Text: NO LIVES", b.Do("tap RetryBtn", "wait 1", "show")); // and leaves the match
                // Up to forty quarter-second steps for the room to close.
                for (int i = 0; i < 40 && ann.Database().ToString().Contains("rooms"); i++) a.Do("wait 0.25");
                Assert.DoesNotContain("rooms", ann.Database().ToString());
                Assert.Contains("RetryBtn/Text: OPPONENT LEFT", a.Do("tap RetryBtn", "wait 1", "show"));
            }
        }
    }
}
