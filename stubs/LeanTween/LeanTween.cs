// Stand-in for LeanTween and LeanTweenType (LeanTween, a Unity tweening asset): tweens on the engine's clock.
// On first use it makes a hidden GameObject "~LeanTween" that lives across scenes; its Update moves every
// tween each frame. Completion callbacks run after all tweens have moved. A tween whose target object was
// destroyed is dropped without its callback; cancel drops a tween without its callback too. A callback that
// throws is reported as a script's exception from Update is (and its tween dropped), so that the other tweens go on.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only these ease types exist here. LeanTween's enum also has others, among them easeInBounce, the
/// elastic eases, punch, easeSpring and loop types such as pingPong.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInQuad, easeOutQuad, easeInOutQuad,
    easeInCubic, easeOutCubic, easeInOutCubic,
    easeOutQuart, easeInOutQuart,
    easeInQuint, easeOutQuint, easeInOutQuint,
    easeInSine, easeOutSine,
    easeOutExpo,
    easeInCirc, easeOutCirc,
    easeInBack, easeOutBack, easeInOutBack,
    easeOutBounce
}

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject runner;
    private static int lastId;

    // EngineHost.Reset forgets every object, so the tweens and the hidden object go too.
    static LeanTween()
    {
        Engine.OnReset += () =>
        {
            tweens.Clear();
            runner = null;
        };
    }

    private void Update()
    {
        List<LTDescr> finished = new List<LTDescr>();
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.removed) continue;
            if (d.target == null) { Remove(d); continue; }
            try
            {
                if (d.Update()) finished.Add(d);
            }
            catch (Exception e)
            {
                Remove(d);
                Debug.EngineException(e);
            }
        }
        foreach (LTDescr d in finished)
        {
            if (d.removed) continue;
            Remove(d);
            if (d.onComplete == null || d.target == null) continue;
            try { d.onComplete(); }
            catch (Exception e) { Debug.EngineException(e); }
        }
    }

    private static void Remove(LTDescr d)
    {
        d.removed = true;
        tweens.Remove(d);
    }

    private static LTDescr Push(GameObject target, float time, Action init, Func<float, float> apply)
    {
        if (runner == null)
        {
            runner = new GameObject("~LeanTween");
            runner.hideFlags = HideFlags.HideAndDontSave;
            runner.AddComponent<LeanTween>();
            DontDestroyOnLoad(runner);
        }
        // Ids here count up from 1 and are never reused. LeanTween instead packs a slot index and
        // a reuse counter into its unique id.
        LTDescr d = new LTDescr(++lastId, target ?? runner, time, init, apply);
        tweens.Add(d);
        return d;
    }

    private static LTDescr Tween(GameObject target, float to, float time, Func<float> get, Action<float> set)
    {
        float from = 0f;
        return Push(target, time, () => from = get(), e =>
        {
            float v = from + (to - from) * e;
            set(v);
            return v;
        });
    }

    private static LTDescr Tween(GameObject target, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set)
    {
        Vector3 from = Vector3.zero;
        return Push(target, time, () => from = get(), e =>
        {
            set(from + (to - from) * e);
            return e;
        });
    }

    // Turns the euler angle about y (axis 1) or z (axis 2) to `to`, the short way round.
    private static LTDescr RotateEuler(GameObject gameObject, int axis, float to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 start = Vector3.zero;
        float end = to;
        return Push(gameObject, time, () =>
        {
            start = t.eulerAngles;
            float turn = ((to - start[axis]) % 360f + 540f) % 360f - 180f;
            end = start[axis] + (turn == -180f ? 180f : turn);
        }, e =>
        {
            float v = start[axis] + (end - start[axis]) * e;
            Vector3 angles = start;
            if (axis == 1) angles.y = v; else angles.z = v;
            t.eulerAngles = angles;
            return v;
        });
    }

    // Alpha of a sprite, else of a renderer's material, and of a UI Image or Text; children too if recursive.
    private static float GetAlpha(GameObject gameObject)
    {
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        if (sprite != null) return sprite.color.a;
        Renderer ren = gameObject.GetComponent<Renderer>();
        if (ren != null) return ren.material.color.a;
        Graphic g = UiGraphic(gameObject.transform);
        return g != null ? g.color.a : 1f;
    }

    private static void SetAlpha(Transform t, float a, bool recursive)
    {
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
        Renderer ren = t.GetComponent<Renderer>();
        if (sprite != null) sprite.color = WithAlpha(sprite.color, a);
        else if (ren != null) ren.material.color = WithAlpha(ren.material.color, a);
        Graphic g = UiGraphic(t);
        if (g != null) g.color = WithAlpha(g.color, a);
        if (!recursive) return;
        for (int i = 0; i < t.childCount; i++)
        {
            SetAlpha(t.GetChild(i), a, true);
        }
    }

    private static Graphic UiGraphic(Transform t)
    {
        Graphic g = t.GetComponent<Image>();
        return g != null ? g : t.GetComponent<Text>();
    }

    private static Color WithAlpha(Color c, float a)
    {
        c.a = a;
        return c;
    }

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        LTDescr d = null;
        d = Tween(gameObject, to, time, () => GetAlpha(gameObject), v => SetAlpha(gameObject.transform, v, d.useRecursion));
        return d;
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return alpha(rectTrans.gameObject, to, time);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Tween(canvasGroup.gameObject, to, time, () => canvasGroup.alpha, v => canvasGroup.alpha = v);
    }

    public static LTDescr move(GameObject gameObject, LTSpline to, float time)
    {
        Transform t = gameObject.transform;
        // The ratio is split evenly between the spline's spans here, so the speed changes with
        // each span's length. LeanTween's LTSpline by default spaces the ratio by distance along
        // the path, which keeps the speed even.
        return Push(gameObject, time, null, e =>
        {
            t.position = to.point(e);
            return e;
        });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.localPosition, v => t.localPosition = v);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z));
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        return Tween(rectTrans.gameObject, to, time, () => rectTrans.anchoredPosition.x, v => rectTrans.anchoredPosition = new Vector2(v, rectTrans.anchoredPosition.y));
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        return Tween(rectTrans.gameObject, to, time, () => rectTrans.anchoredPosition.y, v => rectTrans.anchoredPosition = new Vector2(rectTrans.anchoredPosition.x, v));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z));
    }

    // Turns by `add` degrees about an axis in world space, around the object's own pivot.
    public static LTDescr rotateAround(RectTransform rectTrans, Vector3 axis, float add, float time)
    {
        Quaternion from = Quaternion.identity;
        return Push(rectTrans.gameObject, time, () => from = rectTrans.rotation, e =>
        {
            rectTrans.rotation = Quaternion.AngleAxis(add * e, axis) * from;
            return add * e;
        });
    }

    public static LTDescr rotate(RectTransform rectTrans, float to, float time)
    {
        return rotateAround(rectTrans, Vector3.forward, to, time);
    }

    // Turns by `add` degrees about an axis of the object's own space.
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        Quaternion from = Quaternion.identity;
        return Push(gameObject, time, () => from = t.localRotation, e =>
        {
            t.localRotation = from * Quaternion.AngleAxis(add * e, axis);
            return add * e;
        });
    }

    public static LTDescr rotateAroundLocal(RectTransform rectTrans, Vector3 axis, float add, float time)
    {
        return rotateAroundLocal(rectTrans.gameObject, axis, add, time);
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        return RotateEuler(gameObject, 1, to, time);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return RotateEuler(gameObject, 2, to, time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.localScale, v => t.localScale = v);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return scale(rectTrans.gameObject, to, time);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Tween(gameObject, to, time, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z));
    }

    // A number from `from` to `to`, given to setOnUpdate each frame (or just a timer for setOnComplete).
    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Tween(gameObject, to, time, () => from, v => { });
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = null;
        d = Push(gameObject, time, null, e =>
        {
            if (d.onUpdateColor != null) d.onUpdateColor(from + (to - from) * e);
            return e;
        });
        return d;
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (ReferenceEquals(d.target, gameObject)) Remove(d);
        }
    }

    public static void cancel(RectTransform rectTrans)
    {
        cancel(rectTrans.gameObject);
    }

    public static void cancel(int uniqueId)
    {
        LTDescr d = Find(uniqueId);
        if (d != null) Remove(d);
    }

    // Cancels that tween if it belongs to the object (or its object is gone); may still run its onComplete.
    public static void cancel(GameObject gameObject, int uniqueId, bool callOnComplete)
    {
        LTDescr d = Find(uniqueId);
        if (d == null || !(d.target == null || ReferenceEquals(d.target, gameObject))) return;
        Remove(d);
        if (callOnComplete && d.onComplete != null) d.onComplete();
    }

    public static void cancelAll()
    {
        foreach (LTDescr d in tweens.ToArray()) Remove(d);
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(d => ReferenceEquals(d.target, gameObject));
    }

    public static bool isTweening(RectTransform rectTrans)
    {
        return isTweening(rectTrans.gameObject);
    }

    public static bool isTweening(int uniqueId)
    {
        return Find(uniqueId) != null;
    }

    private static LTDescr Find(int uniqueId)
    {
        return tweens.Find(d => d.id == uniqueId);
    }
}
