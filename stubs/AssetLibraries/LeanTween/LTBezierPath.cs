// Stand-in for LeanTween (tweens): LTBezierPath, cubic bezier curves chained from points in fours (start, control,
// control, end). length is the arc length (sampled); point(ratio) is the point at that fraction of the length, so a
// tween along the path moves at even speed.
using System.Collections.Generic;
using UnityEngine;

public class LTBezierPath
{
    const int Steps = 30;
    readonly List<Vector3> samples = new List<Vector3>();
    readonly List<float> distances = new List<float>();

    public float length { get; private set; }

    public LTBezierPath(Vector3[] pts)
    {
        if (pts == null || pts.Length < 4 || pts.Length % 4 != 0)
            Debug.LogError("LTBezierPath: the points must come in fours (start, control, control, end)");
        if (pts == null || pts.Length == 0) return;
        samples.Add(pts[0]);
        distances.Add(0f);
        for (int i = 0; i + 3 < pts.Length; i += 4)
            for (int s = 1; s <= Steps; s++)
            {
                Vector3 p = Cubic(pts[i], pts[i + 1], pts[i + 2], pts[i + 3], s / (float)Steps);
                length += Vector3.Distance(samples[samples.Count - 1], p);
                samples.Add(p);
                distances.Add(length);
            }
    }

    static Vector3 Cubic(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t)
    {
        float u = 1f - t;
        return a * (u * u * u) + b * (3f * u * u * t) + c * (3f * u * t * t) + d * (t * t * t);
    }

    internal Vector3 point(float ratio)
    {
        if (samples.Count == 0) return Vector3.zero;
        if (samples.Count == 1 || length <= 0f) return samples[0];
        float target = Mathf.Clamp01(ratio) * length;
        int i = distances.BinarySearch(target);
        if (i >= 0) return samples[i];
        i = ~i;
        if (i >= samples.Count) return samples[samples.Count - 1];
        float span = distances[i] - distances[i - 1];
        return Vector3.Lerp(samples[i - 1], samples[i], span <= 0f ? 0f : (target - distances[i - 1]) / span);
    }
}
