// Job 14, versus (its first part): two phones on one server search, meet in one room, see each other's
// handshake and both load the game; one turning the match down is reported to the other; without lives versus
// is refused until the refill countdown brings one back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Baikoh.Tests
{
    public class VersusTests
    {
        // A phone that has been to the menu once and through the versus tutorial.
        static GameRun Phone()
        {
            GameRun g = new GameRun();
            g.Run("wait 8");
            JObject prefs = JObject.Parse(File.ReadAllText(g.DataFile("playerprefs.json")));
            prefs["ints"]["VsTuto"] = 2;
            File.WriteAllText(g.DataFile("playerprefs.json"), prefs.ToString());
            return g;
        }

        static string Database(string cloud)
        {
            return File.ReadAllText(Path.Combine(cloud, "firebase", "database.json"));
        }

        // The start command on a phone's data folder and a server folder, fed its commands as the run goes.
        sealed class Live : IDisposable
        {
            readonly Process p;
            readonly List<string> lines = new List<string>();

            public Live(GameRun phone, string cloud, string player)
            {
                ProcessStartInfo si = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
                si.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Baikoh.Example.dll"));
                si.Environment["BAIKOH_DATA"] = phone.Data;
                si.Environment["BAIKOH_CLOUD"] = cloud;
                si.Environment["BAIKOH_PLAYER"] = player;
                p = Process.Start(si);
                p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
                p.ErrorDataReceived += (s, e) => { };
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
            }

            public void Send(string command)
            {
                p.StandardInput.WriteLine(command);
                p.StandardInput.Flush();
            }

            public int Mark { get { lock (lines) return lines.Count; } }

            public bool Showed(int mark, string text)
            {
                lock (lines) return lines.Skip(mark).Any(l => l.Contains(text));
            }

            public void Dispose()
            {
                p.StandardInput.Close();
                if (!p.WaitForExit(60000)) p.Kill(true);
                p.Dispose();
            }
        }

        // Both run on together, a quarter second of game time a step, until each has shown its text.
        static void Until(Live a, string textA, Live b, string textB)
        {
            int ma = a.Mark, mb = b.Mark;
            for (int i = 0; i < 240 && !(a.Showed(ma, textA) && b.Showed(mb, textB)); i++)
            {
                foreach (Live x in new[] { a, b })
                {
                    x.Send("wait 0.25");
                    x.Send("show");
                }
                Thread.Sleep(50);
            }
            Assert.True(a.Showed(ma, textA) && b.Showed(mb, textB), "not shown: " + textA + " / " + textB);
        }

        [Fact]
        public void TwoPhonesMeetInOneRoomAndBothLoadTheGame()
        {
            using GameRun ann = Phone(), bob = Phone();
            using (Live a = new Live(ann, ann.Cloud, "Ann"), b = new Live(bob, ann.Cloud, "Bob"))
            {
                foreach (Live x in new[] { a, b })
                {
                    x.Send("wait 8");
                    x.Send("tap Versus");
                }
                Until(a, "Modes/Classic", b, "Modes/Classic");
                a.Send("tap Classic");
                b.Send("tap Classic");
                Until(a, "HandshakePanel/OpName: Bob", b, "HandshakePanel/OpName: Ann");

                // Turned down: the other hears of it and both can search again.
                a.Send("tap Decline");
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
            Assert.DoesNotContain("rooms", Database(ann.Cloud));
        }

        [Fact]
        public void WithoutLivesVersusIsRefusedUntilTheRefillBringsOne()
        {
            using GameRun g = Phone();
            BaikohData saved;
            using (FileStream f = File.OpenRead(g.DataFile("BaikohData.dat"))) saved = (BaikohData)new BinaryFormatter().Deserialize(f);
            saved.VersusLives = 0;
            using (FileStream f = File.Create(g.DataFile("BaikohData.dat"))) new BinaryFormatter().Serialize(f, saved);

            var s = GameRun.Screens(g.Run("wait 8", "tap Versus", "wait 3", "tap Classic", "wait 1", "show",
                "wait 1770", "show", "wait 30", "show",
                "tap StatusOk", "tap Classic", "wait 1", "show", "tap CancelSearch", "wait 1", "show"));
            Assert.Contains("StatusPanel/NoLives: NO LIVES LEFT", s[0]);
            Assert.DoesNotContain("SearchPanel", s[0]);
            Assert.DoesNotContain("Skull", s[0]);
            Assert.Contains("Lives/RefillTxt: 29:", s[0]);
            Assert.DoesNotContain("Skull", s[1]); // not before its time
            Assert.Contains("Lives/Skull1", s[2]);
            Assert.DoesNotContain("Lives/Skull2", s[2]);
            Assert.Contains("SearchPanel/CancelSearch", s[3]);
            Assert.Contains("Modes/Classic", s[4]);
            Assert.DoesNotContain("rooms", Database(g.Cloud)); // the room given up is gone
        }
    }
}
