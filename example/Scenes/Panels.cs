// Panels that several scenes hold: the language choice (menu and tutorial) and the badge/trap info card
// (menu and store).
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Panels
    {
        /// <summary>
        /// The three arrays are parallel, so one index is one language. Codes build the field names
        /// "&lt;code&gt;Nail" and "&lt;code&gt;Icon" that are set by reflection. A new language
        /// needs an entry in all three and matching public fields; otherwise GetField returns null
        /// and SetValue throws.
        /// </summary>
        static readonly string[] Langs = { "English", "Spanish", "Russian", "Portuguese", "French", "German", "Italian" };
        static readonly string[] Labels = { "ENGLISH", "ESPAÑOL", "РУССКИЙ", "PORTUGUÊS", "FRANÇAIS", "DEUTSCH", "ITALIANO" };
        static readonly string[] Codes = { "En", "Es", "Ru", "Br", "Fr", "De", "It" };

        // LangSelectScript on an inactive, transparent panel: a button per language (its image the nail, a
        // child the check icon) and the download-failed panel. The English texts are the scene's.
        public static LangSelectScript Lang(Transform parent)
        {
            RectTransform root = B.Ui("LangSelectPanel", parent, 0f, 0f, false);
            // The panel starts both inactive and fully transparent.
            root.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
            LangSelectScript l = root.gameObject.AddComponent<LangSelectScript>();
            l.TopImg = B.Img("TopImg", root, 0f, 650f);
            l.Title = B.Txt("Title", root, "C H O O S E   Y O U R\nL A N G U A G E", 0f, 480f);
            l.TutoTxt = B.Txt("TutoTxt", root, "<color=#f4aa62>Y O U   C A N   C H A N G E   I T\nL A T E R   I N   T H E   M A I N   M E N U .</color>", 0f, -650f, false);
            for (int i = 0; i < Langs.Length; i++)
            {
                // Copies the index because the lambda would otherwise capture the shared loop
                // variable and every button would pass 7.
                int code = i;
                // Rows are 130 apart from y 330: English at 330, Spanish at 200, down to Italian
                // at -450.
                Button b = B.Btn(Langs[i], root, Labels[i], () => l.ButtonPressed(code), 0f, 330f - i * 130f);
                // The nail is the button's own Image, and the icon is its child at x 330.
                typeof(LangSelectScript).GetField(Codes[i] + "Nail").SetValue(l, b.GetComponent<Image>());
                typeof(LangSelectScript).GetField(Codes[i] + "Icon").SetValue(l, B.Img("Icon", b.transform, 330f, 0f));
            }

            // The fail panel sits at y -1056 and starts inactive.
            RectTransform fail = B.Img("DownloadFailPanel", root, 0f, -1056f, false).rectTransform;
            l.DownloadFailPanel = fail;
            l.DfTitle = B.Txt("DfTitle", fail, "D O W N L O A D   F A I L E D", 0f, 330f);
            l.DfDesc = B.Txt("DfDesc", fail, "<color=#e54c58>OOPS! Something went wrong, human.</color>\nBe sure that:\n\n<color=#f4aa62>1.</color> You have an <color=#7fa5da>internet connection.</color>\n<color=#f4aa62>2.</color> There is <color=#7fa5da>enough space</color> in your device.", 0f, 120f);
            l.DfTutoDesc = B.Txt("DfTutoDesc", fail, "You can play in English now and <color=#f4aa62>try to\ndownload your language later</color> in the main\nmenu section.", 0f, -120f, false);
            // Tutodesc and DfTutoDesc are the same object, as are BlayBtn and the play button, and
            // DownFailTryAgainTxt and the retry label.
            l.Tutodesc = l.DfTutoDesc.gameObject;
            l.Separator = B.Img("Separator", fail, 0f, -220f, false).gameObject;
            // Negative codes (-1 retry, -2 play, -3 close) keep these buttons apart from the
            // language indices 0 to 6.
            Button retry = B.Btn("TryAgainBtn", fail, null, () => l.ButtonPressed(-1), 0f, -300f);
            l.DfTryAgainBtn = B.Txt("Text", retry.transform, "Try again");
            l.DownFailTryAgainTxt = l.DfTryAgainBtn.rectTransform;
            Button play = B.Btn("PlayBtn", fail, null, () => l.ButtonPressed(-2), 240f, -300f, false);
            l.DfPlayBtn = B.Txt("Text", play.transform, "Play");
            l.BlayBtn = play.gameObject;
            l.DownFailCloseBtn = B.Btn("CloseBtn", fail, "X", () => l.ButtonPressed(-3), 420f, 380f).gameObject;
            return l;
        }

        // MoreBadgeInfoHandler on its back panel (inactive until ShowMoreInfo), the card sliding in from below.
        public static MoreBadgeInfoHandler Info(Transform parent, string name)
        {
            RectTransform back = B.Img(name, parent, 0f, 0f, false).rectTransform;
            MoreBadgeInfoHandler h = back.gameObject.AddComponent<MoreBadgeInfoHandler>();
            // The card waits 1800 below centre until it slides in.
            h.Popup = B.Img("Popup", back, 0f, -1800f).rectTransform;
            h.TopBanner = B.Img("TopBanner", h.Popup, 0f, 515f).rectTransform;
            B.Fill(h, h.Popup, "TopIcon", "Title", "TypeTxt", "TopDesc", "BottomDesc", "ImageDescParent",
                "LaurelTopR", "LaurelTopL", "LaurelBtmR", "LaurelBtmL", "Line01", "Line02");
            h.TopIconTransform = h.TopIcon.rectTransform;
            // The two lines are hidden once the popup's parts exist.
            h.Line01.gameObject.SetActive(false);
            h.Line02.gameObject.SetActive(false);
            // OK calls DimissMoreInfo. Only its RectTransform is kept.
            h.OKbtn = B.Btn("OKbtn", h.Popup, "OK", h.DimissMoreInfo, 0f, -542f).GetComponent<RectTransform>();
            h.BaseImg = B.Img("BaseImg", h.Popup, 0f, 0f, false);
            h.BaseTxt = B.Ui<Text>("BaseTxt", h.Popup, 0f, 0f, false);
            return h;
        }
    }
}
