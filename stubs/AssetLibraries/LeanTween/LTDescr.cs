// Stand-in for LeanTween (tweens): LTDescr, one tween. It moves a value from where the target is when the tween
// starts (after its delay) to "to" over time with its ease, writing it to the target each frame, then runs
// onComplete. Loops: clamp (restart from the start) and ping-pong (there and back is one loop); a negative count
// loops for ever and never completes.
using System;
using UnityEngine;

public class LTDescr
{
    enum Loop { Once, Clamp, PingPong }

    static int nextId = 1;

    internal GameObject target;
    internal float time;
    internal Vector3 from, to;
    internal Func<Vector3> start;
    internal Action<LTDescr, Vector3> apply;
    internal LTBezierPath path;
    internal bool orientToPath, orientToPath2d;
    internal bool paused, done;

    float delay, passed;
    bool started, backwards;
    LeanTweenType ease = LeanTweenType.linear;
    Loop loop = Loop.Once;
    int loopCount, loopsDone;
    Action<float> onUpdate;

    public Action onComplete;

    public int uniqueId { get; private set; }
    public int id { get { return uniqueId; } }

    internal LTDescr() { uniqueId = nextId++; }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setTo(Vector3 to) { this.to = to; return this; }
    public LTDescr setOrientToPath(bool doesOrient) { orientToPath = doesOrient; return this; }
    public LTDescr setOrientToPath2d(bool doesOrient2d) { orientToPath2d = doesOrient2d; return this; }

    public LTDescr setLoopPingPong(int loops = -1)
    {
        loop = Loop.PingPong;
        loopCount = loops == 0 ? 1 : loops;
        return this;
    }
    public LTDescr setLoopClamp()
    {
        loop = Loop.Clamp;
        if (loopCount == 0) loopCount = -1;
        return this;
    }
    public LTDescr setRepeat(int repeat)
    {
        loopCount = repeat;
        if (loop == Loop.Once) loop = Loop.Clamp;
        return this;
    }

    // One frame of the tween; true when it has just completed.
    internal bool Update(float dt)
    {
        if (done || paused) return false;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
            delay = 0f;
        }
        if (!started)
        {
            started = true;
            if (start != null) from = start();
        }
        passed += dt;
        float ratio = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        float r = backwards ? 1f - ratio : ratio;
        float e = Easing.Apply(ease, r);
        apply(this, from + (to - from) * e);
        if (onUpdate != null) onUpdate(from.x + (to.x - from.x) * e);
        if (ratio < 1f) return false;

        passed = time > 0f ? Mathf.Max(0f, passed - time) : 0f;
        if (loop == Loop.PingPong && !backwards)
        {
            backwards = true;
            return false;
        }
        backwards = false;
        loopsDone++;
        if (loop != Loop.Once && (loopCount < 0 || loopsDone < loopCount)) return false;
        done = true;
        return true;
    }
}
