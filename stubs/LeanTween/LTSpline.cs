// Stand-in for LTSpline (LeanTween, a Unity tweening asset): a Catmull-Rom path. It passes through every
// point but the first and the last, which only shape the two ends.
using UnityEngine;

public class LTSpline
{
    private readonly Vector3[] pts;

    public LTSpline(params Vector3[] pts)
    {
        this.pts = pts;
    }

    // The point at a ratio (0..1) of the way, each span between two points taking an equal share.
    public Vector3 point(float ratio)
    {
        int spans = pts.Length - 3;
        float f = Mathf.Clamp01(ratio) * spans;
        int i = Mathf.Min(Mathf.FloorToInt(f), spans - 1);
        float t = f - i;
        Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
        return 0.5f * (2f * b + (c - a) * t + (2f * a - 5f * b + 4f * c - d) * (t * t) + (3f * b - a - 3f * c + d) * (t * t * t));
    }
}
