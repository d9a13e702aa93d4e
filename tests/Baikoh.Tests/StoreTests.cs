// The Store: its tabs show each product's title and price; the billing stand-in refuses every purchase,
// the failure panel shows and nothing is granted; restore on Android just finishes. A purchase the test itself
// makes the stand-in grant (a coin pack, then the Credit Card badge) is added, saved and still owned after a
// restart, under that badge's own number.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Baikoh.Tests
{
    public class StoreTests
    {
        [Fact]
        public void EveryPurchaseIsRefusedAndGrantsNothing()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            // The screens are, in order: s[0] the Store, s[1] to s[3] after each of the three
            // purchases with the failure panel up, and s[4] after the last panel is dismissed.
            var s = GameRun.Screens(g.Run("wait 8", "tap Store", "wait 2", "show",
                "tap BaikoinsBtn", "tap BAIKOINS_TIER1", "wait 2", "show", "tap ErrorPanelBtn", "wait 1",
                "tap BadgesBtn", "tap BADGE_CREDITCARD", "wait 2", "show", "tap ErrorPanelBtn", "wait 1",
                "tap OffersBtn", "tap SPECIAL_REMOVEADS", "wait 2", "show", "tap ErrorPanelBtn", "wait 1", "show"));
            Assert.StartsWith("scene 9 Store", s[0]);
            Assert.Contains("OffersPanel/SPECIAL_REMOVEADS/Title: REMOVE ADS", s[0]);
            // The price text is matched exactly, including the two spaces and the colour tag
            // before the dollar sign.
            Assert.Contains("OffersPanel/SPECIAL_REMOVEADS/Price:  <color=#58F99D>$</color>0.99", s[0]);
            Assert.Contains("CurrentBaikoins: 0", s[0]);
            for (int i = 1; i <= 3; i++)
            {
                Assert.Contains("ErrorPanel/Text: P U R C H A S E   F A I L E D", s[i]);
                Assert.Contains("CurrentBaikoins: 0", s[i]);
                // An owned product shows OWNED in place of its price, so its absence means nothing
                // was granted.
                Assert.DoesNotContain("OWNED", s[i]);
            }
            Assert.Contains("BaikoinsPanel/BAIKOINS_TIER1/Price:  <color=#58F99D>$</color>0.99", s[1]);
            Assert.DoesNotContain("ErrorPanel", s[4]);

            // A new run reads only what was saved: still no coins and no badge owned.
            s = GameRun.Screens(g.Run("wait 8", "tap Store", "wait 2", "show", "tap BadgesBtn", "wait 1", "show"));
            Assert.Contains("CurrentBaikoins: 0", s[0]);
            Assert.DoesNotContain("OWNED", s[0] + s[1]);
            Assert.Contains("BadgesPanel/BADGE_CREDITCARD/Title: CREDIT CARD", s[1]);
            Assert.DoesNotContain("Pasta", File.ReadAllText(g.DataFile("playerprefs.json"))); // no remove-ads or subscription proof
        }

        [Fact]
        public void RestoreOnAndroidFinishesWithNothingRestored()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            var s = GameRun.Screens(g.Run("wait 8", "tap Store", "wait 2", "tap RestoreBtn", "wait 2", "show",
                "tap BadgesBtn", "wait 1", "show", "tap Title", "wait 3", "show"));
            Assert.DoesNotContain("ErrorPanel", s[0]);
            Assert.Contains("CurrentBaikoins: 0", s[0]);
            Assert.DoesNotContain("OWNED", s[0] + s[1]);
            Assert.StartsWith("scene 1 titlescreen", s[2]); // the input block went with the restore: the title leads back
        }
    }

    // Runs that start the app inside the test process, one at a time, after the parallel tests.
    [CollectionDefinition("InProcessApp", DisableParallelization = true)]
    public class InProcessApp { }

    [Collection("InProcessApp")]
    public class StoreGrantTests
    {
        // The game, the example and the BinaryFormatter the game ships (whose type cache would hand back the
        // last start's types) load afresh for each start, as in a new app process; the stand-ins stay: the
        // engine, which EngineHost.Reset clears, and the store, which keeps what the account bought.
        sealed class App : AssemblyLoadContext
        {
            static readonly string[] Own = { "Baikoh", "Baikoh.Example", "System.Runtime.Serialization.Formatters" };

            protected override Assembly Load(AssemblyName name)
            {
                // Each one is taken by its simple name from the test's own output folder.
                return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
            }
        }

        // Starts the app (the example's Main) on the run's folders with these commands and returns what it printed.
        static string Start(GameRun g, params string[] commands) => Start(g, new StringReader(string.Join("\n", commands) + "\n"));

        // The same on this input (a reader of the test's own can look at the running app between commands).
        internal static string Start(GameRun g, TextReader input)
        {
            // A new context for each start, so the game's static state begins empty, as in a new
            // process.
            App app = new App();
            // Console and the environment are process-wide, so they are put back in finally even
            // if Main throws.
            TextReader stdin = System.Console.In;
            TextWriter stdout = System.Console.Out;
            StringWriter output = new StringWriter();
            // Setting these is process-wide. The collection runs without parallel tests, so no
            // other test sees them.
            Environment.SetEnvironmentVariable("BAIKOH_DATA", g.Data);
            Environment.SetEnvironmentVariable("BAIKOH_CLOUD", g.Cloud);
            EngineHost.Reset();
            System.Console.SetIn(input);
            System.Console.SetOut(output);
            try
            {
                // Contextual reflection makes loads by name during the run, such as the
                // formatter's, resolve in this context and not the default one.
                using (app.EnterContextualReflection())
                    app.LoadFromAssemblyName(new AssemblyName("Baikoh.Example")).GetType("Baikoh.Example.Program")
                        .GetMethod("Main").Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                System.Console.SetIn(stdin);
                System.Console.SetOut(stdout);
                // Cleared so that no later run in this process inherits the folders.
                Environment.SetEnvironmentVariable("BAIKOH_DATA", null);
                Environment.SetEnvironmentVariable("BAIKOH_CLOUD", null);
            }
            return output.ToString();
        }

        [Fact]
        public void AGrantedCoinPackAndBadgeAreAddedSavedAndKeptAfterARestart()
        {
            using GameRun g = new GameRun();
            g.Run("wait 8");
            StandardPurchasingModule.TestGrantNext("BAIKOINS_TIER1");
            StandardPurchasingModule.TestGrantNext("BADGE_CREDITCARD");
            var s = GameRun.Screens(Start(g, "wait 8", "tap Store", "wait 2", "tap BaikoinsBtn", "tap BAIKOINS_TIER1", "wait 2", "show",
                "tap BadgesBtn", "tap BADGE_CREDITCARD", "wait 2", "show"));
            // The first coin tier adds 500 to a profile that had none.
            Assert.Contains("CurrentBaikoins: 500", s[0]);
            Assert.DoesNotContain("ErrorPanel", s[0] + s[1]);
            Assert.Contains("BadgesPanel/BADGE_CREDITCARD/Price: OWNED", s[1]);

            // Restarted: the coins come from the save, the badge stays as the store lists its receipt; it is
            // badge 13's and no other's (the Tank, 5, was its number before the codes were mended).
            string[] badges = { "wait 8", "tap Store", "wait 2", "tap BadgesBtn", "wait 1", "show" };
            s = GameRun.Screens(Start(g, badges));
            Assert.Contains("CurrentBaikoins: 500", s[0]);
            Assert.Contains("BadgesPanel/BADGE_CREDITCARD/Price: OWNED", s[0]);
            // Splitting on OWNED gives one piece more than its occurrences, so 2 means exactly one
            // owned product.
            Assert.Equal(2, s[0].Split("OWNED").Length);
            // The Tank still shows its price, so the receipt did not mark it owned.
            Assert.Contains("BadgesPanel/BADGE_TANK/Price:  <color=#58F99D>$</color>0.99", s[0]);

            // Another process is a store that never sold this badge: without its receipt the save alone loses it.
            s = GameRun.Screens(g.Run(badges));
            // The coins survive through the save alone.
            Assert.Contains("CurrentBaikoins: 500", s[0]);
            Assert.DoesNotContain("OWNED", s[0]);
        }
    }
}
