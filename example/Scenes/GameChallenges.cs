// The game scene's parts for the challenges and the tutorials: the challenge's header (what to type, the clock,
// the strikes), LostHandler's challenge panel (the parts Game.cs left inactive go into ChallengeInfoHolder,
// which ChallengeGameOver shows), the swipe hint of a new player's rounds, the ray blocker (a collider on the
// ignored layer 29 in front of the board), the blob's button and the two cards of the badge tutorial.
using TMPro;
using UnityEngine;

namespace Baikoh.Example
{
    static class GameChallenges
    {
        public static void Build(gameConstructor gc, RectTransform canvas, LostHandler lost, BadgeManager badges)
        {
            RectTransform header = B.Ui("ChallengeHeader", canvas, 0f, 620f, false);
            gc.ChallengeHeader = header.gameObject;
            gc.ChallengeTxt = B.Txt("ChallengeTxt", header, "");
            gc.ChallengeClockTxt = B.Txt("ChallengeClock", header, "", 400f, 140f);
            gc.StrikesTxt = B.Txt("Strikes", header, "", -400f, 140f);

            Component[] shown = { lost.ChallengeScoreTxt, lost.ChallengeScoreValTxt, lost.ChallengeMultiplierTxt, lost.ChallengeMultiplierValTxt,
                lost.ChallengeRestValTxt, lost.ChallengeFinalValTxt, lost.ChallengeScoreIcon, lost.ChallengeMultiplierIcon, lost.RewardBarLine, lost.RewardBannerGroupRect };
            foreach (Component c in shown)
            {
                c.transform.SetParent(lost.ChallengeInfoHolder.transform, false);
                c.gameObject.SetActive(true);
            }
            lost.ChallengeRewardBannerTxt.transform.SetParent(lost.RewardBannerGroupRect, false);
            lost.ChallengeRewardBannerTxt.gameObject.SetActive(true);

            RectTransform swipe = B.Ui("SwipeTuto", canvas, 0f, -300f, false);
            swipe.gameObject.AddComponent<CanvasGroup>().alpha = 0f;
            gc.SwipeTuto = swipe.gameObject.AddComponent<InteractiveSwipeTutoScript>();
            gc.SwipeTuto.Hand = B.Img("Hand", swipe, -255f, 0f).rectTransform;
            gc.SwipeTuto.SwipeTxt = B.Txt("SwipeTxt", swipe, "", 0f, 150f);

            gc.TutoRayBlocker = B.Go("TutoRayBlocker", null, 0f, 0f, false);
            gc.TutoRayBlocker.transform.position = new Vector3(0f, 0f, -1f);
            gc.TutoRayBlocker.layer = 29;
            gc.TutoRayBlocker.AddComponent<BoxCollider>().size = new Vector3(6f, 10f, 0.1f);
            gc.UseBadgeBtn = B.Btn("UseBadgeBtn", gc.Blob.transform, "USE IT", badges.ActivateTutoBadgeFromBlob, 0f, -80f, false).gameObject;

            // The badge tutorial's two cards over the badge panel, below the screen until they slide in.
            animateSingleplayerIntro intro = gc.GetComponent<animateSingleplayerIntro>();
            intro.BadgeInfoPop = badges.BadgeInfo;
            RectTransform pop1 = Card(intro.BadgeTutoPop1, intro.BadgeTutoPanel, "Badges give you powers. You won one!", "NEXT", intro.BadgeTutoPop1Next, true);
            intro.BadgeTutoPop1Btn = (RectTransform)pop1.Find("NextBtn");
            intro.BadgeTutoMoreInfoObject = B.Btn("MoreInfoBtn", pop1, "MORE INFO", intro.BadgeTutoMoreInfo, 0f, -150f, false).gameObject;
            intro.BadgeTutoPop1Banner.SetParent(pop1, false);
            intro.BadgePopTitle.transform.SetParent(pop1, false);
            intro.BadgePopDesc.transform.SetParent(pop1, false);
            RectTransform pop2 = Card(intro.BadgeTutoPop2, intro.BadgeTutoPanel, "Your tank is ready: use it in the round.", "PLAY", intro.BadgeTutoPopEnd, false);
            intro.BadgeTutoPop2Btn = (RectTransform)pop2.Find("PlayBtn");
        }

        static RectTransform Card(RectTransform card, RectTransform panel, string text, string button, UnityEngine.Events.UnityAction onClick, bool active)
        {
            card.SetParent(panel, false);
            card.anchoredPosition = new Vector2(0f, -1800f);
            card.gameObject.SetActive(active);
            B.Txt("Text", card, text, 0f, 100f);
            B.Btn(button == "NEXT" ? "NextBtn" : "PlayBtn", card, button, onClick, 0f, -250f);
            return card;
        }
    }
}
