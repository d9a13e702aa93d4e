// Scene 8, "VsTutorial": the versus tutorial. VsTutorialHandler shows four slides (a picture of the versus
// game, a text above it, the last one a text below too), Prev/Next fading through its FadePanel; after the
// last it goes to the versus menu the first time, else back to the main menu. The English texts are the scene's.
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class VsTutorial
    {
        public static void Build()
        {
            B.Cam();
            B.BackKey();
            RectTransform c = B.Canvas();
            VsTutorialHandler h = c.gameObject.AddComponent<VsTutorialHandler>();
            h.TutoImg = B.Img("TutoImg", c, 0f, -100f);
            h.ExtraCoverTop = B.Img("ExtraCoverTop", c, 0f, 800f);
            h.ExtraCoverBottom = B.Img("ExtraCoverBottom", c, 0f, -800f);
            h.ExtraCoverTop.color = h.ExtraCoverBottom.color = new Color32(35, 35, 35, 255);
            h.pauseBtn = B.Img("PauseBtn", h.TutoImg.transform, 420f, 600f).gameObject;
            h.TopTxt = B.Txt("TopTxt", c, "Play against another player in real time.", 0f, 293f);
            h.BottomTxt = B.Txt("BottomTxt", c, "", 0f, -600f, false);
            h.Prev = Tutorial.Label(c, "Prev", "<", -420f, false, () => h.BtnPressed(false));
            h.Next = Tutorial.Label(c, "Next", "NEXT", 300f, true, () => h.BtnPressed(true));
            Image fade = B.Img("FadePanel", c);
            fade.color = Color.black;
            h.FadePanel = fade.rectTransform;
        }
    }
}
