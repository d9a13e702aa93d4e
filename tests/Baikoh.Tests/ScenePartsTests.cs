// Scene parts: the sound, music and vibration switches of a paused round (saved and applied to the
// AudioManager, looked at in the app run inside the test's process), and the opponent's badge in a friend match
// (on the peek button once the round starts, and the bar that shows it used).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Baikoh.Tests.GameRun;

namespace Baikoh.Tests
{
    /// <summary>
    /// All classes in the "InProcessApp" collection run one after another, because the app shares
    /// the test's process and so shares one PlayerPrefs and one scene.
    /// </summary>
    [Collection("InProcessApp")]
    public class PauseSwitchTests
    {
        // The commands, and checks that run between them on the running app.
        sealed class Steps : TextReader
        {
            readonly Queue<object> steps;

            public Steps(params object[] s) { steps = new Queue<object>(s); }

            /// <summary>
            /// Every check queued before the next command runs when the app asks for that command,
            /// so a check sees the effect of the commands before it. Null ends the input once the
            /// queue is empty. Anything queued that is neither an Action nor a string fails the
            /// cast.
            /// </summary>
            public override string ReadLine()
            {
                while (steps.Count > 0 && steps.Peek() is Action) ((Action)steps.Dequeue())();
                return steps.Count > 0 ? (string)steps.Dequeue() : null;
            }
        }

        // All three switches saved as on (1) or off (0); the AudioManager's music and effects muted when off.
        static void Switched(int on)
        {
            // A key never saved reads as 1, so a switch that was never touched counts as on.
            Assert.Equal(new[] { on, on, on }, new[] { PlayerPrefs.GetInt("sfxMode", 1), PlayerPrefs.GetInt("musicMode", 1), PlayerPrefs.GetInt("Vibrate", 1) });
            // Find returning null fails with a NullReferenceException. An AudioManager with no
            // AudioSource passes the mute check vacuously.
            Assert.All(GameObject.Find("AudioManager").GetComponents<AudioSource>(), s => Assert.Equal(on == 0, s.mute));
        }

        [Fact]
        public void ThePausedRoundsSwitchesSaveAndMute()
        {
            using GameRun g = new GameRun();
            RoundTests.Returning(g);
            Action off = () => Switched(0), on = () => Switched(1);
            // The first check comes before any tap, so all three switches must start on. The same
            // three taps then turn them off, and again turn them back on.
            StoreGrantTests.Start(g, new Steps("wait 8", "tap Play", "wait 2", "tap Solo", "wait 6", "tap DoneBtn", "wait 3", "tap PauseBtn", "wait 1", on,
                "tap sfxText", "tap musicText", "tap VibrateText", off, "tap sfxText", "tap musicText", "tap VibrateText", on));
        }
    }

    public class OpponentBadgeTests
    {
        [Fact]
        public void TheOpponentSeesTheBadgeOnThePeekButtonAndItsUse()
        {
            using GameRun a = Ready(), b = Ready();
            // Only Ann's profile has the badge unlocked, so only Bob's screen can show it as the
            // opponent's.
            a.Profile(d => { d.TotalScore = 100; d.UnlockedBadgesB[4] = true; });
            using Session ann = new Session(a.Data, a.Cloud, Ann), bob = new Session(b.Data, a.Cloud, Bob);
            FriendsTests.Invite(ann, bob);
            bob.Do("tap AcceptBtn", "wait 1");
            ann.Do("wait 1");
            bob.Do("wait 1");
            ann.Do("tap HandshakePanel/Accept", "wait 1");
            bob.Do("tap HandshakePanel/Accept", "wait 1");
            ann.Do("wait 1", "tap Slot5/Badge", "wait 0.5", "tap DoneBtn", "wait 1");
            bob.Do("tap DoneBtn", "wait 1");
            ann.Send("wait 2");
            Assert.Contains("image Canvas/TopUI/PeekOp/OpBadge1 Tank", bob.Do("wait 2", "show"));
            ann.Do("wait 1", "tap b1", "wait 2", "tap FireBtn", "wait 1");
            // The bar only appears after Ann has fired, unlike the peek button, which shows the
            // badge from the round's start.
            Assert.Contains("image Canvas/TopUI/OpBadgeGroup/OpBadgeBarPrefab(Clone)/Badge Tank", bob.Do("wait 0.5", "show"));
            Assert.Equal("", ann.Errors + bob.Errors);
        }
    }
}
