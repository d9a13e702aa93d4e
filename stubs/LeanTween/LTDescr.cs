// Stand-in for LTDescr (LeanTween, a Unity tweening asset): one tween. Its setters shape it (delay, ease,
// loops, callbacks); LeanTween moves it a frame at a time on the engine's clock.
using System;
using UnityEngine;

public class LTDescr
{
    private const float Back = 1.70158f;
    // Frame times summed in floats fall a hair short of a whole duration; this much short counts as there.
    private const float Slack = 1e-4f;

    internal readonly GameObject target;
    private readonly float time;
    private readonly Action init;
    private readonly Func<float, float> apply;

    internal bool removed;
    internal bool useRecursion = true;
    internal Action onComplete;
    internal Action<Color> onUpdateColor;
    private Action onStart;
    private Action<float> onUpdate;
    private LeanTweenType ease = LeanTweenType.linear;
    private float delay, passed, direction = 1f;
    private bool ignoreTimeScale, started, looping, pingPong;
    private int loopCount;

    // init reads the starting value when the tween starts (after its delay); apply writes the value for an
    // eased ratio and returns the value passed to onUpdate.
    internal LTDescr(int id, GameObject target, float time, Action init, Func<float, float> apply)
    {
        this.id = id;
        this.target = target;
        this.time = time;
        this.init = init;
        this.apply = apply;
    }

    public int id { get; }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnUpdateColor(Action<Color> onUpdate) { onUpdateColor = onUpdate; return this; }
    public LTDescr setRecursive(bool useRecursion) { this.useRecursion = useRecursion; return this; }

    // Goes there and back; without a repeat count it never ends. Each leg counts as one repeat.
    public LTDescr setLoopPingPong()
    {
        looping = pingPong = true;
        if (loopCount == 0) loopCount = -1;
        return this;
    }

    // Runs the tween this many times (-1: forever), restarting from the start unless it ping-pongs.
    public LTDescr setRepeat(int repeat)
    {
        loopCount = repeat;
        if (repeat > 1 || repeat < 0) looping = true;
        return this;
    }

    // One frame; true once the tween (with its loops) is over.
    internal bool Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > Slack) return false;
            dt = Mathf.Max(0f, -delay);
            delay = 0f;
        }
        if (!started)
        {
            started = true;
            if (init != null) init();
            if (onStart != null) onStart();
        }
        passed += dt * direction;
        if (direction > 0f ? passed > time - Slack : passed < Slack) passed = direction > 0f ? time : 0f;
        float ratio = time > 0f ? passed / time : (direction > 0f ? 1f : 0f);
        float val = apply(Ease(ease, ratio));
        if (onUpdate != null) onUpdate(val);
        if (direction > 0f ? passed < time : passed > 0f) return false;
        loopCount--;
        if (pingPong) direction = -direction;
        else passed = 0f;
        return !looping || loopCount == 0;
    }

    private static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return In(t, 2);
            case LeanTweenType.easeOutQuad: return Out(t, 2);
            case LeanTweenType.easeInOutQuad: return InOut(t, 2);
            case LeanTweenType.easeInCubic: return In(t, 3);
            case LeanTweenType.easeOutCubic: return Out(t, 3);
            case LeanTweenType.easeInOutCubic: return InOut(t, 3);
            case LeanTweenType.easeOutQuart: return Out(t, 4);
            case LeanTweenType.easeInOutQuart: return InOut(t, 4);
            case LeanTweenType.easeInQuint: return In(t, 5);
            case LeanTweenType.easeOutQuint: return Out(t, 5);
            case LeanTweenType.easeInOutQuint: return InOut(t, 5);
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case LeanTweenType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case LeanTweenType.easeInBack: return t * t * ((Back + 1f) * t - Back);
            case LeanTweenType.easeOutBack: t -= 1f; return t * t * ((Back + 1f) * t + Back) + 1f;
            // Any ease type not handled above moves linearly in this stub, while LeanTween gives
            // types such as easeInQuart, easeInExpo and easeInOutSine their own curves.
            case LeanTweenType.easeInOutBack:
                {
                    float s = Back * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * ((s + 1f) * t - s);
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
            case LeanTweenType.easeOutBounce: return Bounce(t);
            default: return t;
        }
    }

    private static float In(float t, int n) { return Mathf.Pow(t, n); }
    private static float Out(float t, int n) { return 1f - Mathf.Pow(1f - t, n); }
    private static float InOut(float t, int n)
    {
        return t < 0.5f ? Mathf.Pow(2f, n - 1) * Mathf.Pow(t, n) : 1f - Mathf.Pow(2f - 2f * t, n) / 2f;
    }

    private static float Bounce(float t)
    {
        const float k = 7.5625f, d = 2.75f;
        if (t < 1f / d) return k * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
        t -= 2.625f / d;
        return k * t * t + 0.984375f;
    }
}
