// Scene 1, "titlescreen": the main menu. The camera carries MainMenuHandler and the banner; the menu buttons
// (MainMenuBtns) call MainMenuHandler.BtnSelected with their codes; the title (persistentTitle, TitleTouch)
// is placed here and keeps itself for the other menu scenes.
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Titlescreen
    {
        const float Out = -1120f;

        public static void Build()
        {
            // The canvas comes first, so its scripts start before MainMenuHandler: its Start uses the coin's
            // state (MenuCoinScript.Start).
            RectTransform c = B.Canvas();
            Camera cam = B.Cam();
            B.BackKey();
            MainMenuHandler m = cam.gameObject.AddComponent<MainMenuHandler>();
            Prefabs.Title("Title");
            B.Banner(cam, c, "");
            // Parts anchored to a screen edge slide in and out from it.
            RectTransform left = B.Ui("Left", c, -540f, 0f), right = B.Ui("Right", c, 540f, 0f), bottom = B.Ui("Bottom", c, 0f, -960f);
            m.DailyPanelPrefab = Prefabs.DailyPanel;

            // The big buttons, slid in by Start; the sub-menus' buttons (solo, tutorials, traps, challenges).
            m.Play = Btn(c, "Play", 1, "PLAY", Out, 300f);
            m.Versus = Btn(c, "Versus", 4, "VERSUS", Out, 150f);
            m.Scores = Btn(c, "Scores", 5, "SCORES", Out, 0f);
            m.Store = Btn(c, "Store", 11, "STORE", Out, -150f);
            m.Settings = Btn(c, "Settings", 6, "SETTINGS", Out, -300f);
            m.Tutos = Btn(c, "Tutorials", 7, "TUTORIALS", Out, -450f);
            m.Solo = Btn(c, "Solo", 2, "SOLO", Out, 150f);
            m.Granny = Btn(c, "Zen", 3, "ZEN", Out, 0f);
            m.SoloTuto = Btn(c, "SoloTuto", 9, "SOLO", Out, 300f, false);
            m.VsTuto = Btn(c, "VsTuto", 10, "VERSUS", Out, 150f, false);
            m.TrapsTuto = Btn(c, "TrapsTuto", 12, "TRAPS", Out, 0f, false);
            string[] traps = { "IceTuto", "ICE", "BigTuto", "BIG STONE", "EyeTuto", "GHOST", "MagTuto", "MAGNET", "SpyTuto", "SPY", "BombTuto", "BOMB" };
            RectTransform[] trapBtns = new RectTransform[6];
            for (int i = 0; i < 6; i++) trapBtns[i] = Btn(c, traps[2 * i], 13 + i, traps[2 * i + 1], Out, 400f - i * 150f, false);
            m.IceTuto = trapBtns[0]; m.BigTuto = trapBtns[1]; m.EyeTuto = trapBtns[2];
            m.MagTuto = trapBtns[3]; m.SpyTuto = trapBtns[4]; m.BombTuto = trapBtns[5];
            m.BaikohSaysBtn = Btn(c, "BaikohSays", 21, "BAIKOH SAYS", Out, 300f, false);
            m.DictationBtn = Btn(c, "Dictation", 22, "DICTATION", Out, 150f, false);
            m.WordListBtn = Btn(c, "WordList", 23, "WORD LIST", Out, 0f, false);
            m.NoRepeatBtn = Btn(c, "NoRepeat", 24, "NO REPEAT", Out, -150f, false);
            m.BombChallengeBtn = Btn(c, "BombChallenge", 25, "BOMB SQUAD", Out, -300f, false);
            RectTransform[] challenges = { m.BaikohSaysBtn, m.DictationBtn, m.WordListBtn, m.NoRepeatBtn, m.BombChallengeBtn };
            for (int i = 0; i < 5; i++)
            {
                int code = 21 + i; // the challenge's info card (QuitCanvasScript.Challengeinfo)
                B.Btn("InfoBtn", challenges[i], "i", () => m.MoreInfoChallenge(code), 380f, 0f);
            }
            m.challengeMenuBtn = Btn(left, "Challenges", 20, "CHALLENGES", -158f, 560f);
            m.About = Btn(c, "About", 8, "ABOUT", 0f, -678f);
            m.WhatsNewBtn = Btn(right, "WhatsNew", 19, "NEW", -140f, 560f);
            m.WhatsNewBtn.localScale = Vector3.zero;
            B.Img("NewIco", m.WhatsNewBtn, 40f, 40f, false);

            m.dailyRewardMenuBtn = Btn(left, "DailyReward", 26, "DAILY", -64f, 420f, false);
            m.DailyNotificationIcon = B.Img("DailyNotificationIcon", m.dailyRewardMenuBtn, 40f, 40f).rectTransform;
            B.Txt("Text", m.DailyNotificationIcon, "!");
            m.DailyBtnIconImg = B.Img("DailyBtnIcon", m.dailyRewardMenuBtn);
            m.DailyCountdownRect = B.Ui("DailyCountdown", m.dailyRewardMenuBtn, 0f, -60f, false);
            m.DailyBtnCountdownTxt = B.Txt("DailyBtnCountdownTxt", m.DailyCountdownRect, "");

            // The tier coin of the solo sub-menu, the tier arrows and the pin.
            m.Coin = B.Ui("Coin", c, Out, 350f);
            MenuCoinScript coin = m.Coin.gameObject.AddComponent<MenuCoinScript>();
            coin.coinImg = B.Img("CoinImg", m.Coin);
            coin.coinImg.sprite = B.Art("SilverCoin");
            coin.TierNum = B.Img("TierNum", m.Coin);
            coin.TierNum.sprite = coin.T1; // the tier-1 coin and number, which MenuCoinScript.Start keeps for tier 1
            // The tier arrows are texts with a button (MainMenuHandler sets their font in Russian).
            m.TierUpBtn = B.Txt("TierUp", m.Coin, ">", 200f, 0f).gameObject;
            m.TierUpBtn.AddComponent<Button>().onClick.AddListener(() => m.ChangeSelectedTier(false));
            m.TierDownBtn = B.Txt("TierDown", m.Coin, "<", -200f, 0f).gameObject;
            m.TierDownBtn.AddComponent<Button>().onClick.AddListener(() => m.ChangeSelectedTier(true));
            m.PinTierImg = B.Btn("PinTier", m.Coin, null, m.ChangeTierLock, 0f, -150f).GetComponent<Image>();
            m.PinTierTxt = B.Txt("PinTierTxt", m.Coin, "", 0f, -340f, false);

            // The bottom row: language flag, social links, feedback line.
            m.MenuLangFlag = B.Btn("LangFlag", right, null, () => m.ChangeLangMenu(-1), 116f, -850f).GetComponent<Image>();
            m.SocialIcon = B.Btn("SocialIcon", bottom, null, m.ShowSocialNetworks, 420f, -90f).GetComponent<RectTransform>();
            m.SocialBtns = B.Ui("SocialBtns", bottom, 420f, 0f, false).gameObject;
            B.Btn("Facebook", m.SocialBtns.transform, null, () => m.OpenSocialNetwork(1), 0f, 150f);
            B.Btn("Twitter", m.SocialBtns.transform, null, () => m.OpenSocialNetwork(2), 0f, 300f);
            m.FeedbackRect = B.Txt("FeedbackTxt", bottom, "", 0f, 10f).rectTransform;
            B.Txt("VersionTxt", bottom, "", -440f, 10f).gameObject.AddComponent<VerOnMain>();
            m.LangChangeWait = B.Txt("LangChangeWait", c, "P L E A S E   W A I T . . .", 0f, 0f, false);

            // What's new and about: one canvas, the two pages shown by mode. The language
            // panel opens over the same canvas.
            RectTransform news = B.Ui("WhatsNewCanvas", c, 0f, 0f, false);
            m.WhatsNewCanvas = news.gameObject.AddComponent<CanvasGroup>();
            m.WhatsNewCanvas.alpha = 0f;
            news.gameObject.AddComponent<ScrollRect>();
            m.WhatsNewTxt = Page(m, news, "WhatsNewTxt", "W H A T ' S   N E W", "Daily challenges, a store, daily rewards and more languages.");
            m.AboutTxt = Page(m, news, "AboutTxt", "A B O U T", "BAIKOH\nA word game by BraviTia.\nTap letters, swipe to send words, beware of the traps.");
            m.LangSelectPanel = Panels.Lang(news);
            B.Btn("LangBack", m.LangSelectPanel.transform, "BACK", () => m.ChangeLangMenu(-2), 0f, -800f);

            // Popups: quit/info, trap info, the social reward panel.
            m.QuitCanvas = Quit(c);
            m.TrapsInfoCanvas = Panels.Info(c, "TrapsInfoCanvas");
            Social(m, c);

            // The speech bubble (shown by BlobOn), the loading animation before a round.
            m.TxtBlob = B.Ui<TextBlobScript>("TextBlob", c, 0f, 150f, false);
            coin.TxtBlob = m.TxtBlob;
            m.ChompLoad = B.Ui<ChompLoading>("ChompLoading", c, 0f, 0f, false);
            m.ChompLoad.Chomp = B.Img("Chomp", m.ChompLoad.transform).gameObject;
        }

        // A menu button (MainMenuBtns): its image, a "Nail" where the codes that need one have it, its label.
        static RectTransform Btn(Transform c, string name, int code, string label, float x, float y, bool active = true)
        {
            Image img = B.Img(name, c, x, y, active);
            img.gameObject.AddComponent<MainMenuBtns>().BtnCode = code;
            if (code != 2 && code != 3 && code != 9 && code != 10 && code < 12) B.Img("Nail", img.transform, -380f, 0f);
            B.Txt("Text", img.transform, label);
            return img.rectTransform;
        }

        // A page of the what's-new canvas, with the back button that hides the canvas.
        static CanvasGroup Page(MainMenuHandler m, Transform parent, string name, string title, string body)
        {
            RectTransform page = B.Ui(name, parent, 0f, 0f, false);
            CanvasGroup g = page.gameObject.AddComponent<CanvasGroup>();
            g.alpha = 0f;
            B.Txt("Title", page, title, 0f, 700f);
            B.Txt("Body", page, body, 0f, 300f);
            B.Btn("WhatsNewBack", page, "BACK", m.HideWhatsNewCanvas, 0f, -800f);
            return g;
        }

        // QuitCanvasScript on its inactive canvas: the popup with its texts, the confirm and cancel buttons.
        static QuitCanvasScript Quit(Transform c)
        {
            RectTransform root = B.Ui("QuitCanvas", c, 0f, 0f, false);
            QuitCanvasScript q = root.gameObject.AddComponent<QuitCanvasScript>();
            q.QuitBackPanel = B.Img("QuitBackPanel", root).rectTransform;
            q.QuitPopup = B.Ui("QuitPopup", root, 0f, -1350f).gameObject;
            q.Bg = B.Img("Bg", q.QuitPopup.transform);
            q.Title = B.Txt("Title", q.QuitPopup.transform, "");
            q.Desc = B.Txt("Desc", q.QuitPopup.transform, "");
            q.ChallengeInfoObjs = B.Ui("ChallengeInfoObjs", q.QuitPopup.transform, 0f, 0f, false).gameObject;
            Button ok = B.Btn("QuitBtn", q.QuitPopup.transform, null, () => q.QuitRequest(false), 0f, 115f);
            q.BtnTxt = ok.GetComponent<RectTransform>();
            q.Btn = B.Txt("Text", ok.transform, "");
            q.CancelBtn = B.Btn("CancelBtn", q.QuitPopup.transform, "X", q.DismissRequest, -415f, 112f).GetComponent<RectTransform>();
            return q;
        }

        // The social reward popup MainMenuHandler shows after a few games.
        static void Social(MainMenuHandler m, Transform c)
        {
            RectTransform root = B.Ui("SocialRewards", c, 0f, 0f, false);
            m.SocialRewardsBackPanel = B.Img("SocialRewardsBackPanel", root).rectTransform;
            m.SocialRewardsPopup = B.Img("SocialRewardsPopup", root, 0f, -2100f).rectTransform;
            Transform p = m.SocialRewardsPopup;
            m.SocialRewardsBanner = B.Img("Banner", p, 0f, 500f).rectTransform;
            m.SocialRewardTitle = B.Txt("Title", m.SocialRewardsBanner, "");
            m.SocialRewardDesc = B.Txt("Desc", p, "", 0f, 250f);
            m.SocialRewardsBaikoins = B.Txt("Baikoins", p, "", 0f, -95f);
            m.baikoinsPlus = B.Ui("BaikoinsPlus", p, 1f, -95f);
            m.BaikoinsPlusTxt = B.Txt("Text", m.baikoinsPlus, "");
            m.SocialRewardsFacebookBtn = B.Btn("FacebookReward", p, null, () => m.SocialRewardAction(1), -200f, 0f).GetComponent<Image>();
            m.SocialRewardsFacebookBtn.gameObject.AddComponent<CanvasGroup>();
            m.SocialRewardFacebookIcon = B.Img("Icon", m.SocialRewardsFacebookBtn.transform);
            m.SocialRewardsTwitterBtn = B.Btn("TwitterReward", p, null, () => m.SocialRewardAction(2), 200f, 0f).GetComponent<Image>();
            m.SocialRewardsTwitterBtn.gameObject.AddComponent<CanvasGroup>();
            m.SocialRewardTwitterIcon = B.Img("Icon", m.SocialRewardsTwitterBtn.transform);
            m.SocialRewardsBtn2Txt = B.Txt("Text", m.SocialRewardsTwitterBtn.transform, "");
            m.MNPmodeExtraObjs = B.Ui("MNPmodeExtraObjs", p, 0f, 0f, false).gameObject;
            B.Btn("NoThanks", p, "NO THANKS", () => m.SocialRewardAction(-1), -200f, -400f);
            B.Btn("MaybeLater", p, "MAYBE LATER", () => m.SocialRewardAction(0), 200f, -400f);
        }
    }
}
