/*
 * Animates a horizontal bar whose width and color follow DataControl's skill value. SetBar tweens
 * the bar to a width scaled from the skill, ResetSkillBar shrinks it to zero, and HideSkillBar
 * shrinks it and then deactivates the object. Start reads MaxWidth from the parent's width, so it
 * must run before the other methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillBarScript : MonoBehaviour
{
    private int AnimId;
    private Color32 Up = new Color32(238, 192, 85, 255);
    private Color32 Down = new Color32(204, 23, 50, 255);
    private bool IsGreen;
    private bool Init;

    private float MaxWidth;
    private float Skill;
    private RectTransform MyRect;
    private Image MyImg;

    private void Start()
    {
        MaxWidth = transform.parent.GetComponent<RectTransform>().sizeDelta.x;
        MyRect = GetComponent<RectTransform>();
        MyImg = GetComponent<Image>();
        Skill = DataControl.Instance.GetSkill();
        IsGreen = Skill < -0.1f ? false : true;
        if (DataControl.Instance.IsTallRatio())
        {
            MyRect.anchoredPosition = new Vector2(0, DataControl.Instance.AspectNormalized(567f, 606f));
        }
    }

    public void SetBar()
    {
        if (!gameObject.activeSelf)
            return;
        Skill = DataControl.Instance.GetSkill();

        // A skill of -0.1 or more counts as the positive case; anything lower takes the negative
        // scale and the Down color.
        var Mybool = Skill < -0.1f ? false : true;

        // A positive skill is divided by 30 at tier 0 or by 200 otherwise, and a negative skill by
        // 50; Lerp clamps t to 0..1. For example, at tier 0 a skill of 15 gives half of MaxWidth,
        // a skill of -25 also gives half, and a skill of -0.05 gives a negative t that clamps to
        // width 0.
        var Mywidth = Mybool ? Mathf.Lerp(0, MaxWidth, Skill / (DataControl.Instance.GetTier().Equals(0) ? 30 : 200)) : Mathf.Lerp(0, MaxWidth, -Skill / 50);
        // Between -1 and 1 the bar is transparent and Init is reset, so the next visible value
        // sets its color afresh.
        if (Skill < 1f && Skill > -1f)
        {
            MyImg.color = Color.clear;
            Init = false;
        }
        else if (!Init)
        {
            MyImg.color = Mybool ? Up : Down;
            Init = true;
        }
        else if (Mybool && MyImg.color != Up)
        {
            MyImg.color = Up;
        }
        else if (!Mybool && MyImg.color != Down)
        {
            MyImg.color = Down;
        }

        AnimId = LeanTween.value(gameObject, MyRect.sizeDelta.x, Mywidth, 0.5f).setOnUpdate((float val) =>
        {
            // Only the width animates; the height is forced to 15 on every update.
            MyRect.sizeDelta = new Vector2(val, 15f);
        }).setEase(LeanTweenType.easeInOutQuad).id;
    }

    public void ForceHide()
    {
        gameObject.SetActive(false);
    }

    public void ResetSkillBar()
    {
        if (!gameObject.activeSelf)
            return;
        // Cancels a running SetBar tween so that it does not compete with the shrink.
        if (LeanTween.isTweening(AnimId))
        {
            LeanTween.cancel(AnimId);
        }

        LeanTween.value(gameObject, MyRect.sizeDelta.x, 0, 0.5f).setOnUpdate((float val) =>
        {
            MyRect.sizeDelta = new Vector2(val, 15f);
        }).setEase(LeanTweenType.easeInOutQuad);
    }

    public void HideSkillBar()
    {
        if (LeanTween.isTweening(AnimId))
        {
            LeanTween.cancel(AnimId);
        }

        LeanTween.value(gameObject, MyRect.sizeDelta.x, 0, 0.5f).setOnUpdate((float val) =>
        {
            MyRect.sizeDelta = new Vector2(val, 15f);
        }).setEase(LeanTweenType.easeInOutQuad).setOnComplete(Killbar);
    }

    private void Killbar()
    {
        gameObject.SetActive(false);
    }
}
