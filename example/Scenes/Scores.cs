// Scene 3, "scores": ScoresHandler on the camera with its popup and section tabs, the values
// (ScoresValuesManager), the banner. Back by tapping the title (TitleTouch calls AnimOut).
using UnityEngine;

namespace Baikoh.Example
{
    static class Scores
    {
        public static void Build()
        {
            Camera cam = B.Cam();
            B.BackKey();
            ScoresHandler h = cam.gameObject.AddComponent<ScoresHandler>();
            RectTransform c = B.Canvas();
            B.Banner(cam, c, "S C O R E S");
            RectTransform popup = B.Ui("ScoresPopup", c, 0f, -1568f);
            h.ScoresPopup = popup.gameObject;
            h.Popup = popup.gameObject.AddComponent<UnityEngine.UI.Image>();
            h.SectionText = B.Txt("Text", B.Btn("Section", popup, null, () => h.ChangeSection(true), 0f, 560f).transform, "");
            B.Fill(h, popup, "LastSolo", "LastVersus", "BestSolo", "BestVersus", "TotalSolo", "TotalVersus", "TotalVersusBar",
                "LastMask", "BestMask", "TotalMask", "LSTotal", "LVTotal", "BSTotal", "BVTotal", "totalBg", "TotalBgBanner");
            UnityEngine.UI.Image lowBar = B.Img("LowBar", popup, 0f, -560f);
            string[] tabs = { "Last", "LAST", "Best", "BEST", "Total", "TOTAL" };
            for (int i = 0; i < 3; i++)
            {
                int code = i + 1;
                UnityEngine.UI.Image tab = B.Img(tabs[2 * i], popup, -300f + 300f * i, 420f);
                ScoresSections s = tab.gameObject.AddComponent<ScoresSections>();
                B.On(tab.gameObject, s.Press, () => s.Release(code), s.Exit);
                typeof(ScoresHandler).GetField(tabs[2 * i] + "Btn").SetValue(h, tab);
                typeof(ScoresHandler).GetField(tabs[2 * i] + "T").SetValue(h, B.Txt("Text", tab.transform, tabs[2 * i + 1]));
                s.LowBar = lowBar;
            }
            ScoresValuesManager v = B.Ui<ScoresValuesManager>("Values", popup);
            B.Fill(v, v.transform, B.FieldsOf<TMPro.TextMeshProUGUI>(v));
            // TODO(#16): the leaderboards panel (LeaderboardsGroup, LeaderboardSelect, FacebookLogin, Boards).
        }
    }
}
