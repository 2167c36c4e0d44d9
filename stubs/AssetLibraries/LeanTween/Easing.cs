// Stand-in for LeanTween (tweens): the easing functions, the standard formulas, mapping a time fraction t in [0, 1]
// to a progress fraction (0 at t = 0, 1 at t = 1; back and elastic overshoot). easeShake swings out to +1, back
// through -1 and returns to 0 (one sine period), for shakes that loop.
using System;

static class Easing
{
    const float Back = 1.70158f;
    const float PI = (float)Math.PI;

    public static float Apply(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case LeanTweenType.easeOutSine: return (float)Math.Sin(t * PI / 2f);
            case LeanTweenType.easeInOutSine: return -((float)Math.Cos(PI * t) - 1f) / 2f;
            case LeanTweenType.easeInCirc: return 1f - (float)Math.Sqrt(1f - t * t);
            case LeanTweenType.easeOutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
            case LeanTweenType.easeOutBounce: return OutBounce(t);
            case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
            case LeanTweenType.easeInBack: return t * t * ((Back + 1f) * t - Back);
            case LeanTweenType.easeOutBack: return 1f + (Back + 1f) * Pow(t - 1f, 3) + Back * Pow(t - 1f, 2);
            case LeanTweenType.easeInOutBack:
            {
                const float c = Back * 1.525f;
                return t < 0.5f ? Pow(2f * t, 2) * ((c + 1f) * 2f * t - c) / 2f
                                : (Pow(2f * t - 2f, 2) * ((c + 1f) * (2f * t - 2f) + c) + 2f) / 2f;
            }
            case LeanTweenType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t;
                return (float)Math.Pow(2, -10f * t) * (float)Math.Sin((t * 10f - 0.75f) * (2f * PI / 3f)) + 1f;
            case LeanTweenType.easeShake: return (float)Math.Sin(2f * PI * t);
            // Any ease type not listed above falls back to linear in this stub, while LeanTween
            // itself gives each of its ease types its own curve.
            default: return t;
        }
    }

    static float Pow(float x, int n)
    {
        float r = 1f;
        for (int i = 0; i < n; i++) r *= x;
        return r;
    }

    static float OutBounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}
