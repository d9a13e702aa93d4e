// Friends and invitations: two phones on one server (two data folders, one cloud folder; Session from
// GameRun.cs) in the versus menu's friends panel: the player's own number, a friend added by number and seen
// online or offline, deleted, invited (the bar on the friend's phone: accepted, both load the match; rejected,
// the inviter is told), and the Facebook friends who play imported.
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static Baikoh.Tests.GameRun;

namespace Baikoh.Tests
{
    public class FriendsTests
    {
        /// <summary>
        /// Waits long enough for the title to come up, then opens Versus and its Friends panel.
        /// Ready() has already marked the versus tutorial as done, so Versus lands in the versus
        /// menu.
        /// </summary>
        static readonly string[] Friends = { "wait 8", "tap Versus", "wait 3", "tap Friends", "wait 1" };
        /// <summary>
        /// Entry only matches friends listed as online. Offline friends appear under an Offline
        /// group instead.
        /// </summary>
        const string Panel = "Canvas/Modes/FriendsPanel/", Entry = Panel + "List/Groups/Online/FriendEntry(Clone)/";

        // Ann adds the player with that number (from the add bar the + opens).
        static string Add(Session ann, string number)
        {
            // Ends with "show", so the returned text includes the panel's Info line about the add.
            return ann.Do("tap ShowAddFriend", "wait 1", "type Field " + number, "tap AddFriend", "wait 1", "show");
        }

        [Fact]
        public void EachPhoneShowsItsOwnNumber()
        {
            using GameRun a = Ready(), b = Ready();
            // Every phone here uses a.Cloud, so all of them talk to one server. Numbers are handed
            // out in the order players first reach it, so Ann, started first, gets 10001.
            string ann = Session.Run(a.Data, a.Cloud, Ann, Friends.Append("show").ToArray());
            string bob = Session.Run(b.Data, a.Cloud, Bob, Friends.Append("show").ToArray());
            Assert.Contains(Panel + "Me/PlayerName: Ann", ann);
            Assert.Contains(Panel + "Me/PlayerNumber: ID: 10001", ann);
            Assert.Contains(Panel + "Me/PlayerNumber: ID: 10002", bob);
            // A second start on Ann's data folder must find the same number, not take a new one.
            Assert.Contains(Panel + "Me/PlayerNumber: ID: 10001", Session.Run(a.Data, a.Cloud, Ann, Friends.Append("show").ToArray())); // kept
        }

        [Fact]
        public void AddingByNumberListsTheFriendWithPresence()
        {
            using GameRun a = Ready(), b = Ready();
            using Session ann = new Session(a.Data, a.Cloud, Ann), bob = new Session(b.Data, a.Cloud, Bob);
            ann.Do(Friends);
            bob.Do(Friends);
            // The field is left untouched, so AddFriend is tapped with nothing typed in it.
            string empty = ann.Do("tap ShowAddFriend", "wait 1", "tap AddFriend", "wait 1", "show");
            Assert.DoesNotContain(Panel + "Info", empty); // an empty field adds nothing and says nothing
            Assert.Contains(Panel + "Info: COULD NOT ADD THAT ID", ann.Do("type Field 99999", "tap AddFriend", "wait 1", "show"));
            // A player cannot add her own number. It is refused with the same message as a number
            // nobody holds.
            Assert.Contains(Panel + "Info: COULD NOT ADD THAT ID", ann.Do("type Field 10001", "tap AddFriend", "wait 1", "show")); // her own
            string added = ann.Do("type Field 10002", "tap AddFriend", "wait 1", "show");
            Assert.Contains(Panel + "Info: Bob (ID: 10002) ADDED", added);
            Assert.Contains(Entry + "Name: Bob", added);
            // Bob's session is still running, so he counts as online.
            Assert.Contains(Panel + "OnlineTxt: (1 online)", added);
            // Dispose closes the app's standard input, which ends it. Ann then waits a second for
            // his presence to drop.
            bob.Dispose(); // Bob's app closes: he goes offline
            string offline = ann.Do("wait 1", "show");
            Assert.Contains(Panel + "OnlineTxt: (0 online)", offline);
            Assert.Contains("Offline/OfflineTxt: (1 offline)", offline);
            Assert.Equal("", ann.Errors);
        }

        [Fact]
        public void DeletingRemovesTheFriend()
        {
            using GameRun a = Ready(), b = Ready();
            // Bob reaches the server first here, so he holds 10001. Ann adds 10001, which is Bob.
            Session.Run(b.Data, a.Cloud, Bob, Friends);
            using (Session ann = new Session(a.Data, a.Cloud, Ann))
            {
                ann.Do(Friends);
                Add(ann, "10001");
                // Selecting an entry swaps the add bar for the delete button.
                string asked = ann.Do("tap FriendEntry(Clone)", "wait 1", "tap Delete", "wait 1", "show"); // the add bar gives way to delete
                Assert.Contains(Panel + "Info: DELETE THE SELECTED FRIENDS?", asked);
                string deleted = ann.Do("tap DeleteConfirm/Yes", "wait 1", "show");
                Assert.Contains(Panel + "Info: FRIENDS DELETED", deleted);
                Assert.DoesNotContain("FriendEntry", deleted);
                Assert.Contains("OfflineTxt: (0 offline)", deleted);
            }
            // After the delete, Ann's user record in the database has no "friends" key at all.
            // Single also checks that there is exactly one user named Ann.
            Assert.Null(a.Database()["users"].Children<JProperty>().Single(u => (string)u.Value["name"] == "Ann").Value["friends"]);
            // A fresh start reads the list from the server and still shows no friend.
            Assert.DoesNotContain("FriendEntry", Session.Run(a.Data, a.Cloud, Ann, Friends.Append("show").ToArray()));
        }

        // Ann (10001) adds Bob (10002), both in the friends panel, and invites him: his bar shows the invitation.
        internal static void Invite(Session ann, Session bob)
        {
            ann.Do(Friends);
            bob.Do(Friends);
            Add(ann, "10002");
            // Tapping the entry and then Invite sends the inviter to the search panel, where she
            // waits for an answer.
            Assert.Contains("Canvas/SearchPanel", ann.Do("tap FriendEntry(Clone)", "tap Invite", "wait 1", "show"));
            // Bob's session already sits in his friends panel, so within a second the invitation
            // bar shows up there.
            Assert.Contains("InvitationBar/Text: Ann challenges you!", bob.Do("wait 1", "show"));
        }

        [Fact]
        public void AnInvitationAcceptedTakesBothIntoOneMatch()
        {
            using GameRun a = Ready(), b = Ready();
            using Session ann = new Session(a.Data, a.Cloud, Ann), bob = new Session(b.Data, a.Cloud, Bob);
            Invite(ann, bob);
            bob.Do("tap AcceptBtn", "wait 1");
            Assert.Contains("HandshakePanel/OpName: Bob", ann.Do("wait 1", "show"));
            Assert.Contains("HandshakePanel/OpName: Ann", bob.Do("wait 1", "show"));
            // Both players must accept the handshake. Bob accepts second, so his scene loads right
            // away and Ann sees hers on her next read.
            ann.Do("tap HandshakePanel/Accept", "wait 1");
            Assert.StartsWith("scene 6 singleplayerGame", bob.Do("tap HandshakePanel/Accept", "wait 1", "show"));
            Assert.StartsWith("scene 6 singleplayerGame", ann.Do("wait 1", "show"));
            // The invitation is removed once it is answered, so the whole "invitations" key is
            // missing.
            Assert.Single(a.Database()["friendRooms"].Children()); // one room, both in it
            Assert.Null(a.Database()["invitations"]);
            // A friend match is played with badges and a bet: the badges chosen, their panel goes (no coins, no bet).
            ann.Do("tap DoneBtn", "wait 1");
            bob.Do("tap DoneBtn", "wait 1");
            string round = ann.Do("wait 2", "show");
            Assert.Contains("tile ", round);
            Assert.DoesNotContain("BadgeSelector", round);
        }

        [Fact]
        public void AnInvitationRejectedIsReportedToTheInviter()
        {
            using GameRun a = Ready(), b = Ready();
            using Session ann = new Session(a.Data, a.Cloud, Ann), bob = new Session(b.Data, a.Cloud, Bob);
            Invite(ann, bob);
            // DismissBtn rejects the invitation, and the bar goes away.
            Assert.DoesNotContain("InvitationBar", bob.Do("tap DismissBtn", "wait 1", "show"));
            string told = ann.Do("wait 1", "show");
            Assert.Contains("StatusPanel/OpLeft: YOUR OPPONENT LEFT", told);
            // The inviter is sent back to the versus menu.
            Assert.Contains("Canvas/Modes/Classic", told);
            // A rejected invitation leaves no room on the server.
            Assert.Null(a.Database()["friendRooms"]);
        }

        [Fact]
        public void ImportAddsTheFacebookFriendsWhoPlay()
        {
            using GameRun a = Ready(), b = Ready();
            // Bob logs in to Facebook in settings; his versus account then has his Facebook login.
            Session.Run(b.Data, a.Cloud, Bob, "wait 8", "tap Settings", "wait 2", "tap accountsBtn", "wait 1", "tap FbLoginBtn", "wait 2");
            Session.Run(b.Data, a.Cloud, Bob, Friends);
            using Session ann = new Session(a.Data, a.Cloud, Ann);
            ann.Do(Friends);
            // This is read without a wait, so only the message shown while the import is in
            // progress appears.
            Assert.Contains(Panel + "Info: IMPORTING FACEBOOK FRIENDS...", ann.Do("tap Import", "show"));
            string imported = ann.Do("wait 2", "show"); // the Facebook login, then the import
            Assert.Contains(Panel + "Info: 1 FRIENDS IMPORTED", imported);
            Assert.Contains("Offline/FriendEntry(Clone)/Name: Bob", imported);
            Assert.Contains("OfflineTxt: (1 offline)", imported);
            // Bob is already her friend, so a second import adds nobody.
            Assert.Contains(Panel + "Info: 0 FRIENDS IMPORTED", ann.Do("tap Import", "wait 2", "show"));
            Assert.Contains(Panel + "Info: IMPORTING FACEBOOK FRIENDS...", ann.Do("tap Import", "show")); // the button still answers
            Assert.Equal("", ann.Errors);
        }

        // Ann adds Bob, then logs in to Facebook to import Cid: she keeps one account, its number and both friends.
        [Fact]
        public void AFacebookLoginKeepsTheAccountItsNumberAndFriends()
        {
            using GameRun a = Ready(), b = Ready(), c = Ready();
            // Bob is first on this server (10001) and Cid second (10002). Cid's import runs before
            // Ann has ever started here, and that import is also what logs Cid into Facebook.
            Session.Run(b.Data, a.Cloud, Bob, Friends);
            // Cid's settings are passed in full here, not through a shared array like Ann and Bob.
            Session.Run(c.Data, a.Cloud, new[] { "BAIKOH_PLAYER=Cid", "BAIKOH_FB_USER=Cid", "BAIKOH_FB_FRIENDS=Ann" }, Then(Friends, "tap Import", "wait 2"));
            using (Session ann = new Session(a.Data, a.Cloud, Ann))
            {
                ann.Do(Friends);
                // 10001 is Bob.
                Add(ann, "10001");
                // The one friend found is Cid. Bob has no Facebook login in this test.
                Assert.Contains(Panel + "Info: 1 FRIENDS IMPORTED", ann.Do("tap Import", "wait 2", "show"));
            }
            string again = Session.Run(a.Data, a.Cloud, Ann, Then(Friends, "tap OfflineTxt", "wait 1", "show"));
            // Ann was third on this server. Logging in to Facebook keeps 10003 and does not open a
            // second account.
            Assert.Contains(Panel + "Me/PlayerNumber: ID: 10003", again);
            Assert.Contains("FriendEntry(Clone)/Name: Bob", again);
            Assert.Contains("FriendEntry(Clone)/Name: Cid", again);
        }

        [Fact]
        public void InvitationsCancelledOrAnsweredOutOfTheVersusMenu()
        {
            using GameRun a = Ready(), b = Ready();
            using Session ann = new Session(a.Data, a.Cloud, Ann), bob = new Session(b.Data, a.Cloud, Bob);
            Invite(ann, bob);
            // The inviter gives up: the bar says so and goes; nothing is left on the server.
            Assert.Contains("Canvas/Modes/Classic", ann.Do("tap CancelSearch", "wait 1", "show"));
            // The cancelled-invitation message shows on the bar for a while, then the bar goes;
            // the next read waits three seconds for that.
            Assert.Contains("InvitationBar/Text: The invitation was cancelled.", bob.Do("wait 1", "show"));
            Assert.DoesNotContain("InvitationBar", bob.Do("wait 3", "show"));
            Assert.Null(a.Database()["friendRooms"]);
            Assert.Null(a.Database()["invitations"]);
            // Accepted in the main menu: the versus menu opens and the match is found there.
            bob.Do("tap Close", "back", "wait 2");
            // Ann is back in the versus menu from the cancel, and she invites again from there.
            ann.Do("tap Invite", "wait 1");
            Assert.Contains("InvitationBar/Text: Ann challenges you!", bob.Do("wait 1", "show"));
            bob.Do("tap AcceptBtn", "wait 2");
            Assert.Contains("HandshakePanel/OpName: Bob", ann.Do("wait 1", "show"));
            string found = bob.Do("wait 1", "show");
            // Accepting outside the versus menu opens it (scene 2), with the handshake already
            // showing.
            Assert.StartsWith("scene 2 multiplayerSelect", found);
            Assert.Contains("HandshakePanel/OpName: Ann", found);
            Assert.Equal("", ann.Errors + bob.Errors);
        }

        [Fact]
        public void AFriendComingOnlineCanBeChallengedFromAnotherScene()
        {
            using GameRun a = Ready(), b = Ready();
            // Bob first, so 10001 is Bob.
            Session.Run(b.Data, a.Cloud, Bob, Friends);
            using Session ann = new Session(a.Data, a.Cloud, Ann);
            ann.Do(Friends);
            Add(ann, "10001");
            // Ann waits in the main menu, where the invitation bar still reaches her.
            ann.Do("tap Close", "back", "wait 2");
            using Session bob = new Session(b.Data, a.Cloud, Bob);
            bob.Do(Friends);
            Assert.Contains("InvitationBar/Text: Bob is online!", ann.Do("wait 1", "show"));
            // On an "is online" bar, AcceptBtn sends the invitation.
            Assert.Contains("InvitationBar/Text: Invitation sent!", ann.Do("tap AcceptBtn", "wait 1", "show"));
            bob.Do("wait 1", "tap AcceptBtn", "wait 1");
            // Half a second after Bob accepts, Ann is still on the title screen showing the
            // acceptance. Two seconds later the versus menu has opened with the handshake.
            string joined = ann.Do("wait 0.5", "show");
            Assert.StartsWith("scene 1 titlescreen", joined);
            Assert.Contains("InvitationBar/Text: Invitation accepted!", joined);
            string found = ann.Do("wait 2", "show");
            Assert.StartsWith("scene 2 multiplayerSelect", found);
            Assert.Contains("HandshakePanel/OpName: Bob", found);
            Assert.Contains("HandshakePanel/OpName: Ann", bob.Do("wait 1", "show"));
            Assert.Equal("", ann.Errors + bob.Errors);
        }
    }
}
