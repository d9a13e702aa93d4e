/*
 * Animates sixteen points of a UI line renderer outward from the centre and back. The points come
 * in pairs, one pair per side and corner. AnimateLines pushes the first point of each pair out,
 * then the second point 0.05 s later. ResetLines returns every pair to its inner spot when the
 * last tween ends. All tweens write into the shared Points array, and the renderer reads it only
 * in the last tween's update and in ResetLines.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class AdBtnLinesAnim : MonoBehaviour
{
    private UILineRenderer lineRenderer;
    private Vector2[] Points;
    private float animTime = 0.25f;

    private void OnEnable()
    {
        lineRenderer = GetComponent<UILineRenderer>();
        // Pairs run clockwise from the top: 0-1 top, 2-3 top right, 4-5 right, and so on round to
        // 14-15 top left.
        Points = new Vector2[16];

        ResetLines();
    }

    private void OnDisable()
    {
        LeanTween.cancel(gameObject);
        if(Points != null)
        {
            ResetLines();
        }
    }

    public void AnimateLines()
    {
        // When called while inactive it only cancels and resets; Points is still null if OnEnable
        // has never run.
        if (!gameObject.activeInHierarchy)
        {
            LeanTween.cancel(gameObject);
            if (Points != null)
            {
                ResetLines();
            }
            return;
        }

        //Sides:
        LeanTween.value(gameObject, 50, 100, animTime).setOnUpdate((float val) =>
        {
            Points[0] = new Vector2(0, val);
            Points[4] = new Vector2(val, 0);
            Points[8] = new Vector2(0, -val);
            Points[12] = new Vector2(-val, 0);
        }).setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true);

        //Corners:
        LeanTween.value(gameObject, 35, 74, animTime).setOnUpdate((float val) =>
        {
            Points[2] = new Vector2(val, val);
            Points[6] = new Vector2(val, -val);
            Points[10] = new Vector2(-val, -val);
            Points[14] = new Vector2(-val, val);
        }).setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true);

        //Sides:
        LeanTween.value(gameObject, 50, 100, animTime).setOnUpdate((float val) =>
        {
            Points[1] = new Vector2(0, val);
            Points[5] = new Vector2(val, 0);
            Points[9] = new Vector2(0, -val);
            Points[13] = new Vector2(-val, 0);
        }).setEase(LeanTweenType.easeOutCubic).setDelay(0.05f).setIgnoreTimeScale(true);

        //Corners:
        LeanTween.value(gameObject, 35, 74, animTime).setOnUpdate((float val) =>
        {
            Points[3] = new Vector2(val, val);
            Points[7] = new Vector2(val, -val);
            Points[11] = new Vector2(-val, -val);
            Points[15] = new Vector2(-val, val);
            // Only this callback pushes Points to the renderer, so the other three tweens' values
            // show up when it runs.
            lineRenderer.Points = Points;
            lineRenderer.SetVerticesDirty();
        }).setEase(LeanTweenType.easeOutCubic).setDelay(0.05f).setOnComplete(ResetLines).setIgnoreTimeScale(true);
    }

    private void ResetLines()
    {
        Points[0] = new Vector2(0, 25);
        Points[1] = new Vector2(0, 25);

        Points[2] = new Vector2(25, 25);
        Points[3] = new Vector2(25, 25);

        Points[4] = new Vector2(25, 0);
        Points[5] = new Vector2(25, 0);

        Points[6] = new Vector2(25, -25);
        Points[7] = new Vector2(25, -25);

        Points[8] = new Vector2(0, -25);
        Points[9] = new Vector2(0, -25);

        Points[10] = new Vector2(-25, -25);
        Points[11] = new Vector2(-25, -25);

        Points[12] = new Vector2(-25, 0);
        Points[13] = new Vector2(-25, 0);

        Points[14] = new Vector2(-25, 25);
        Points[15] = new Vector2(-25, 25);

        lineRenderer.Points = Points;
        lineRenderer.SetVerticesDirty();
    }
}
