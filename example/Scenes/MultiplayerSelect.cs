// Scene 2, "multiplayerSelect": the versus menu. VersusMenuManager on the camera; every button is a
// MultiplayerButtons calling its BtnSelected with the button's code: the modes (1 classic, 2 bet), cancel (3),
// accept (4), the message's OK (5). The search, handshake and message panels start hidden; the skulls (one a
// life, tapped: RefillLives) and the countdown to the next life stay in view. PutTitleAfterMpGame brings the
// title back after a match, which drops it. The friends panel opens from the modes (Friends.cs).
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class MultiplayerSelect
    {
        /// <summary>
        /// Cached across calls: the first Build makes the title prefab and later builds of this
        /// scene reuse it, so each scene load does not make another prefab asset.
        /// </summary>
        static GameObject titlePrefab;

        public static void Build()
        {
            RectTransform c = B.Canvas();
            Camera cam = B.Cam();
            B.BackKey();
            VersusMenuManager v = cam.gameObject.AddComponent<VersusMenuManager>();
            B.Banner(cam, c, "V E R S U S");
            if (titlePrefab == null) titlePrefab = EngineHost.MakePrefab(Prefabs.Title("Title"));
            // PutTitleAfterMpGame only receives the prefab here; it is the one that brings the
            // title back after a match.
            B.Go("PutTitle").AddComponent<PutTitleAfterMpGame>().TitlePrefab = titlePrefab;

            // The light theme's parts (VersusSelectTheme): the mode buttons, the search popup, their legacy Text labels.
            VersusSelectTheme theme = c.gameObject.AddComponent<VersusSelectTheme>();
            RectTransform modes = B.Ui("Modes", c);
            v.ModesPanel = modes.gameObject;
            // The mode keys are stacked down the Modes column: Classic at y 250, Bet at 50, and
            // Friends.Panel adds the Friends key (code 6) at -150.
            theme.Btn1 = Key(modes, "Classic", 1, 250f);
            theme.Btn1Txt = Label(theme.Btn1.transform, "Text", "CLASSIC");
            theme.Btn2 = Key(modes, "Bet", 2, 50f);
            theme.Btn2Txt = Label(theme.Btn2.transform, "Text", "BET");
            // The friends panel and its key are children of Modes, so deactivating ModesPanel
            // hides them with it.
            Friends.Panel(v, modes);

            RectTransform lives = B.Img("Lives", c, 0f, -450f).rectTransform;
            lives.gameObject.AddComponent<RefillLives>();
            v.Skulls = new GameObject[3];
            // Three skulls, one per life, 120 apart: i = 0 gives x -120, i = 1 gives 0, i = 2
            // gives 120.
            for (int i = 0; i < 3; i++) v.Skulls[i] = B.Txt("Skull" + (i + 1), lives, "☠", -120f + 120f * i).gameObject;
            v.RefillTxt = B.Txt("RefillTxt", lives, "", 0f, -110f);

            theme.Pop = B.Img("SearchPanel", c, 0f, 0f, false);
            RectTransform search = theme.Pop.rectTransform;
            v.SearchPanel = search.gameObject;
            theme.PopTxt = Label(search, "Text", "S E A R C H I N G   F O R\nA N   O P P O N E N T", 0f, 200f);
            // The three dots sit 30 apart (x 260, 290, 320), 50 below the text's y.
            theme.Dot1 = Label(search, "Dot1", ".", 260f, 150f);
            theme.Dot2 = Label(search, "Dot2", ".", 290f, 150f);
            theme.Dot3 = Label(search, "Dot3", ".", 320f, 150f);
            // CancelSearch shares code 3 with Decline. PopBtn is the legacy label, not the key
            // image.
            theme.PopBtn = Label(Key(search, "CancelSearch", 3, -150f).transform, "Text", "CANCEL");

            RectTransform hand = B.Img("HandshakePanel", c, 0f, 0f, false).rectTransform;
            v.HandshakePanel = hand.gameObject;
            B.Txt("Title", hand, "O P P O N E N T   F O U N D", 0f, 500f);
            v.OpNameTxt = B.Txt("OpName", hand, "", 0f, 380f);
            v.OpTierTxt = B.Txt("OpTier", hand, "", 0f, 280f);
            v.OpCoinsTxt = Stat(hand, "OpCoins", "BAIKOINS", 180f);
            v.OpCrownsTxt = Stat(hand, "OpCrowns", "CROWNS", 100f);
            v.OpLostTxt = Stat(hand, "OpLost", "LOST", 20f);
            v.OpChicken = B.Txt("OpChicken", hand, "CHICKEN", 0f, -60f, false).gameObject;
            // AcceptTxt is the TextMeshPro label that Btn returns, not the button image.
            v.AcceptTxt = Btn(hand, "Accept", 4, "ACCEPT", -200f);
            Btn(hand, "Decline", 3, "DECLINE", -350f);

            RectTransform status = B.Img("StatusPanel", c, 0f, 0f, false).rectTransform;
            v.StatusPanel = status.gameObject;
            // Pairs of entries: each even index is an object name and the odd one after it is that
            // object's text. The ten entries give five messages; for example, i = 1 reads "OpLeft"
            // and "YOUR OPPONENT LEFT". An unpaired last entry would be dropped by the integer
            // division.
            string[] msgs = { "NoLives", "NO LIVES LEFT", "OpLeft", "YOUR OPPONENT LEFT", "ILeft", "YOU LEFT THE MATCH",
                "ConnectionLost", "CONNECTION LOST", "NoServer", "COULD NOT CONNECT" };
            v.StatusMsgs = new GameObject[msgs.Length / 2];
            // All the messages start inactive and overlap at y 100, so each StatusMsgs index names
            // one message.
            for (int i = 0; i < v.StatusMsgs.Length; i++) v.StatusMsgs[i] = B.Txt(msgs[2 * i], status, msgs[2 * i + 1], 0f, 100f, false).gameObject;
            Btn(status, "StatusOk", 5, "OK", -150f);
        }

        /// <summary>
        /// Also called from Friends.cs. It returns the key's "Text" label, which is what callers
        /// keep.
        /// </summary>
        internal static TMPro.TextMeshProUGUI Btn(Transform parent, string name, int code, string label, float y)
        {
            return B.Txt("Text", Key(parent, name, code, y).transform, label);
        }

        static Image Key(Transform parent, string name, int code, float y)
        {
            Image img = B.Img(name, parent, 0f, y);
            // The code is the value the button hands to BtnSelected (1 classic, 2 bet, 3 cancel, 4
            // accept, 5 OK, 6 and 7 friends).
            img.gameObject.AddComponent<MultiplayerButtons>().code = code;
            return img;
        }

        /// <summary>
        /// Builds legacy UnityEngine.UI.Text, the type VersusSelectTheme's label fields take,
        /// instead of the TextMeshPro that B.Txt gives.
        /// </summary>
        static Text Label(Transform parent, string name, string text, float x = 0f, float y = 0f)
        {
            Text t = B.Ui<Text>(name, parent, x, y);
            t.text = text;
            return t;
        }

        /// <summary>
        /// Puts the caption at x -150 and the value at 150 on the same row, and returns only the
        /// value for VersusMenuManager to fill.
        /// </summary>
        static TMPro.TextMeshProUGUI Stat(Transform parent, string name, string label, float y)
        {
            B.Txt(name + "Label", parent, label, -150f, y);
            return B.Txt(name, parent, "", 150f, y);
        }
    }
}
