// Scene 9, "Store": StoreManager on the camera; the main panel with its three tabs (ChangeSection), each tab's
// product buttons (PurchaseBtnScript, named by their StoreItemCode: the item's title, the price label, the badge
// info button), the coin count, the restore button, the error/confirm/input-block panels, the badge info card.
// Back by tapping the title (TitleTouch calls SceneAnimOut).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Store
    {
        // Each tab's products and the titles the scene shows on them.
        static readonly (StoreItemCode, string)[][] Products =
        {
            new[] { (StoreItemCode.SPECIAL_REMOVEADS, "REMOVE ADS"), (StoreItemCode.SUBSCRIPTION_MONTH, "UNLIMITED LIVES: 1 MONTH"),
                (StoreItemCode.SUBSCRIPTION_UNLIMITED, "UNLIMITED LIVES: FOREVER") },
            new[] { (StoreItemCode.BADGE_WILDCARD, "WILDCARD"), (StoreItemCode.BADGE_DOUBLE, "DOUBLE"), (StoreItemCode.BADGE_FIRSTAID, "FIRST AID"),
                (StoreItemCode.BADGE_CHOMP, "CHOMP"), (StoreItemCode.BADGE_TANK, "TANK"), (StoreItemCode.BADGE_GETLUCKY, "GET LUCKY"),
                (StoreItemCode.BADGE_QUAD, "QUAD"), (StoreItemCode.BADGE_HEALINGSHIELD, "HEALING SHIELD"), (StoreItemCode.BADGE_GOODBOY, "GOOD BOY"),
                (StoreItemCode.BADGE_BASKETBALL, "BOUNCING BALL"), (StoreItemCode.BADGE_CREDITCARD, "CREDIT CARD"), (StoreItemCode.BADGE_STACKBONUS, "FAT BURNER"),
                (StoreItemCode.BADGE_LIFESAVER, "LIFE SAVER"), (StoreItemCode.BADGE_CUTTER, "CUTTER"), (StoreItemCode.BADGE_PINBALL, "PINBALL"),
                (StoreItemCode.BADGE_BIGBOOM, "BIG BOOM") },
            new[] { (StoreItemCode.BAIKOINS_TIER1, "500 BAIKOINS"), (StoreItemCode.BAIKOINS_TIER2, "1250 BAIKOINS"),
                (StoreItemCode.BAIKOINS_TIER3, "2250 BAIKOINS"), (StoreItemCode.BAIKOINS_TIER4, "10000 BAIKOINS") }
        };

        // A product button, four to a row: the buy button with its title and price label; a badge has its icon
        // and an info button.
        static void Product(Transform panel, (StoreItemCode code, string title) item, int n, bool badge)
        {
            // The column is n % 4 and the row is n / 4, so x = -390 + 260·column and y = 400 -
            // 250·row. For example, n = 5 gives x -130, y 150. The sixteenth badge, n = 15, lands
            // at x 390, y -350. Each object is named by its StoreItemCode's ToString.
            PurchaseBtnScript p = B.Img(item.code.ToString(), panel, -390f + 260f * (n % 4), 400f - 250f * (n / 4)).gameObject.AddComponent<PurchaseBtnScript>();
            p.ButtonCode = item.code;
            // The Button goes on the same object as the image, so that whole tile is the buy
            // target.
            p.BuyBtn = p.gameObject.AddComponent<Button>();
            p.BuyBtn.onClick.AddListener(p.BuyPressed);
            B.Txt("Title", p.transform, item.title, 0f, 70f);
            p.PriceTxt = B.Txt("Price", p.transform, "", 0f, -70f);
            // Only badges go past this point to get an icon and the info button. The other
            // products end with their title and price.
            if (!badge) return;
            p.Icon = B.Img("Icon", p.transform);
            B.Btn("Info", p.transform, "?", p.InfoPressed, 100f, 0f);
        }

        public static void Build()
        {
            Camera cam = B.Cam();
            B.BackKey();
            StoreManager s = cam.gameObject.AddComponent<StoreManager>();
            RectTransform c = B.Canvas();
            B.Banner(cam, c, "S T O R E");
            s.MainPanel = B.Img("MainPanel", c, 0f, -1700f).rectTransform;
            string[] tabs = { "Offers", "SPECIAL", "Badges", "BADGES", "Baikoins", "BAIKOINS" };
            // Tab i uses Products[i], so the two arrays must stay in the same order: SPECIAL, then
            // BADGES, then BAIKOINS. Only i == 1 builds badge buttons.
            for (int i = 0; i < 3; i++)
            {
                // The code is copied per pass so that each tab's lambda keeps its own value from 1
                // to 3, not the shared loop variable.
                int code = i + 1;
                Button tab = B.Btn(tabs[2 * i] + "Btn", s.MainPanel, null, () => s.ChangeSection(code), -300f + 300f * i, 600f);
                // The field receives the Image on the tab's object, not the Button. A missing
                // field name makes GetField return null and SetValue throw.
                typeof(StoreManager).GetField(tabs[2 * i] + "Btn").SetValue(s, tab.GetComponent<Image>());
                typeof(StoreManager).GetField(tabs[2 * i] + "BtnTxt").SetValue(s, B.Txt("Text", tab.transform, tabs[2 * i + 1]));
                // Only the first panel, Offers, starts active.
                RectTransform panel = B.Ui(tabs[2 * i] + "Panel", s.MainPanel, 0f, 0f, i == 0);
                typeof(StoreManager).GetField(tabs[2 * i] + "Panel").SetValue(s, panel.gameObject);
                for (int p = 0; p < Products[i].Length; p++)
                    Product(panel, Products[i][p], p, i == 1);
            }
            s.CurrentBaikoinsTxt = B.Txt("CurrentBaikoins", s.MainPanel, "", 0f, 760f);
            s.RestoreButton = B.Btn("RestoreBtn", c, "RESTORE", s.RestorePurchasesButtonPressed, 60f, -850f).GetComponent<RectTransform>();
            // The input block, error and confirm panels all start inactive. The error panel waits
            // at y -1500 and the confirm panel at y -2000.
            s.InputBlockPanel = B.Img("InputBlockPanel", c, 0f, 0f, false).rectTransform;
            s.ErrorPanelRect = B.Img("ErrorPanel", c, 0f, -1500f, false).rectTransform;
            B.Txt("Text", s.ErrorPanelRect, "P U R C H A S E   F A I L E D", 0f, 150f);
            s.ErrorPanelBtn = B.Btn("ErrorPanelBtn", s.ErrorPanelRect, "OK", s.HidePurchaseErrorPanel, 0f, -150f).GetComponent<RectTransform>();
            s.ConfirmPanelRect = B.Img("ConfirmPanel", c, 0f, -2000f, false).rectTransform;
            // BuySubscriptionConfirm takes true from BUY and false from CANCEL.
            B.Btn("ConfirmBuy", s.ConfirmPanelRect, "BUY", () => s.BuySubscriptionConfirm(true), 200f, -150f);
            B.Btn("ConfirmCancel", s.ConfirmPanelRect, "CANCEL", () => s.BuySubscriptionConfirm(false), -200f, -150f);
            s.DebugTxt = B.Txt("DebugTxt", c, "DEBUG MODE", 0f, 900f, false).gameObject;
            s.ConfetiObj = B.Go("Confeti").AddComponent<ParticleSystem>();
            // The same Panels.Info builder also makes the trap info canvas on the title screen.
            s.MoreInfo = Panels.Info(c, "MoreInfo");
        }
    }
}
