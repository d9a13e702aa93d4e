// The game scene's parts for the challenges and the tutorials: the challenge's header (what to type, the clock,
// the strikes), LostHandler's challenge panel (the parts Game.cs left inactive go into ChallengeInfoHolder,
// which ChallengeGameOver shows), the swipe hint of a new player's rounds, the ray blocker (a collider on the
// ignored layer 29 in front of the board) and the blob's button of the badge tutorial.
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
            B.On(gc.Blob.gameObject, null, badges.ActivateTutoBadgeFromBlob);
        }
    }
}
