// Replacement for the LeanTween tween library, written from its callers: a tween runs frame by frame
// over its time, after its delay, from the value it finds when it begins, and ends on its target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutBack, easeInBack, easeOutQuint, easeInOutQuint, easeOutElastic, easeInOutQuad }

public class LTDescr
{
    internal GameObject target;
    internal Func<Vector3> read;
    internal Action<Vector3> write;
    internal Vector3 from, to;
    internal float duration, delay, elapsed;
    internal bool begun;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, Func<Vector3> read, Action<Vector3> write, Vector3 to, float time)
    {
        var d = new LTDescr { target = target, read = read, write = write, to = to, duration = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, () => t.localScale, v => t.localScale = v, to, time);
    }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return scale(rectTrans.gameObject, to, time); }

    /// <summary>Fades the colour alpha of the object's UI graphics.</summary>
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic[] graphics = new Graphic[] { rectTrans.GetComponent<Image>(), rectTrans.GetComponent<Text>(), rectTrans.GetComponent<RawImage>() }
            .Where(g => g != null).ToArray();
        Func<Vector3> read = () => new Vector3(graphics.Length > 0 ? graphics[0].color.a : 1, 0, 0);
        Action<Vector3> write = v =>
        {
            foreach (Graphic g in graphics) { Color c = g.color; c.a = v.x; g.color = c; }
        };
        return Add(rectTrans.gameObject, read, write, new Vector3(to, 0, 0), time);
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time) { return moveLocalX(rectTrans.gameObject, to, time); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, () => new Vector3(t.localPosition.x, 0, 0),
            v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(to, 0, 0), time);
    }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, () => new Vector3(t.localPosition.y, 0, 0),
            v => t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z), new Vector3(to, 0, 0), time);
    }

    /// <summary>Runs every tween one frame on; the engine calls it once a frame.</summary>
    public static void Step(float deltaTime)
    {
        foreach (LTDescr d in tweens.ToList())
        {
            if (!d.target) { tweens.Remove(d); continue; }
            if (d.delay > 0) { d.delay -= deltaTime; continue; }
            if (!d.begun) { d.begun = true; d.from = d.read(); }
            d.elapsed += deltaTime;
            float k = d.duration <= 0 ? 1 : Math.Min(1, d.elapsed / d.duration);
            float e = k >= 1 ? 1 : Ease(d.ease, k);
            d.write(new Vector3(d.from.x + (d.to.x - d.from.x) * e, d.from.y + (d.to.y - d.from.y) * e, d.from.z + (d.to.z - d.from.z) * e));
            if (k >= 1) tweens.Remove(d);
        }
    }

    static float Ease(LeanTweenType type, float k)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeOutBack: k -= 1; return k * k * ((s + 1) * k + s) + 1;
            case LeanTweenType.easeInBack: return k * k * ((s + 1) * k - s);
            case LeanTweenType.easeOutQuint: k -= 1; return k * k * k * k * k + 1;
            case LeanTweenType.easeInOutQuint:
                if (k < 0.5f) return 16 * k * k * k * k * k;
                k -= 1; return 16 * k * k * k * k * k + 1;
            case LeanTweenType.easeOutElastic: return (float)(Math.Pow(2, -10 * k) * Math.Sin((k * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
            case LeanTweenType.easeInOutQuad: return k < 0.5f ? 2 * k * k : 1 - (float)Math.Pow(-2 * k + 2, 2) / 2;
            default: return k;
        }
    }
}
