// Scene 3, "scores": ScoresHandler on the camera with its popup and section tabs, the values
// (ScoresValuesManager), the banner, the rankings button with its carousel and the leaderboards panel
// (LeaderboardsScript). Back by tapping the title (TitleTouch calls AnimOut), or the back key from the rankings.
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Scores
    {
        /// <summary>
        /// Every handler field that is read later in this method is assigned earlier in it. Reorder
        /// these steps only together with the lines that read the fields.
        /// </summary>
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
            // h.LastMask, h.BestMask and h.TotalMask are read here, and nothing earlier in this
            // method sets them except the Fill on the popup just above. That call must therefore
            // come first.
            B.Fill(h, h.LastMask.transform, "LastSolo", "LastVersus", "LSTotal", "LVTotal");
            B.Fill(h, h.BestMask.transform, "BestSolo", "BestVersus", "BSTotal", "BVTotal");
            B.Fill(h, h.TotalMask.transform, "TotalSolo", "TotalVersus");
            // Solo sections sit at local x 50 and versus sections at x -1000, inside their own
            // masks.
            foreach (GameObject solo in new[] { h.LastSolo, h.BestSolo, h.TotalSolo }) solo.transform.localPosition = new Vector3(50f, 0f, 0f);
            foreach (GameObject vs in new[] { h.LastVersus, h.BestVersus, h.TotalVersus }) vs.transform.localPosition = new Vector3(-1000f, 0f, 0f);
            // Only the Last area starts active. The versus totals LVTotal and BVTotal also start
            // hidden, while LSTotal and BSTotal stay visible, to match the solo view shown first.
            h.BestMask.SetActive(false);
            h.TotalMask.SetActive(false);
            h.LVTotal.SetActive(false);
            h.BVTotal.SetActive(false);
            Image lowBar = B.Img("LowBar", popup, 0f, -560f);
            string[] tabs = { "Last", "LAST", "Best", "BEST", "Total", "TOTAL" };
            // The tabs array holds name and label pairs: tabs[2*i] is the object name and the
            // field prefix, and tabs[2*i+1] is the visible label. For example, i = 1 gives code 2,
            // x = 0, the name "Best", the fields BestBtn and BestT, and the label "BEST".
            for (int i = 0; i < 3; i++)
            {
                // The code is copied into a local inside the loop because a for-loop variable is
                // shared by every lambda. Capturing i directly would make all three tabs report 3
                // when they run.
                int code = i + 1;
                Image tab = B.Img(tabs[2 * i], popup, -300f + 300f * i, 420f);
                ScoresSections s = tab.gameObject.AddComponent<ScoresSections>();
                B.On(tab.gameObject, s.Press, () => s.Release(code), s.Exit);
                // Type.GetField finds only public fields by exact name and returns null when there
                // is none. Renaming a ScoresHandler field therefore fails here at run time, with a
                // NullReferenceException, not at compile time.
                typeof(ScoresHandler).GetField(tabs[2 * i] + "Btn").SetValue(h, tab);
                typeof(ScoresHandler).GetField(tabs[2 * i] + "T").SetValue(h, B.Txt("Text", tab.transform, tabs[2 * i + 1]));
                // All three tabs share the one LowBar image.
                s.LowBar = lowBar;
            }
            // These values are filled from the children of the section objects, so the sections
            // must already exist, as they do after the Fill calls above.
            ScoresValuesManager v = popup.gameObject.AddComponent<ScoresValuesManager>();
            B.Fill(v, h.LastSolo.transform, "LsTiles", "LsTraps", "LsWords", "LastScore");
            B.Fill(v, h.LastVersus.transform, "LmWinScore", "LmTraps", "LmBet", "LmTotal", "LastVsPoitnsTxt", "LastBetTxt", "LastBetSign");
            B.Fill(v, h.BestSolo.transform, "BsTiles", "BsTraps", "BsWords", "BestScore");
            B.Fill(v, h.BestVersus.transform, "BmStole", "BmTraps", "BmBet", "BmTotal", "BestVsPointsTxt", "BestBetTxt", "BestBetSign");
            B.Fill(v, h.TotalSolo.transform, "TsTiles", "TsTraps", "TsWords", "TsPoints", "TsGames");
            B.Fill(v, h.TotalVersus.transform, "TmScoreB", "TmTraps", "TmBetB", "TmPoints", "Crowns", "TmLost");
            // Each section's best word and its points, taking turns (BestValRotation, BestType 1 last solo ... 6 total versus).
            GameObject[] sections = { h.LastSolo, h.BestSolo, h.LastVersus, h.BestVersus, h.TotalSolo, h.TotalVersus };
            // BestType follows the order of the sections array, not the order of the Fill calls.
            // It runs 1 LastSolo, 2 BestSolo, 3 LastVersus, 4 BestVersus, 5 TotalSolo, 6
            // TotalVersus, so, for example, 3 is the last versus game, not the best solo one.
            for (int i = 0; i < 6; i++)
                B.Txt("BestWord", B.Ui("BestWordHolder", sections[i].transform, 0f, -300f), "").gameObject.AddComponent<BestValRotation>().BestType = i + 1;

            // The rankings button under the popup: its small carousel swaps its label and icon up and down
            // (the button's animation event starts ScoresSmallCarousel.Move).
            Button rank = B.Btn("RankingBtn", popup, null, () => h.ShowLeaderboards(true), 0f, -700f);
            ScoresSmallCarousel carousel = rank.gameObject.AddComponent<ScoresSmallCarousel>();
            carousel.Obj1 = B.Txt("RankingTxt", rank.transform, "RANKINGS").gameObject;
            carousel.Obj2 = B.Img("RankingIcon", rank.transform, 0f, -150f).gameObject;
            // MonoBehaviour.Invoke calls Move by its name string after one second. Renaming Move
            // is not caught by the compiler.
            carousel.Invoke("Move", 1f);
            // Transform.Find looks only at the canvas's direct children. PhraseGroup stays null if
            // none is named "Banner", and the cast throws if that child is a plain Transform.
            h.PhraseGroup = (RectTransform)c.Find("Banner");

            // The leaderboards panel (LeaderboardsScript), below the screen until shown: the board of eleven
            // rows, the loading chomp, the Facebook login panel, the Global/Friends switch, achievements.
            RectTransform lbRoot = B.Ui("Leaderboards", c, 0f, -1990f, false);
            // The same LeaderboardsScript goes to both lb and h.LeaderboardsGroup through the
            // chained assignment.
            LeaderboardsScript lb = h.LeaderboardsGroup = lbRoot.gameObject.AddComponent<LeaderboardsScript>();
            h.LeaderboardsTitle = B.Txt("LeaderboardsTitle", lbRoot, "", 0f, 700f);
            h.Boards = lb.Boards = B.Ui<CanvasGroup>("Boards", lbRoot);
            for (int i = 1; i <= 11; i++)
            {
                // Rows are spaced 83 apart: row 1 sits at y 447 and row 11 at y -383.
                RectTransform row = B.Ui("Row" + i, lb.Boards.transform, 0f, 530f - 83f * i);
                typeof(LeaderboardsScript).GetField("name" + i).SetValue(lb, B.Txt("Name", row, "-", -200f, 0f));
                typeof(LeaderboardsScript).GetField("score" + i).SetValue(lb, B.Txt("Score", row, "-", 250f, 0f));
            }
            // Only row 11 gets a position text. Its parent is reached through name11, whose parent
            // is the Row11 object made in the loop.
            lb.pos11 = B.Txt("Pos", lb.name11.transform.parent, "11", -400f, 0f);
            lb.Bar1st = B.Img("Bar1st", lb.name1.transform.parent).rectTransform;
            lb.Bar2nd = B.Img("Bar2nd", lb.name2.transform.parent).rectTransform;
            lb.Bar3rd = B.Img("Bar3rd", lb.name3.transform.parent).rectTransform;
            // MyBar hangs from Boards rather than from a row, and it starts inactive, as does the
            // RedBar placed in row 11.
            lb.MyBar = B.Img("MyBar", lb.Boards.transform, 0f, 0f, false).rectTransform;
            lb.RedBar = B.Img("RedBar", lb.name11.transform.parent, 0f, 0f, false).gameObject;
            lb.ChompLoad = B.Img("ChompLoad", lbRoot).gameObject;
            lb.ChompLoad.AddComponent<ScoresLoading>();
            lb.BackArrow = B.Img("BackArrow", lbRoot, 0f, 900f).rectTransform;
            h.FacebookLogin = B.Ui<CanvasGroup>("FacebookLogin", lbRoot);
            Image fb = B.Img("FbLoginBtn", h.FacebookLogin.transform, 0f, -100f);
            B.Txt("Text", fb.transform, "LOG IN WITH FACEBOOK");
            B.On(fb.gameObject, h.FaceBtnDown, h.FaceBtnUp, h.FaceBtnExit);
            lb.LonelyBarScore = B.Txt("LonelyBarScore", h.FacebookLogin.transform, "", 0f, 100f);
            // The selector starts at x -130, over the Friends button. Global sits at +130.
            h.LeaderboardSelect = B.Img("LeaderboardSelect", lbRoot, -130f, -615.15f).rectTransform;
            // RequestLeaderboardData takes 1 for the global board and 2 for the friends board.
            B.Btn("GlobalBtn", lbRoot, "GLOBAL", () => h.RequestLeaderboardData(1), 130f, -615.15f);
            B.Btn("FriendsBtn", lbRoot, "FRIENDS", () => h.RequestLeaderboardData(2), -130f, -615.15f);
            B.Btn("AchievementsBtn", lbRoot, "ACHIEVEMENTS", h.RequestAchievements, 0f, -780f);
        }
    }
}
