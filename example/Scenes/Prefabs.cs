// The prefabs the code instantiates or loads: the title (placed in the titlescreen scene; the versus menu's
// PutTitleAfterMpGame instantiates it as "TitlePrefab"), Resources "CloudCanvas", the daily reward panel. Built when a scene builder (or the
// resource loader) first asks for them, then kept as prefab assets across scene loads.
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static partial class Prefabs
    {
        static GameObject dailyPanel;

        public static GameObject DailyPanel => dailyPanel != null ? dailyPanel : dailyPanel = EngineHost.MakePrefab(DailyRewardPanel());

        // The title: six tiles dropping in (titleAnimation), title05 the skull that turns into the back arrow.
        // It keeps itself across the menu scenes (persistentTitle); tapping it goes back (TitleTouch raycasts its
        // collider). Tagged "Title" for ScoresHandler.
        public static GameObject Title(string name)
        {
            GameObject title = B.Go(name, null, 0f, 3.27f);
            title.tag = "Title";
            title.AddComponent<persistentTitle>();
            title.AddComponent<TitleTouch>();
            title.AddComponent<BoxCollider>().size = new Vector3(6f, 1.2f, 1f);
            for (int i = 1; i <= 6; i++)
            {
                GameObject tile = B.Go("title0" + i, title.transform, -2.5f + (i - 1), 4f);
                tile.AddComponent<SpriteRenderer>();
                tile.AddComponent<titleAnimation>();
            }
            return title;
        }

        // The daily reward panel (DailyRewardManager on its canvas): a dark blocker and the popup, which slides in
        // from below, with the title banner, the player's Baikoins, three face-down cards (each a button for
        // CardPressed, its back, its hidden reward text), under each card its ad/coin badge and the ad lines
        // (shown once a card is open), the close button, the confetti that a flip copies.
        static GameObject DailyRewardPanel()
        {
            RectTransform panel = B.Canvas("DailyRewardPanel");
            DailyRewardManager d = panel.gameObject.AddComponent<DailyRewardManager>();
            d.AudioCandy = panel.gameObject.AddComponent<AudioSource>();
            Image black = B.Img("BlackPanel", panel);
            black.color = new Color(0f, 0f, 0f, 0f);
            d.BlackPanel = black.rectTransform;
            d.Popup = B.Ui("Popup", panel, 0f, -1650f);
            d.TopBanner = B.Img("TopBanner", d.Popup, 0f, 520f);
            d.TopTitle = B.Txt("TopTitle", d.TopBanner.transform, "D A I L Y   R E W A R D");
            d.Baikoins = B.Txt("Baikoins", d.Popup, "", 0f, 380f);
            Image[] cards = new Image[3], backs = new Image[3];
            TMPro.TextMeshProUGUI[] texts = new TMPro.TextMeshProUGUI[3];
            RectTransform[] ads = new RectTransform[3];
            AdBtnLinesAnim[] lines = new AdBtnLinesAnim[3];
            for (int i = 0; i < 3; i++)
            {
                string n = "0" + (i + 1);
                Button card = B.Btn("Card" + n, d.Popup, null, null, -303f + 303f * i, 120f);
                UnityEditor.Events.UnityEventTools.AddIntPersistentListener(card.onClick, d.CardPressed, i + 1);
                cards[i] = card.GetComponent<Image>();
                backs[i] = B.Img("Card" + n + "B", card.transform);
                texts[i] = B.Txt("Card" + n + "Txt", card.transform, "", 0f, 0f, false);
                ads[i] = B.Img("Card" + n + "Ad", d.Popup, -303f + 303f * i, -20f, false).rectTransform;
                lines[i] = B.Ui<AdBtnLinesAnim>("AdLines" + n, d.Popup, 0f, -20f, false);
                lines[i].gameObject.AddComponent<UnityEngine.UI.Extensions.UILineRenderer>();
            }
            d.Card01 = cards[0]; d.Card02 = cards[1]; d.Card03 = cards[2];
            d.Card01B = backs[0]; d.Card02B = backs[1]; d.Card03B = backs[2];
            d.Card01Txt = texts[0]; d.Card02Txt = texts[1]; d.Card03Txt = texts[2];
            d.Card01Ad = ads[0]; d.Card02Ad = ads[1]; d.Card03Ad = ads[2];
            d.AdLines01 = lines[0]; d.AdLines02 = lines[1]; d.AdLines03 = lines[2];
            Button close = B.Btn("Button", d.Popup, "OK", null, 0f, -450f);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(close.onClick, d.BottomBtnPress);
            d.Button = close.GetComponent<RectTransform>();
            d.ConfetiObj = B.Go("Confeti", panel, 0f, 0f, false);
            return panel.gameObject;
        }
    }
}
