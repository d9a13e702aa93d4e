// Scene 7, "Tutorial": TutorialControl on the camera. On the first run it shows the language choice
// (LangSelectScript); choosing a language reloads the scene, which then starts the solo tutorial: an intro
// and four slides (Next/Back), the Hand (TutoralHandScript with its Animator) over a little board of tiles
// and a word bar, the lines of slide 1 (TutorialLineAnim). The hand's typing and swiping (TypeTile/EndSwipe)
// are events of its animation clips, which the engine stand-in does not play.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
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
            t.IntroPanel = B.Img("IntroPanel", c, 0f, 100f).gameObject;
            t.Text01 = Faded(c, "Text01", "H O W   T O   P L A Y", 500f);
            t.Text02 = Faded(c, "Text02", "Learn the basics of Baikoh.", 380f);
            t.BackBtn = B.Btn("BackBtn", c, "<", () => t.GoToNewSlide(false), -420f, -850f, false).gameObject;
            t.BackBtn.AddComponent<TutoBtns>();
            t.NextBtn = Label(c, "NextBtn", "NEXT", 300f, true, () => t.GoToNewSlide(true));
            t.NextBtn.gameObject.AddComponent<TutoBtns>();
            t.Dots = B.Ui("Dots", c, 0f, -600f, false).gameObject;
            for (int i = 0; i < 3; i++) // the lines under the tiles of slide 1 (subscribe in their Start)
                B.Img("Line0" + (i + 1), c, 150f - 120f * i, -150f + 200f * i).gameObject.AddComponent<TutorialLineAnim>();

            // The hand: its drag image (child 0) and what it works on: the tiles on the board, the word bar
            // (L1-L6), the score, the swipe arrow, the coloured flash (CandyBg/CandyCirc), the "+" and the cross.
            GameObject hand = B.Ui("Hand", c, 0f, -300f).gameObject;
            hand.AddComponent<Animator>();
            TutoralHandScript hs = hand.AddComponent<TutoralHandScript>();
            B.Img("Drag", hand.transform, 0f, 0f, false);
            t.Hand = hand;
            Transform board = B.Go("Board").transform;
            string[] tiles = { "H", "E", "L", "O", "W", "EE", "I", "S", "T", "EEE", "A", "Y" };
            for (int i = 0; i < tiles.Length; i++)
                typeof(TutoralHandScript).GetField(tiles[i]).SetValue(hs, Tile(tiles[i], board, -2.38f + 0.68f * (i % 8), -2.8f + 0.68f * (i / 8)));
            hs.LL = Tile("LL", B.Go("BombTile", board, 1.02f, -2.8f).transform, 0f, 0f);
            Tile("BombLetter", hs.LL.transform, 0f, 0f).gameObject.SetActive(false);
            Tile("BombFlag", hs.LL.transform, 0f, 0.3f).gameObject.SetActive(false);
            for (int i = 0; i < 13; i++) hs.OtherTileSprites.Add(Tile("Tile" + i, board, -2.38f + 0.68f * (i % 8), -1.44f + 0.68f * (i / 8)));
            t.FallTile01 = Tile("FallTile01", B.Go("Fall01", board, 0f, 5.7f).transform, 0f, 0f).gameObject;
            t.FallTile02 = Tile("FallTile02", B.Go("Fall02", board, 0f, 5.7f).transform, 0f, 0f).gameObject;
            t.FallTile03 = Tile("FallTile03", B.Go("Fall03", board, 0f, 5.7f).transform, 0f, 0f).gameObject;
            t.FallTile04 = Tile("FallTile04", B.Go("Fall04", board, 0f, 5.7f).transform, 0f, 0f).gameObject;

            RectTransform bar = B.Ui("WordBar", c, 0f, -700f);
            B.Fill(hs, bar, "L1", "L2", "L3", "L4", "L5", "L6");
            Image[] ls = { hs.L1, hs.L2, hs.L3, hs.L4, hs.L5, hs.L6 };
            for (int i = 0; i < ls.Length; i++)
            {
                ls[i].rectTransform.anchoredPosition = new Vector2(-448f + 100f * i, 11f);
                ls[i].gameObject.SetActive(false);
            }
            hs.TopScore = B.Txt("TopScore", c, "0", 0f, 800f);
            hs.Swipe = B.Img("Swipe", c, 0f, -500f).gameObject.AddComponent<CanvasGroup>();
            hs.Swipe.alpha = 0f;
            hs.CandyBg = B.Img("CandyBg", c).rectTransform;
            hs.CandyBg.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            hs.CandyCirc = B.Img("CandyCirc", c, 0f, -700f).rectTransform;
            hs.CandyCirc.localScale = Vector3.zero;
            hs.plus = B.Img("Plus", c, 0f, -890f).rectTransform;
            hs.Cross = B.Img("Cross", bar, 0f, 11f, false).gameObject;

            t.LangSelectPanel = Panels.Lang(c);
        }

        // A text that is its own button, as the slides' Next (and the versus tutorial's Prev/Next) are: the
        // tutorials hide and relabel them.
        public static TextMeshProUGUI Label(Transform c, string name, string text, float x, bool active, UnityAction onClick)
        {
            TextMeshProUGUI l = B.Txt(name, c, text, x, -850f, active);
            l.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
            return l;
        }

        static SpriteRenderer Tile(string name, Transform parent, float x, float y)
        {
            return B.Go(name, parent, x, y).AddComponent<SpriteRenderer>();
        }

        static CanvasGroup Faded(Transform c, string name, string text, float y)
        {
            CanvasGroup g = B.Txt(name, c, text, 0f, y).gameObject.AddComponent<CanvasGroup>();
            g.alpha = 0f;
            return g;
        }
    }
}
