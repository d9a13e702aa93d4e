// Scene 7, "Tutorial": TutorialControl on the camera. On the first run it shows the language choice
// (LangSelectScript); choosing a language reloads the scene, which then starts the solo tutorial.
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Tutorial
    {
        public static void Build()
        {
            Camera cam = B.Cam();
            B.BackKey();
            TutorialControl t = cam.gameObject.AddComponent<TutorialControl>();
            RectTransform c = B.Canvas();
            t.FadePanel = B.Img("FadePanel", c).gameObject.AddComponent<CanvasGroup>();
            t.IntroPanel = B.Ui("IntroPanel", c).gameObject;
            t.Text01 = Faded(c, "Text01", 500f);
            t.Text02 = Faded(c, "Text02", 380f);
            t.BackBtn = B.Btn("BackBtn", c, "<", () => t.GoToNewSlide(false), -420f, -850f).gameObject;
            t.NextBtn = B.Txt("Text", B.Btn("NextBtn", c, null, () => t.GoToNewSlide(true), 300f, -850f).transform, "NEXT");
            t.Dots = B.Ui("Dots", c, 0f, -600f, false).gameObject;
            t.LangSelectPanel = Panels.Lang(c);

            // The hand that shows the moves: its drag image (child 0) and the letter tiles it types.
            // TODO(#5): the other letter tiles, the lines (TutorialLineAnim), the falling tiles' art.
            GameObject hand = B.Ui("Hand", c, 0f, -300f).gameObject;
            hand.AddComponent<Animator>();
            TutoralHandScript hs = hand.AddComponent<TutoralHandScript>();
            B.Img("Drag", hand.transform);
            hs.LL = B.Go("LL", null, 0f, -3f).AddComponent<SpriteRenderer>();
            B.Go("BombLetter", hs.LL.transform).AddComponent<SpriteRenderer>();
            B.Go("BombFlag", hs.LL.transform).AddComponent<SpriteRenderer>();
            t.Hand = hand;
            t.FallTile01 = B.Go("FallTile01", null, -1.5f, 6f);
            t.FallTile02 = B.Go("FallTile02", null, -0.5f, 6f);
            t.FallTile03 = B.Go("FallTile03", null, 0.5f, 6f);
            t.FallTile04 = B.Go("FallTile04", null, 1.5f, 6f);
        }

        static CanvasGroup Faded(Transform c, string name, float y)
        {
            CanvasGroup g = B.Txt(name, c, "", 0f, y).gameObject.AddComponent<CanvasGroup>();
            g.alpha = 0f;
            return g;
        }
    }
}
