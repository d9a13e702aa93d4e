using System.IO;
using System.Linq;
using Xunit;
namespace Baikoh.Tests
{
    public class TmpDbg
    {
        [Theory]
        [InlineData(new[] { 14, 8, 16, 13, 9, 17 })]
        [InlineData(new[] { 2, 7, 12, 15, 3, 4 })]
        [InlineData(new[] { 1, 10, 11, 6, 18, 5 })]
        public void Dbg(int[] badges)
        {
            using GameRun g = (GameRun)typeof(BadgeTests).GetMethod("Phone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { 900, 6, 0, Enumerable.Range(1, 18).ToArray() });
            using Session s = new Session(g);
            s.Do("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6");
            foreach (int b in badges) s.Do("tap Slot" + b + "/Badge", "wait 0.5");
            string log = s.Do("show", "tap DoneBtn", "wait 2", "tap DismissBtn", "wait 3");
            string screen = s.Do("show");
            for (int i = 0; i < 150 && !screen.Contains("LostGroup/"); i++)
            {
                if (screen.Contains("LAST CHANCE")) { screen = s.Do("tap AdPanelBtn", "wait 1", "show"); continue; }
                string w = new Board(screen).Word(3);
                string[] extra = i % 10 == 0 ? new[] { "tap b" + (1 + i / 10 % 6), "wait 1.5", "tap FireBtn", "tap FlipperL", "tap BigBoomRadius" } : new string[0];
                screen = s.Do((w == null ? new[] { "wait 1" } : Board.Type(w).Append("wait 0.5")).Concat(extra).Append("show").ToArray());
                log += screen.Split('\n').Where(l => !l.StartsWith("tile")).Aggregate("", (a, l) => a + l + "\n");
            }
            File.WriteAllText("/tmp/b6/dbg_" + badges[0] + ".txt", log + "\nERR\n" + s.Errors);
            Assert.Equal("", s.Errors);
        }
    }
}
