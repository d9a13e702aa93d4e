// Scene 3, "scores": ScoresHandler on the camera with its popup and section tabs, the values
// (ScoresValuesManager), the banner. Back by tapping the title (TitleTouch calls AnimOut).
using UnityEngine;
using UnityEngine.UI;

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
            h.Popup = popup.gameObject.AddComponent<Image>();
            h.SectionText = B.Txt("Text", B.Btn("Section", popup, null, () => h.ChangeSection(true), 0f, 560f).transform, "");
            // Three areas (last, best, total), each a solo and a versus section: solo in front, versus aside.
            B.Fill(h, popup, "LastMask", "BestMask", "TotalMask", "TotalVersusBar", "totalBg", "TotalBgBanner");
            B.Fill(h, h.LastMask.transform, "LastSolo", "LastVersus", "LSTotal", "LVTotal");
            B.Fill(h, h.BestMask.transform, "BestSolo", "BestVersus", "BSTotal", "BVTotal");
            B.Fill(h, h.TotalMask.transform, "TotalSolo", "TotalVersus");
            foreach (GameObject solo in new[] { h.LastSolo, h.BestSolo, h.TotalSolo }) solo.transform.localPosition = new Vector3(50f, 0f, 0f);
            foreach (GameObject vs in new[] { h.LastVersus, h.BestVersus, h.TotalVersus }) vs.transform.localPosition = new Vector3(-1000f, 0f, 0f);
            h.BestMask.SetActive(false);
            h.TotalMask.SetActive(false);
            h.LVTotal.SetActive(false);
            h.BVTotal.SetActive(false);
            Image lowBar = B.Img("LowBar", popup, 0f, -560f);
            string[] tabs = { "Last", "LAST", "Best", "BEST", "Total", "TOTAL" };
            for (int i = 0; i < 3; i++)
            {
                int code = i + 1;
                Image tab = B.Img(tabs[2 * i], popup, -300f + 300f * i, 420f);
                ScoresSections s = tab.gameObject.AddComponent<ScoresSections>();
                B.On(tab.gameObject, s.Press, () => s.Release(code), s.Exit);
                typeof(ScoresHandler).GetField(tabs[2 * i] + "Btn").SetValue(h, tab);
                typeof(ScoresHandler).GetField(tabs[2 * i] + "T").SetValue(h, B.Txt("Text", tab.transform, tabs[2 * i + 1]));
                s.LowBar = lowBar;
            }
            ScoresValuesManager v = popup.gameObject.AddComponent<ScoresValuesManager>();
            B.Fill(v, h.LastSolo.transform, "LsTiles", "LsTraps", "LsWords", "LastScore");
            B.Fill(v, h.LastVersus.transform, "LmWinScore", "LmTraps", "LmBet", "LmTotal", "LastVsPoitnsTxt", "LastBetTxt", "LastBetSign");
            B.Fill(v, h.BestSolo.transform, "BsTiles", "BsTraps", "BsWords", "BestScore");
            B.Fill(v, h.BestVersus.transform, "BmStole", "BmTraps", "BmBet", "BmTotal", "BestVsPointsTxt", "BestBetTxt", "BestBetSign");
            B.Fill(v, h.TotalSolo.transform, "TsTiles", "TsTraps", "TsWords", "TsPoints", "TsGames");
            B.Fill(v, h.TotalVersus.transform, "TmScoreB", "TmTraps", "TmBetB", "TmPoints", "Crowns", "TmLost");
            // TODO(#16): the leaderboards panel (LeaderboardsGroup, LeaderboardSelect, FacebookLogin, Boards).
        }
    }
}
