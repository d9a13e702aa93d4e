/*
 * Shows a popup for one, two or three unlocked badges: it scales the badge holder and background
 * in, starts confetti, and later lets a touch scale everything out and deactivate the object.
 * BadgesToShow stores the badge ids and schedules StartAnim three seconds later. StartAnim picks a
 * layout from whether the second and third ids are positive, then schedules confetti, the dismiss
 * flag and, for several badges, the sliding of the badges into a stack. BannerTouched does nothing
 * until that flag is set. AnimOut reads IsSingle, set by StartAnim, to decide which tween carries
 * the delay and the HideAll callback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverBadgeUnlock : MonoBehaviour {
    public RectTransform BadgesHolder, Bg;
    public Image b1, b2, b3;
    public TextMeshProUGUI Title, Desc;
    public fillBadges BadgeSprites;
    public GameObject Confeti;
    private int Unlocked1, Unlocked2, Unlocked3;
    private bool IsSingle = false;
    private float AnimTime = 0.3f;
    private bool CanDismiss;

    /// <summary>
    /// A second or third id of zero or less means that badge is absent. StartAnim is called by its
    /// name as a string, so renaming that method would stop the popup from appearing.
    /// </summary>
    public void BadgesToShow(int one, int two, int three) {
        Unlocked1 = one;
        Unlocked2 = two;
        Unlocked3 = three;
        Invoke("StartAnim", 3);
    }

    private void StartAnim() {
        b1.sprite = BadgeSprites.GetBadgeSprite(Unlocked1);
        // Unlocked3 is only read when Unlocked2 is positive, so ids (5, 0, 7) show a single badge.
        if (Unlocked2 > 0) {
            if (Unlocked3 > 0) {
                b3.sprite = BadgeSprites.GetBadgeSprite(Unlocked3);
                b3.gameObject.SetActive(true);
                // Only the three-badge layout under language 0 places the text at x 394; every
                // other case uses x 328.
                if (DataControl.Instance.GetLang().Equals(0)) {
                    Title.rectTransform.localPosition = new Vector3(394, 30);
                    Desc.rectTransform.localPosition = new Vector3(394, -25);
                }
                else {
                    Title.rectTransform.localPosition = new Vector3(328, 30);
                    Desc.rectTransform.localPosition = new Vector3(328, -25);
                }
            }
            else {
                Title.rectTransform.localPosition = new Vector3(328, 30);
                Desc.rectTransform.localPosition = new Vector3(328, -25);
            }
            Title.text = LangManager.instance.GetText("BadgesUnlockedTitle");
            Desc.text = LangManager.instance.GetText("BadgesUnlockedDesc");
            b2.sprite = BadgeSprites.GetBadgeSprite(Unlocked2);
            b2.gameObject.SetActive(true);
            Bg.pivot = new Vector2(0.5f, 0.5f);
            Bg.localPosition = Vector3.zero;
            gameObject.SetActive(true);
            LeanTween.scale(BadgesHolder, new Vector3(0.7f, 0.7f, 1), AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
            LeanTween.scale(Bg, Vector3.one, AnimTime).setEase(LeanTweenType.easeOutBack);
            ParticleSystem ps = Confeti.GetComponent<ParticleSystem>();
            ParticleSystem.ShapeModule shape = ps.shape;
            // Only the multi-badge path sets the confetti radius; the single path keeps whatever
            // radius the particle system already has.
            shape.radius = 0.55f;
            IsSingle = false;
            // With a 0.5 s delay, ShowStack runs after the 0.3 s scale-in has finished.
            Invoke("ShowStack", 0.5f);
        }
        else {
            gameObject.SetActive(true);
            LeanTween.scale(BadgesHolder, Vector3.one, AnimTime).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(Bg, Vector3.one, AnimTime).setEase(LeanTweenType.easeOutBack).setDelay(0.1f);
            Title.text = LangManager.instance.GetText("BadgeUnlockedTitle");
            Desc.text = LangManager.instance.GetText("BadgeUnlockedDesc");
            IsSingle = true;
        }
        Invoke("PutConfeti", 0.3f);
        Invoke("Dismissable", 0.7f);
    }

    private void Dismissable() {
        CanDismiss = true;
    }

    private void ShowStack() {
        // An active b3 means three badges, so b1 moves to x 190 and b2 to x 95; with two badges
        // only b1 moves, to x 95.
        if (b3.gameObject.activeSelf) {
            LeanTween.moveLocalX(b1.gameObject, 190, AnimTime).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.moveLocalX(b2.gameObject, 95, AnimTime).setEase(LeanTweenType.easeInOutQuad);
        }
        else {
            LeanTween.moveLocalX(b1.gameObject, 95, AnimTime).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    private void PutConfeti() {
        Confeti.SetActive(true);
    }

    public void BannerTouched() {
        if(!CanDismiss)
            return;
        // Clearing the flag means repeated touches cannot start the exit animation twice; the flag
        // is set 0.7 s after StartAnim.
        CanDismiss = false;
        AnimOut();
    }

    private void AnimOut() {
        // HideAll is attached to the tween that has the 0.1 s delay, so the object is deactivated
        // only after both shrinks end, at about 0.4 s.
        if (IsSingle) {
            LeanTween.scale(BadgesHolder, Vector3.zero, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.1f).setOnComplete(HideAll);
            LeanTween.scale(Bg, Vector3.zero, AnimTime).setEase(LeanTweenType.easeInBack);
        }
        else {
            LeanTween.scale(BadgesHolder, Vector3.zero, AnimTime).setEase(LeanTweenType.easeInBack);
            LeanTween.scale(Bg, Vector3.zero, AnimTime).setEase(LeanTweenType.easeInBack).setDelay(0.1f).setOnComplete(HideAll);
        }
    }

    private void HideAll() {
        gameObject.SetActive(false);
    }
}
