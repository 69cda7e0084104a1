// Replacement for the LeanTween tweening library: the calls the project makes, tweening for real each frame
// (driven by the host's frame loop). Start values are taken when a tween first runs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { notUsed, linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeOutExpo, easeOutElastic, easeOutBack }

public class LTDescr
{
    internal GameObject target;
    internal float time, passed, delay;
    internal Func<Action<float>> begin;
    Action<float> apply;
    LeanTweenType ease = LeanTweenType.linear;
    bool ignoreTimeScale;
    int roundTrips = -1;
    Action<float> onUpdateFloat;
    Action<Color> onUpdateColor;
    Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Color> onUpdate) { onUpdateColor = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }

    /// <summary>There and back again: no argument or 0 loops without end, n makes n round trips.</summary>
    public LTDescr setLoopPingPong(int loops = -1) { roundTrips = loops > 0 ? loops : 0; return this; }

    internal void Value(float ratio) { onUpdateFloat?.Invoke(ratio); }
    internal void Value(Color color) { onUpdateColor?.Invoke(color); }

    /// <summary>Advances the tween; true once it has finished.</summary>
    internal bool Step()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            return false;
        }
        if (apply == null) apply = begin();
        passed += dt;
        bool pingPong = roundTrips >= 0;
        float span = pingPong ? time * 2f : time;
        bool finished = passed >= span * Math.Max(roundTrips, 1) && (!pingPong || roundTrips > 0);
        float t = finished ? span : passed % span;
        float ratio = time <= 0f ? 1f : Mathf.Clamp01(t > time ? 2f - t / time : t / time);
        apply(Ease(ease, ratio));
        if (finished) onComplete?.Invoke();
        return finished;
    }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInOutSine: return (1f - (float)Math.Cos(Math.PI * t)) / 2f;
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            case LeanTweenType.easeOutElastic: return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
            case LeanTweenType.easeOutBack: return 1f + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (float)Math.Pow(t - 1, 2);
            default: return t;
        }
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Func<LTDescr, Func<Action<float>>> begin)
    {
        var d = new LTDescr { target = target, time = time };
        d.begin = begin(d);
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, d => () => r => d.Value(from + (to - from) * r));
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        return Add(gameObject, time, d => () => r => d.Value(Color.LerpUnclamped(from, to, r)));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return scale(gameObject.transform, to, time); }
    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) { return scale((Transform)rectTransform, to, time); }

    static LTDescr scale(Transform t, Vector3 to, float time)
    {
        return Add(t.gameObject, time, d => () => { Vector3 from = t.localScale; return r => t.localScale = Vector3.LerpUnclamped(from, to, r); });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, d => () => { Vector3 from = t.position; return r => t.position = Vector3.LerpUnclamped(from, to, r); });
    }

    /// <summary>Moves the anchored position.</summary>
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
    {
        // This stub tweens localPosition; LeanTween moves the RectTransform's anchoredPosition3D,
        // which is measured from the anchors rather than from the parent's pivot.
        return Add(rectTransform.gameObject, time, d => () => { Vector3 from = rectTransform.localPosition; return r => rectTransform.localPosition = Vector3.LerpUnclamped(from, to, r); });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, d => () =>
        {
            float from = t.localPosition.y;
            return r => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * r, t.localPosition.z);
        });
    }

    /// <summary>Tweens the colour of the object's SpriteRenderer, or else its UI Graphic.</summary>
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        return Add(gameObject, time, d => () =>
        {
            var sprite = gameObject.GetComponent<SpriteRenderer>();
            var graphic = gameObject.GetComponent<Graphic>();
            Color from = sprite != null ? sprite.color : graphic != null ? graphic.color : Color.white;
            return r =>
            {
                Color c = Color.LerpUnclamped(from, to, r);
                if (sprite != null) sprite.color = c;
                else if (graphic != null) graphic.color = c;
            };
        });
    }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, d => () =>
        {
            float done = 0f;
            return r =>
            {
                t.Rotate(axis * (add * r - done));
                done = add * r;
            };
        });
    }

    public static void cancel(GameObject gameObject) { tweens.RemoveAll(d => d.target == gameObject); }
    public static void cancel(RectTransform rectTransform) { cancel(rectTransform.gameObject); }

    /// <summary>Steps every tween once a frame; tweens of destroyed objects end.</summary>
    internal static void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d)) continue;
            if (d.target == null) tweens.Remove(d);
            else
            {
                bool finished = true;
                Host.Guard(() => finished = d.Step());
                if (finished) tweens.Remove(d);
            }
        }
    }
}
