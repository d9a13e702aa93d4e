// The friends panel of the versus menu and the invitation bar. The panel (FriendListLayoutController on its
// list, VersusMenuManager's friend members) opens from the modes (MultiplayerButtons 6, closed by 7): my name,
// number and coins; the add bar (its field and add button) swapping with the delete/unselect bar; Facebook
// import; the add/delete message and the delete confirm; the online group holding the offline group and the
// Invite button (the children FriendListLayoutController finds by index), one entry a friend. The bar
// (InvitationBarScript, its children by index) sits on the DataControl object, which keeps itself across
// scenes: FirebaseFriendMatch finds it there.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Friends
    {
        static GameObject entryPrefab;

        public static void Panel(VersusMenuManager v, Transform modes)
        {
            RectTransform p = B.Img("FriendsPanel", modes, 0f, 0f, false).rectTransform;
            v.FriendsPanel = p.gameObject;
            MultiplayerSelect.Btn(modes, "Friends", 6, "FRIENDS", -150f);

            RectTransform me = B.Ui("Me", p, 0f, 800f);
            TextMeshProUGUI coins = B.Txt("Baikoins", me, "", 300f, 0f), name = B.Txt("PlayerName", me, "", -150f, 0f);
            TextMeshProUGUI number = B.Txt("PlayerNumber", me, "", -150f, -70f);
            Image tier = B.Img("Tier", me, 150f, 0f), tierNum = B.Img("TierNum", me, 150f, 0f), flag = B.Img("Flag", me, 400f, -70f);

            RectTransform add = B.Ui("AddFriendGroup", p, 0f, 600f, false);
            TMP_InputField field = B.Ui<TMP_InputField>("Field", add, -100f, 0f);
            Image addBtn = B.Img("AddFriend", add, 300f, 0f);
            RectTransform del = B.Ui("DeleteOrUnselectGroup", p, 0f, 600f);
            TextMeshProUGUI delete = B.Txt("Delete", del, "DELETE", -250f, 0f), unselect = B.Txt("Unselect", del, "UNSELECT", 150f, 0f);
            Image check = B.Img("UnselectCheckbox", del, 50f, 0f);
            Image showAdd = B.Img("ShowAddFriend", p, 450f, 600f);
            Button import = B.Btn("Import", p, "IMPORT FACEBOOK FRIENDS", null, 0f, 480f);
            v.DeleteConfirm = B.Ui("DeleteConfirm", p, 0f, 300f, false).gameObject;
            B.Btn("Yes", v.DeleteConfirm.transform, "YES", () => v.ConfirmDelete(true), -150f);
            B.Btn("No", v.DeleteConfirm.transform, "NO", () => v.ConfirmDelete(false), 150f);

            RectTransform list = B.Ui("List", p, 0f, 100f);
            RectTransform online = B.Ui("Online", B.Ui("Groups", list));
            RectTransform offline = B.Ui("Offline", online, 0f, -400f);
            TextMeshProUGUI offlineTxt = B.Txt("OfflineTxt", offline, "");
            B.Ui("OfflineHeader", offline);
            B.Txt("OfflineArrow", offline, ">", -400f, 0f);
            Button invite = B.Btn("Invite", online, "INVITE", null, 300f, 0f, false);
            TextMeshProUGUI onlineTxt = B.Txt("OnlineTxt", p, "", 0f, 200f);
            B.Txt("OnlineArrow", p, ">", -400f, 200f);
            v.FriendInfoTxt = B.Txt("Info", p, "", 0f, 380f);
            v.FriendInfoTexts = new[] { "COULD NOT DELETE", "FRIENDS DELETED", "DELETE THE SELECTED FRIENDS?", "", "ADDING FRIEND...",
                "{0} (ID: {1}) ADDED", "COULD NOT ADD THAT ID", "IMPORTING FACEBOOK FRIENDS...", "{1} FRIENDS IMPORTED", "COULD NOT IMPORT FACEBOOK FRIENDS" };
            MultiplayerSelect.Btn(p, "Close", 7, "CLOSE", -800f);

            list.gameObject.AddComponent<ScrollRect>().content = (RectTransform)list.GetChild(0);
            if (entryPrefab == null) entryPrefab = EngineHost.MakePrefab(Entry());
            FriendListLayoutController f = list.gameObject.AddComponent<FriendListLayoutController>();
            v.FriendList = f;
            f.FriendEntryPrefab = entryPrefab;
            f.AddFriendGroup = add;
            f.DeleteOrUnselectGroup = del;
            f.NewFriendInputField = field;
            f.BaikoinsTxt = coins;
            f.PlayerIdTxt = name;
            f.PlayerNumberTxt = number;
            f.UnselectBtn = unselect;
            f.DeleteBtn = delete;
            f.TierIcon = tier;
            f.TierNumIcon = tierNum;
            f.LangFlagIcon = flag;
            f.UnselectCheckboxIcon = check;
            f.ShowAddFriendBtn = showAdd;
            f.AddFriendBtn = addBtn;

            field.onValueChanged.AddListener(_ => f.IdFieldValueChanged());
            On(addBtn, f.AddFriendBtnPressed);
            On(delete, f.DeleteSelectedFriends);
            On(unselect, () => f.UnselectAll(true));
            On(showAdd, () => f.OpenAddFriendBarPressed(false));
            import.onClick.AddListener(f.ImportFriendsBtnPressed);
            invite.onClick.AddListener(f.InviteButtonPressed);
            On(onlineTxt, () => f.AccordionControls((int)FriendListGroup.online));
            On(offlineTxt, () => f.AccordionControls((int)FriendListGroup.offline));
        }

        static void On(Graphic g, UnityEngine.Events.UnityAction call)
        {
            g.gameObject.AddComponent<Button>().onClick.AddListener(call);
        }

        // A friend: name, number, checkbox, and the stats (games won, lost, the chicken mark).
        static GameObject Entry()
        {
            RectTransform e = B.Ui("FriendEntry", null);
            B.Txt("Name", e, "", -200f, 0f);
            B.Txt("Number", e, "", 100f, 0f);
            B.Img("Checkbox", e, -450f, 0f);
            RectTransform stats = B.Ui("Stats", e, 300f, 0f);
            B.Txt("Won", stats, "", 0f, 0f);
            B.Txt("Lost", stats, "", 100f, 0f);
            B.Img("Chicken", stats, 200f, 0f, false);
            e.gameObject.AddComponent<FriendListEntryScript>();
            return e.gameObject;
        }

        // The invitation bar: its text, accept and dismiss, their icons, the accept label; its holder starts hidden.
        public static void InvitationBar(Transform keeper)
        {
            RectTransform c = B.Canvas("InvitationCanvas");
            c.SetParent(keeper, false);
            RectTransform bar = B.Ui("InvitationBar", B.Ui("InvitationHolder", c, 0f, 700f, false), 0f, 220f);
            InvitationBarScript s = bar.gameObject.AddComponent<InvitationBarScript>();
            B.Txt("Text", bar, "", 0f, 40f);
            B.Btn("AcceptBtn", bar, null, () => s.ButtonPressed(true), 250f, -40f);
            B.Btn("DismissBtn", bar, null, () => s.ButtonPressed(false), -250f, -40f);
            B.Img("DismissIcon", bar, -250f, -40f);
            B.Img("Icon", bar, -450f, 40f);
            B.Txt("AcceptTxt", bar, "", 250f, -40f);
        }
    }
}
