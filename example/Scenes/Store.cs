// Scene 9, "Store": StoreManager on the camera; the main panel with its three tabs (ChangeSection), the
// coin count, the restore button, the error/confirm/input-block panels, the badge info card. Back by tapping
// the title (TitleTouch calls SceneAnimOut).
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Store
    {
        public static void Build()
        {
            Camera cam = B.Cam();
            B.BackKey();
            StoreManager s = cam.gameObject.AddComponent<StoreManager>();
            RectTransform c = B.Canvas();
            B.Banner(cam, c, "S T O R E");
            s.MainPanel = B.Img("MainPanel", c, 0f, -1700f).rectTransform;
            string[] tabs = { "Offers", "SPECIAL", "Badges", "BADGES", "Baikoins", "BAIKOINS" };
            for (int i = 0; i < 3; i++)
            {
                int code = i + 1;
                Button tab = B.Btn(tabs[2 * i] + "Btn", s.MainPanel, null, () => s.ChangeSection(code), -300f + 300f * i, 600f);
                typeof(StoreManager).GetField(tabs[2 * i] + "Btn").SetValue(s, tab.GetComponent<Image>());
                typeof(StoreManager).GetField(tabs[2 * i] + "BtnTxt").SetValue(s, B.Txt("Text", tab.transform, tabs[2 * i + 1]));
                // TODO(#7): the tab's PurchaseBtnScript buttons.
                typeof(StoreManager).GetField(tabs[2 * i] + "Panel").SetValue(s, B.Ui(tabs[2 * i] + "Panel", s.MainPanel, 0f, 0f, i == 0).gameObject);
            }
            s.CurrentBaikoinsTxt = B.Txt("CurrentBaikoins", s.MainPanel, "", 0f, 760f);
            s.RestoreButton = B.Btn("RestoreBtn", c, "RESTORE", s.RestorePurchasesButtonPressed, 60f, -850f).GetComponent<RectTransform>();
            s.InputBlockPanel = B.Img("InputBlockPanel", c, 0f, 0f, false).rectTransform;
            s.ErrorPanelRect = B.Img("ErrorPanel", c, 0f, -1500f, false).rectTransform;
            B.Txt("Text", s.ErrorPanelRect, "P U R C H A S E   F A I L E D", 0f, 150f);
            s.ErrorPanelBtn = B.Btn("ErrorPanelBtn", s.ErrorPanelRect, "OK", s.HidePurchaseErrorPanel, 0f, -150f).GetComponent<RectTransform>();
            s.ConfirmPanelRect = B.Img("ConfirmPanel", c, 0f, -2000f, false).rectTransform;
            B.Btn("ConfirmBuy", s.ConfirmPanelRect, "BUY", () => s.BuySubscriptionConfirm(true), 200f, -150f);
            B.Btn("ConfirmCancel", s.ConfirmPanelRect, "CANCEL", () => s.BuySubscriptionConfirm(false), -200f, -150f);
            s.DebugTxt = B.Txt("DebugTxt", c, "DEBUG MODE", 0f, 900f, false).gameObject;
            s.ConfetiObj = B.Go("Confeti").AddComponent<ParticleSystem>();
            s.MoreInfo = Panels.Info(c, "MoreInfo");
        }
    }
}
