// The prefabs the code instantiates or loads: the title (placed in the titlescreen scene; the versus menu's
// PutTitleAfterMpGame instantiates it as "TitlePrefab"), Resources "CloudCanvas", the daily reward panel. Built when a scene builder (or the
// resource loader) first asks for them, then kept as prefab assets across scene loads.
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Prefabs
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

        // Resources "CloudCanvas": the cloud-save conflict panel. TODO(#11): CloudSelect's content.
        public static Object CloudCanvas()
        {
            GameObject canvas = B.Canvas("CloudCanvas").gameObject;
            canvas.AddComponent<CloudSelect>();
            return canvas;
        }

        // TODO(#8): the cards, their texts and buttons (DailyRewardManager's other references).
        static GameObject DailyRewardPanel()
        {
            GameObject panel = B.Canvas("DailyRewardPanel").gameObject;
            DailyRewardManager d = panel.AddComponent<DailyRewardManager>();
            B.Fill(d, panel.transform, "BlackPanel", "Popup", "Button", "TopBanner", "Baikoins", "AudioCandy");
            B.Fill(d, d.Popup, "Card01Ad", "Card02Ad", "Card03Ad");
            d.Card01Ad.gameObject.AddComponent<Image>();
            d.Card02Ad.gameObject.AddComponent<Image>();
            d.Card03Ad.gameObject.AddComponent<Image>();
            return panel;
        }
    }
}
