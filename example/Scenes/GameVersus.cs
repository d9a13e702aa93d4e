// Scene 6's versus parts, which the scene holds in every round (a solo round leaves them hidden): the opponent's
// board (OpTilesController: 72 mirror tiles on layer 27, which the peek button shows instead of mine while held),
// the bet panel (BetController: my bet, + and -, offer, no bet, the countdown; the opponent's offer with accept and
// decline), the peek button with the opponent's badges and the bet on the top bar (badgeDoneButtonScript, LostHandler),
// the bars that show the opponent's badges used (BadgeManager), and the versus half of the game-over panel
// (LostHandler: both names, scores, bets and lives).
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class GameVersus
    {
        public static void Build(Camera cam, RectTransform canvas)
        {
            GameObject c = cam.gameObject;
            OpTilesController op = c.GetComponent<OpTilesController>();
            op.OpTilesHolder = B.Go("OpTilesHolder");
            GameObject tile = B.Go("OpTile", null, 0f, 0f, false); // shown when the opponent's board has a tile there
            tile.AddComponent<SpriteRenderer>();
            tile.AddComponent<OpTileScript>();
            op.Tile = EngineHost.MakePrefab(tile);

            BetController bet = c.GetComponent<BetController>();
            RectTransform panel = B.Img("BetPanel", canvas, 0f, 0f, false).rectTransform;
            bet.BetPanel = panel.gameObject;
            B.Txt("Title", panel, "P L A C E   Y O U R   B E T", 0f, 500f);
            bet.TimeTxt = B.Txt("Time", panel, "", 0f, 400f);
            bet.MyBetTxt = B.Txt("MyBet", panel, "", 0f, 250f);
            B.Btn("BetMinus", panel, "-", () => bet.ChangeBet(-1), -250f, 250f);
            B.Btn("BetPlus", panel, "+", () => bet.ChangeBet(1), 250f, 250f);
            B.Btn("OfferBet", panel, "OFFER", bet.OfferBet, 0f, 100f);
            B.Btn("NoBet", panel, "NO BET", bet.NoBet, 0f, -50f);
            RectTransform offer = B.Ui("OpOffer", panel, 0f, -300f, false);
            bet.OpOffer = offer.gameObject;
            B.Txt("Text", offer, "YOUR OPPONENT BETS", 0f, 100f);
            bet.OpBetTxt = B.Txt("OpBet", offer, "");
            B.Btn("AcceptBet", offer, "ACCEPT", bet.AcceptOpBet, -200f, -120f);
            B.Btn("DeclineBet", offer, "DECLINE", bet.DeclineOpBet, 200f, -120f);
            badgeDoneButtonScript done = c.GetComponent<animateSingleplayerIntro>().DoneBtn;
            bet.DoneBtn = done;

            PeekOpButton peek = done.PeekOp.gameObject.AddComponent<PeekOpButton>();
            peek.MainCam = cam;
            peek.Local = ~(1 << 27);
            peek.Opp = 1 << 27 | 1 << 5;
            peek.scoreControl = c.GetComponent<selectedController>();

            // The opponent's badges: on the peek button (PutOpBadges sets each bar badge's opBadgeImg), and a bar
            // with the badge (its first child) that slides out of OpBadgeGroup below the top bar for each one used.
            BadgeManager badges = c.GetComponent<BadgeManager>();
            for (int i = 1; i <= 6; i++)
                ((GameObject)typeof(BadgeManager).GetField("b" + i).GetValue(badges)).GetComponent<fillBadges>().opBadgeImg = B.Img("OpBadge" + i, done.PeekOp.transform, -175f + 50f * i, -70f);
            GameObject opBar = badges.OpBadgeBarPrefab;
            opBar.AddComponent<Image>();
            B.Img("Badge", opBar.transform);
            badges.OpBadgeBarPrefab = EngineHost.MakePrefab(opBar);
            badges.OpBadgeGroup.SetParent(done.TopUI.transform, false);
            ((RectTransform)badges.OpBadgeGroup).anchoredPosition = new Vector2(400f, -300f);
            badges.OpBadgeGroup.gameObject.SetActive(true);

            // The game-over panel's versus half: its parts (placeholders so far) go into its holder, in view.
            LostHandler lost = c.GetComponent<LostHandler>();
            lost.PeekOp = done.PeekOp.rectTransform;
            lost.BetVal = done.BetVal.rectTransform;
            foreach (string f in new[] { "MyName", "Opname", "MyScore", "OpScore", "MyBet", "OpBet", "MyFace", "OpFace", "MySkull01", "MySkull02", "MySkull03", "OpSkull01", "OpSkull02", "OpSkull03" })
            {
                Component part = (Component)typeof(LostHandler).GetField(f).GetValue(lost);
                part.transform.SetParent(lost.MpHolder, false);
                part.gameObject.SetActive(true);
            }
            lost.DragHandler = lost.LostGroup.gameObject.AddComponent<LostPopDragHandler>();
            B.Fill(lost.DragHandler, lost.LostGroup, "Bullet1", "Bullet2");
        }
    }
}
