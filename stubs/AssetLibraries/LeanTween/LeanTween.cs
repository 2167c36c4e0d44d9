// Stand-in for LeanTween (tweens): the tweens the game starts, run each frame by a hidden engine object
// (LeanTweenRunner) over Time.deltaTime, in the order they were made. Positions, rotations and scales go to the
// target's transform (a RectTransform's anchored position); alpha and color go to its UI graphics, sprites or
// materials; value tweens only call their update callback. Tweens on a destroyed object are dropped; an engine reset
// (the runner destroyed) drops them all.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    /// <summary>
    /// Tweens go into an unbounded list in this stub, whereas LeanTween itself works from a fixed
    /// number of tween slots set through LeanTween.init.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject runner;
    static bool hadRunner;

    static LTDescr Add(GameObject target, float time, Vector3 to, Func<Vector3> start, Action<LTDescr, Vector3> apply)
    {
        if (runner == null)
        {
            if (hadRunner) tweens.Clear();
            runner = new GameObject("~LeanTween");
            runner.AddComponent<LeanTweenRunner>();
            UnityEngine.Object.DontDestroyOnLoad(runner);
            hadRunner = true;
        }
        var d = new LTDescr { target = target, time = time, to = to, start = start, apply = apply };
        tweens.Add(d);
        return d;
    }

    internal static void Update(float dt)
    {
        foreach (var t in tweens.ToArray())
        {
            if (t.done) continue;
            if (t.target == null) { t.done = true; continue; }
            bool completed;
            try { completed = t.Update(dt); }
            catch (Exception e) { Debug.LogException(e); t.done = true; continue; }
            if (completed && t.onComplete != null)
            {
                try { t.onComplete(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
        tweens.RemoveAll(t => t.done);
    }

    // Positions

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, to, () => tr.position, (d, v) => tr.position = v);
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(rectTrans.gameObject, time, to, () => rectTrans.anchoredPosition3D, (d, v) => rectTrans.anchoredPosition3D = v);
    }

    public static LTDescr move(GameObject gameObject, Vector3[] path, float time)
    {
        return MoveAlong(gameObject, path, time, false);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, to, () => tr.localPosition, (d, v) => tr.localPosition = v);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3[] path, float time)
    {
        return MoveAlong(gameObject, path, time, true);
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        return Add(rectTrans.gameObject, time, new Vector3(to, 0f, 0f), () => new Vector3(rectTrans.anchoredPosition3D.x, 0f, 0f),
            (d, v) => { var p = rectTrans.anchoredPosition3D; p.x = v.x; rectTrans.anchoredPosition3D = p; });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, new Vector3(to, 0f, 0f), () => new Vector3(tr.localPosition.x, 0f, 0f),
            (d, v) => { var p = tr.localPosition; p.x = v.x; tr.localPosition = p; });
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, new Vector3(to, 0f, 0f), () => new Vector3(tr.localPosition.z, 0f, 0f),
            (d, v) => { var p = tr.localPosition; p.z = v.x; tr.localPosition = p; });
    }

    // Along a bezier path (points in fours: start, control, control, end), at even speed; the value is the
    // fraction of the path's length.
    static LTDescr MoveAlong(GameObject gameObject, Vector3[] pts, float time, bool local)
    {
        var tr = gameObject.transform;
        var bezier = new LTBezierPath(pts);
        var d = Add(gameObject, time, new Vector3(1f, 0f, 0f), () => Vector3.zero, (t, v) =>
        {
            Vector3 p = t.path.point(v.x);
            if (local) tr.localPosition = p; else tr.position = p;
            if (!t.orientToPath && !t.orientToPath2d) return;
            Vector3 ahead = t.path.point(Mathf.Min(1f, v.x + 0.001f)), behind = t.path.point(Mathf.Max(0f, v.x - 0.001f));
            Vector3 dir = ahead - behind;
            if (dir.sqrMagnitude < 1e-12f) return;
            if (t.orientToPath2d)
            {
                var rot = Quaternion.Euler(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
                if (local) tr.localRotation = rot; else tr.rotation = rot;
            }
            else if (local && tr.parent != null) tr.LookAt(tr.parent.TransformPoint(p + dir));
            else tr.LookAt(p + dir);
        });
        d.path = bezier;
        return d;
    }

    // Rotations (degrees): rotateX/Y/Z turn the world euler angle the short way to "to"; rotateAround turns by "add"
    // about a world axis, rotateAroundLocal about a local axis.

    public static LTDescr rotateX(GameObject gameObject, float to, float time) { return RotateEuler(gameObject, 0, to, time); }
    public static LTDescr rotateY(GameObject gameObject, float to, float time) { return RotateEuler(gameObject, 1, to, time); }
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return RotateEuler(gameObject, 2, to, time); }

    static LTDescr RotateEuler(GameObject gameObject, int axis, float to, float time)
    {
        var tr = gameObject.transform;
        LTDescr d = null;
        d = Add(gameObject, time, new Vector3(to, 0f, 0f), () =>
        {
            float from = tr.eulerAngles[axis];
            d.to = new Vector3(from + Mathf.DeltaAngle(from, d.to.x), 0f, 0f);
            return new Vector3(from, 0f, 0f);
        }, (t, v) => { var e = tr.eulerAngles; e[axis] = v.x; tr.eulerAngles = e; });
        return d;
    }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        var tr = gameObject.transform;
        Quaternion origin = Quaternion.identity;
        return Add(gameObject, time, new Vector3(add, 0f, 0f), () => { origin = tr.rotation; return Vector3.zero; },
            (d, v) => tr.rotation = Quaternion.AngleAxis(v.x, axis) * origin);
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        var tr = gameObject.transform;
        Quaternion origin = Quaternion.identity;
        return Add(gameObject, time, new Vector3(add, 0f, 0f), () => { origin = tr.localRotation; return Vector3.zero; },
            (d, v) => tr.localRotation = origin * Quaternion.AngleAxis(v.x, axis));
    }

    // Scales (local scale)

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, to, () => tr.localScale, (d, v) => tr.localScale = v);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale(rectTrans.gameObject, to, time); }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, new Vector3(to, 0f, 0f), () => new Vector3(tr.localScale.x, 0f, 0f),
            (d, v) => { var s = tr.localScale; s.x = v.x; tr.localScale = s; });
    }

    // Alpha and color: UI graphics (Image, Text), sprites and other renderers' materials, on the object and its
    // children; textAlpha only the Text ones; color only the object's own graphic.

    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Alpha(gameObject, to, time, c => c is Graphic || c is Renderer);
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        return Alpha(rectTrans.gameObject, to, time, c => c is Graphic);
    }

    public static LTDescr textAlpha(RectTransform rectTrans, float to, float time)
    {
        return Alpha(rectTrans.gameObject, to, time, c => c is Text);
    }

    static LTDescr Alpha(GameObject gameObject, float to, float time, Func<Component, bool> which)
    {
        Func<Component[]> parts = () => gameObject.GetComponentsInChildren<Component>(true).Where(which).ToArray();
        return Add(gameObject, time, new Vector3(to, 0f, 0f), () =>
        {
            var first = parts().FirstOrDefault();
            return new Vector3(first == null ? 1f : GetColor(first).a, 0f, 0f);
        }, (d, v) =>
        {
            foreach (var c in parts())
            {
                var col = GetColor(c);
                col.a = v.x;
                SetColor(c, col);
            }
        });
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        var graphic = rectTrans.GetComponent<Graphic>();
        Color from = Color.white;
        return Add(rectTrans.gameObject, time, new Vector3(1f, 0f, 0f), () =>
        {
            if (graphic != null) from = graphic.color;
            return Vector3.zero;
        }, (d, v) => { if (graphic != null) graphic.color = Color.LerpUnclamped(from, to, v.x); });
    }

    static Color GetColor(Component c)
    {
        if (c is Graphic g) return g.color;
        if (c is SpriteRenderer s) return s.color;
        return ((Renderer)c).material.color;
    }

    static void SetColor(Component c, Color col)
    {
        if (c is Graphic g) g.color = col;
        else if (c is SpriteRenderer s) s.color = col;
        else ((Renderer)c).material.color = col;
    }

    // Values: from and to given; setOnUpdate (or the callback given here) receives the value each frame.

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, new Vector3(to, 0f, 0f), () => new Vector3(from, 0f, 0f), (d, v) => { });
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    // Control

    public static void cancel(GameObject gameObject)
    {
        foreach (var t in tweens) if (t.target == gameObject) t.done = true;
    }

    public static void cancel(GameObject gameObject, int uniqueId)
    {
        foreach (var t in tweens) if (t.uniqueId == uniqueId && t.target == gameObject) t.done = true;
    }

    public static void cancel(int uniqueId, bool callOnComplete = false)
    {
        foreach (var t in tweens.ToArray())
        {
            if (t.uniqueId != uniqueId || t.done) continue;
            t.done = true;
            if (callOnComplete && t.onComplete != null) t.onComplete();
        }
    }

    public static void cancelAll()
    {
        foreach (var t in tweens) t.done = true;
    }

    // Drops every tween, as at start.
    public static void reset() { cancelAll(); }

    public static bool isTweening(GameObject gameObject)
    {
        return gameObject != null && tweens.Any(t => !t.done && t.target == gameObject);
    }

    public static bool isTweening(int uniqueId) { return tweens.Any(t => !t.done && t.uniqueId == uniqueId); }

    public static void pause(GameObject gameObject)
    {
        foreach (var t in tweens) if (t.target == gameObject) t.paused = true;
    }

    public static void resume(GameObject gameObject)
    {
        foreach (var t in tweens) if (t.target == gameObject) t.paused = false;
    }
}

// The hidden engine object that runs the tweens each frame.
internal sealed class LeanTweenRunner : MonoBehaviour
{
    void Update() { LeanTween.Update(Time.deltaTime); }
}
