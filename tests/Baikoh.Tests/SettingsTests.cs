// Settings (sound, music, vibration, theme, tile set, consent and storage panels, wipe),
// the language download from the server stand-in's storage and a round in the language chosen, the scores
// screen per language, the shipped word lists spelt as the game's tiles spell, and a word suggested in a round.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using static Baikoh.Tests.GameRun;

namespace Baikoh.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Every script that opens the menu starts with "wait 8" before its first tap, so this
        /// prefix waits, taps Settings, then gives the panel 2 seconds to open; Then appends
        /// further steps after it.
        /// </summary>
        static readonly string[] ToSettings = { "wait 8", "tap Settings", "wait 2" };

        /// <summary>
        /// Reads an int from the stored preferences; if the key is absent, the null cast yields
        /// int.MinValue, so an assertion fails with a visible value instead of throwing.
        /// </summary>
        static int Pref(GameRun g, string key) => (int?)g.Prefs()["ints"][key] ?? int.MinValue;

        /// <summary>
        /// Creates a run and plays one 8-second script, so each test's later scripts start from a
        /// game that has launched once.
        /// </summary>
        static GameRun Phone()
        {
            GameRun g = new GameRun();
            g.Run("wait 8");
            return g;
        }

        [Fact]
        public void SoundMusicAndVibrationStayToggledAfterARestart()
        {
            using GameRun g = Phone();
            // Opens the audio panel, then taps each of the three switches exactly once.
            string[] toggle = Then(ToSettings, "tap audioTxt", "wait 1", "tap sfxText", "tap musicText", "tap VibrateTxt", "wait 1");
            g.Run(toggle);
            // The first pass turns all three from 1 to 0, so each switch started on.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Pref(g, "sfxMode"), Pref(g, "musicMode"), Pref(g, "Vibrate") });
            g.Run(toggle); // the switches start from what was kept, so the same taps turn them back on
            Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref(g, "sfxMode"), Pref(g, "musicMode"), Pref(g, "Vibrate") });
        }

        [Fact]
        public void ThemeAndTileSetAreKept()
        {
            using GameRun g = Phone();
            // Screens returns one entry per "show" in script order: s[0] is the theme panel, s[1]
            // the tiles panel.
            var s = GameRun.Screens(g.Run(Then(ToSettings, "tap themeTxt", "wait 1", "show", "tap lightTheme", "wait 1",
                "tap themeTxt", "wait 1", "tap tilesTxt", "wait 1", "show", "tap ThemeNext", "wait 1")));
            Assert.Contains("themeHolder/lightTheme/Text: LIGHT", s[0]);
            Assert.Contains("tilesHolder/ThemeNext: >", s[1]);
            Assert.Equal(1, Pref(g, "themeMode"));
            Assert.Equal(1, Pref(g, "tilemode")); // what TilesetManager reads next round
            // Traced from tilemode 1: Prev gives 0, Prev gives 1, Next gives 0.
            g.Run(Then(ToSettings, "tap tilesTxt", "wait 1", "tap ThemePrev", "wait 1", "tap ThemePrev", "wait 1", "tap ThemeNext", "wait 1"));
            Assert.Equal(0, Pref(g, "tilemode")); // two sets: each step goes to the other
            // Tile taps leave themeMode untouched at the 1 set above.
            Assert.Equal(1, Pref(g, "themeMode"));
        }

        [Fact]
        public void ChoosingSpanishDownloadsItsWordsAndTurnsTheMenuSpanish()
        {
            using GameRun g = Phone();
            // The three shows come right after tapping Spanish, 0.1 seconds later, and 5 seconds
            // after that, so the icon can be seen at each stage of the download.
            var s = GameRun.Screens(g.Run("wait 8", "tap LangFlag", "wait 1", "tap Spanish", "show", "wait 0.1", "show", "wait 5", "show"));
            Assert.Contains("image Canvas/WhatsNewCanvas/LangSelectPanel/Spanish/Icon BlueCircle", s[0]); // downloading
            Assert.Contains("image Canvas/WhatsNewCanvas/LangSelectPanel/Spanish/Icon GreenCheck", s[1]); // downloaded
            string menu = s[2];
            Assert.Contains("Play/Text: JUGAR", menu);
            Assert.Contains("Settings/Text: AJUSTES", menu);
            Assert.Contains("FeedbackTxt: ¡Dinos qué piensas!", menu);
            // The preference holds the enum's int value, so it is compared through a cast.
            Assert.Equal((int)DataControl.Languages.Spanish, Pref(g, "lang"));
            // The downloaded list is written into the game's data folder.
            Assert.True(File.Exists(g.DataFile("WordsEs.bin")));
            menu = GameRun.Screens(g.Run("wait 8", "show"))[0]; // kept, and the downloaded words load
            Assert.Contains("Play/Text: JUGAR", menu);
            // On the next launch the language panel does not open again.
            Assert.DoesNotContain("LangSelectPanel", menu);
        }

        [Fact]
        public void InASpanishRoundASpanishWordScoresAndAnEnglishOneDoesNot()
        {
            // Bloom filters can report false positives, so the candidates are pruned: a Spanish
            // word is dropped if the English filter claims it, and an English word is kept only if
            // English has it and Spanish does not.
            BloomFilter.Filter<string> es = Words("Es"), en = Words("En");
            string[] spanish = "madre regla lugar dieta miel sucia tigre usted greda mes sed tres pared".Split(' ').Where(w => !en.Contains(w)).ToArray();
            string[] english = "get guilt sugar dust must smile trade great mice slice guest ride glad dream cream steam meat seat and the".Split(' ').Where(w => en.Contains(w) && !es.Contains(w)).ToArray();
            using GameRun g = Phone();
            g.Run("wait 8", "tap LangFlag", "wait 1", "tap Spanish", "wait 5");
            using Session s = new Session(g);
            // Session.Do plays steps in one session and returns the screen text; this starts a
            // solo round.
            string screen = s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 8", "show");
            string word = new Board(screen).Word(3, spanish);
            screen = s.Do(Board.Type(word).Concat(new[] { "wait 1", "show" }).ToArray());
            string score = Value(screen, "ScoreHolder/Score");
            // A scored word adds at least its length: a 5-letter word must lift the score to 5 or
            // more. The word is the failure message.
            Assert.True(int.Parse(score) >= word.Length, word);
            // The board is re-read from the new screen because tiles change after a word is
            // played.
            word = new Board(screen).Word(3, english);
            screen = s.Do(Board.Type(word).Concat(new[] { "wait 0.3", "show" }).ToArray());
            // The rejected English word must leave the score exactly as it was.
            Assert.Equal(score, Value(screen, "ScoreHolder/Score"));
            // The session must log no errors across both words.
            Assert.Equal("", s.Errors);
        }

        // ---- suggest a word ----

        [Fact]
        public void AWordSuggestedInTheRoundIsSentAtGameOverAndKeptSoItIsNotSentTwice()
        {
            using GameRun g = new GameRun();
            RoundTests.Returning(g);
            // Two passes on the same run; after each, the database and the kept file must each
            // hold exactly that pass's word once.
            for (int run = 0; run < 2; run++)
            {
                using Session s = new Session(g);
                Board board = new Board(s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6", "tap DoneBtn", "wait 3", "show"));
                // Takes the first two consonants from the string whose first tile with that letter
                // has Y below 0. A letter with no tile gives null, and null < 0f is false, so it
                // is skipped. Example: if c is missing and b and d qualify, the word is "bd".
                string word = new string("bcdfgjkpqvwxz".Where(c => board.Tiles.FirstOrDefault(t => t.Letter == c.ToString())?.Y < 0f).Take(2).ToArray());
                string paused = s.Do(Board.Type(word).Concat(new[] { "wait 0.5", "tap PauseBtn", "wait 1", "tap SuggestBtn", "wait 0.5", "show" }).ToArray());
                // The pause menu shows the last word uppercased, in italics, with letters spaced:
                // "bd" becomes "B D".
                Assert.Contains("PauseMenu/LastWord: <i>" + string.Join(" ", word.ToUpper().ToCharArray()) + "</i>", paused);
                Assert.Contains("PauseMenu/SuggestBtn/Text: SUGGESTED!", paused);
                if (run == 0)
                    Assert.False(File.Exists(g.CloudFile("firebase", "database.json")) && g.Database()["suggestions"] != null); // sent at game over, not before
                // Resumes, waits 200 seconds for the round to end, dismisses, and expects the lost
                // screen with its retry button.
                Assert.Contains("LostGroup/RetryBtn", s.Do("tap ResumeBtn", "wait 200", "tap DismissBtn", "wait 30", "show"));
                // Reads every value under suggestions/0 as strings; exactly one is allowed.
                Assert.Equal(new[] { word }, ((JObject)g.Database()["suggestions"]["0"]).Values().Select(v => (string)v));
                object kept;
                using (FileStream f = File.OpenRead(g.DataFile("SuggestedData.dat")))
                    kept = new BinaryFormatter().Deserialize(f);
                // The kept object is read by reflection through its SuggestedList field and cast
                // to IList.
                Assert.Equal(new[] { word }, ((IList)kept.GetType().GetField("SuggestedList").GetValue(kept)).Cast<string>());
                Assert.Equal("", s.Errors);
            }
        }

        [Fact]
        public void ADownloadFromAnEmptyStorageFailsAndTheLanguageStays()
        {
            using GameRun g = new GameRun();
            // An empty storage folder is created before the first launch, so the German download
            // finds no file.
            Directory.CreateDirectory(Path.Combine(g.Cloud, "storage"));
            g.Run("wait 8");
            // Only the first show, taken 2 seconds after tapping German, is inspected.
            string menu = GameRun.Screens(g.Run("wait 8", "tap LangFlag", "wait 1", "tap German", "wait 2", "show", "tap LangBack", "wait 2", "show"))[0];
            Assert.Contains("DownloadFailPanel/DfTitle: D O W N L O A D   F A I L E D", menu);
            Assert.Contains("DownloadFailPanel/DfDesc: <color=#e54c58>OOPS! Something went wrong, human.", menu);
            // The failed download leaves the language at English, and no German list is written.
            Assert.Equal((int)DataControl.Languages.English, Pref(g, "lang"));
            Assert.False(File.Exists(g.DataFile("WordsDe.bin")));
            // The next launch still shows the English menu.
            Assert.Contains("Play/Text: PLAY", GameRun.Screens(g.Run("wait 8", "show"))[0]);
        }

        [Fact]
        public void ConsentAndStoragePanelsAnswerAndRemember()
        {
            using GameRun g = Phone();
            // Shows: s[0] the consent panel, s[1] after accepting, s[2] the storage panel.
            // Declining storage ends the script.
            var s = GameRun.Screens(g.Run(Then(ToSettings, "tap privacyBtn", "wait 1", "tap PrivacyConsentBtn", "wait 1", "show",
                "tap AcceptBtn", "wait 1", "show", "tap StorageBtn", "wait 1", "show", "tap DeclineBtn", "wait 1")));
            Assert.Contains("ConsentPanel(Clone)/Panel/Consent/Title: P R I V A C Y", s[0]);
            Assert.DoesNotContain("ConsentPanel", s[1]);
            Assert.Contains("ConsentPanel(Clone)/Panel/Storage/Title: S T O R A G E", s[2]);
            Assert.DoesNotContain("Consent/Title", s[2]);
            // Accepting stores 1 and declining stores -1, so both answers are kept as distinct
            // values.
            Assert.Equal(1, Pref(g, "GdprConsent"));
            Assert.Equal(-1, Pref(g, "AskedWritePerms"));
            // A second run declines consent; the stored answer changes from 1 to -1.
            g.Run(Then(ToSettings, "tap privacyBtn", "wait 1", "tap PrivacyConsentBtn", "wait 1", "tap DeclineBtn", "wait 1", "tap DeclineBtn", "wait 1"));
            Assert.Equal(-1, Pref(g, "GdprConsent"));
        }

        [Fact]
        public void WipeDataResetsTheProfile()
        {
            using GameRun g = Phone();
            // Writes a saved profile with nonzero values before the wipe.
            g.Profile(d => { d.TotalScore = 500; d.BestScore = 321; d.VersusLives = 1; });
            string popup = GameRun.Screens(g.Run(Then(ToSettings, "tap ResetBtn", "wait 1", "tap WipeBtn", "wait 0.6", "show")))[0];
            Assert.Contains("Popup/Desc: Your data has been wiped.", popup);
            BaikohData d = g.Profile();
            // After the wipe, totals return to 0 and versus lives to 3.
            Assert.Equal(new[] { 0, 0, 3 }, new[] { d.TotalScore, d.BestScore, d.VersusLives });
        }

        [Fact]
        public void ScoresShowTheCurrentLanguagesStatsAndTheRankings()
        {
            using GameRun g = Phone();
            g.Profile(d =>
            {
                // Best 111 is the English best, and the Spanish entry carries 222 and 7 words.
                d.BestScore = 111;
                d.LangData = new List<LangScoreData> { new LangScoreData { lang = (int)DataControl.Languages.Spanish, BsScore = 222, BsWords = 7 } };
            });
            string[] best = { "wait 8", "tap Scores", "wait 2", "tap Best", "wait 1", "show" };
            // The trailing newline makes the match exact, so 111 cannot match inside 1110.
            Assert.Contains("BestScore: 111\n", GameRun.Screens(g.Run(best))[0]);
            g.Run("wait 8", "tap LangFlag", "wait 1", "tap Spanish", "wait 5");
            // s[0] is the best screen in Spanish, s[1] the rankings, s[2] after going back.
            var s = GameRun.Screens(g.Run(Then(best, "tap RankingTxt", "wait 2", "show", "back", "wait 2", "show")));
            Assert.Contains("BestScore: 222\n", s[0]);
            Assert.Contains("BsWords: 7\n", s[0]);
            Assert.Contains("Leaderboards/LeaderboardsTitle: RANKING DE AMIGOS", s[1]);
            Assert.Contains("RankingBtn/RankingTxt", s[2]);
        }

        // ---- rules: the shipped data ----

        static BloomFilter.Filter<string> Words(string lang)
        {
            using FileStream f = File.OpenRead(Path.Combine(System.AppContext.BaseDirectory, lang == "En" ? "StreamingAssets" : "FirebaseStorage", "Words" + lang + ".bin"));
            // English loads from StreamingAssets and other languages from FirebaseStorage beside
            // the test binaries. The cast throws if the file holds another type.
            return (BloomFilter.Filter<string>)new BinaryFormatter().Deserialize(f);
        }

        /// <summary>
        /// Each row gives words that must be in the list and one English word that must not be. A
        /// Bloom filter's "no" is certain, so the False check is firm.
        /// </summary>
        [Theory]
        [InlineData("Es", "casa cancion niño pinguino", "house")]       // accents dropped, ñ kept
        [InlineData("Ru", "дом ёлка елка ещё еще", "house")]            // both ё and е spellings
        [InlineData("Br", "casa coraçao voce", "house")]                 // ç kept, other accents dropped
        [InlineData("Fr", "maison garçon ecole coeur", "house")]         // œ spelt oe
        [InlineData("De", "haus straße mädchen übung", "house")]         // nouns lowercased, ä ö ü ß kept
        [InlineData("It", "casa citta perche", "house")]                 // accents dropped
        public void WordListsAreSpeltWithTheTilesLetters(string lang, string words, string notThere)
        {
            // Each word is passed as the message so a failing one is named.
            BloomFilter.Filter<string> f = Words(lang);
            foreach (string w in words.Split(' ')) Assert.True(f.Contains(w), w);
            Assert.False(f.Contains(notThere));
        }

        [Fact]
        public void StringTablesHaveEveryEnglishKeyAndCommonListsFitTheirBuckets()
        {
            string dir = Path.Combine(System.AppContext.BaseDirectory, "StreamingAssets");
            // The English table sets the key set every translation must match.
            var en = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(dir, "EnglishLang.txt")));
            foreach (string t in new[] { "Spanish", "Russian", "Portuguese", "French", "German", "Italian" })
            {
                var table = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(dir, t + "Lang.txt")));
                // Sorted sets ignore order, so any missing or extra key in either table fails.
                Assert.Equal(new SortedSet<string>(en.Keys), new SortedSet<string>(table.Keys));
            }
            foreach (string c in new[] { "Es", "Ru", "Br", "Fr", "De", "It" })
            {
                // Trailing newlines are trimmed so the split leaves no empty last entry; any blank
                // line inside the file would fail the length range.
                string[] lines = File.ReadAllText(Path.Combine(dir, c + "Common.txt")).TrimEnd('\n').Split('\n');
                Assert.All(lines, w => Assert.InRange(w.Length, 3, 12)); // DataControl buckets lengths 3..12, stops at a blank line
                // Every length from 3 to 12 must occur at least once in each list.
                for (int len = 3; len <= 12; len++) Assert.Contains(lines, w => w.Length == len);
            }
        }
    }
}
