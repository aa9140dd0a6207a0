// Stand-in for the LeanTween tweening library (global namespace): LeanTween, LTDescr and LeanTweenType.
// Each call makes a real tween of its target (scale, position, rotation, alpha, or a value handed to a
// callback), advanced once a frame by the engine stand-in's player loop (EngineLoop.Updated).
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// linear comes first so that a field never set in the inspector (0) eases linearly.
public enum LeanTweenType
{
    linear,
    easeInOutQuad,
    easeInOutSine,
    easeOutBack,
    easeInOutBack,
    easeSpring,
    pingPong
}

/// One tween: a delay, then passes of `time` seconds that move the target from its start value (read
/// when the delay ends) to its end value; a loop repeats the pass, a ping-pong pass goes there and back.
public class LTDescr
{
    enum Loop { Once, Clamp, PingPong }

    static int lastId;

    internal readonly GameObject owner;
    internal System.Action onComplete;
    internal bool removed;
    internal Func<float, float> ease = LeanTween.Linear;
    readonly float time;
    readonly System.Action begin;
    readonly Action<float> apply;
    System.Action onStart;
    float delay, waiting, passed;
    bool begun, backward, ignoreTimeScale, loopDelayed;
    Loop loop;
    int loopCount, passes;

    internal LTDescr(GameObject owner, float time, System.Action begin, Action<float> apply)
    {
        this.owner = owner;
        this.time = time;
        this.begin = begin;
        this.apply = apply;
        id = ++lastId;
    }

    /// Names this tween to LeanTween.cancel(gameObject, id).
    public int id { get; }

    public LTDescr setDelay(float delay)
    {
        this.delay = waiting = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = LeanTween.Ease(easeType);
        return this;
    }

    public LTDescr setEaseInBack()
    {
        ease = LeanTween.InBack;
        return this;
    }

    public LTDescr setEaseOutBack()
    {
        ease = LeanTween.OutBack;
        return this;
    }

    public LTDescr setEaseOutExpo()
    {
        ease = LeanTween.OutExpo;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    /// The number of passes (of a ping-pong: of there-and-backs); 0 or less loops forever.
    public LTDescr setLoopCount(int loopCount)
    {
        if (loop == Loop.Once) loop = Loop.Clamp;
        this.loopCount = loopCount;
        return this;
    }

    /// Loops (forever unless a count is set), waiting the delay again before each pass and calling
    /// onComplete after each pass, as the callers expect of a delayed loop.
    public LTDescr setLoopDelayed()
    {
        if (loop == Loop.Once) loop = Loop.Clamp;
        loopDelayed = true;
        return this;
    }

    /// Goes there and back, forever unless a count is set.
    public LTDescr setLoopPingPong()
    {
        loop = Loop.PingPong;
        return this;
    }

    /// Goes there and back the given number of times; 0 or less loops forever.
    public LTDescr setLoopPingPong(int loops)
    {
        loop = Loop.PingPong;
        loopCount = loops;
        return this;
    }

    /// pingPong goes there and back; any other type repeats the pass from its start.
    public LTDescr setLoopType(LeanTweenType loopType)
    {
        loop = loopType == LeanTweenType.pingPong ? Loop.PingPong : Loop.Clamp;
        return this;
    }

    public LTDescr setOnComplete(System.Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnStart(System.Action onStart)
    {
        this.onStart = onStart;
        return this;
    }

    /// Advances one frame; true when the tween has ended at its end value.
    internal bool Step()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        // The sums of frame times are allowed a rounding error, as the engine's WaitForSeconds is.
        if (waiting > 0f)
        {
            waiting -= dt;
            if (waiting > 1e-6f) return false;
            dt = Math.Max(0f, -waiting);
            waiting = 0f;
        }
        if (!begun)
        {
            begun = true;
            begin?.Invoke();
            onStart?.Invoke();
        }
        passed += dt;
        bool legDone = passed >= time - 1e-6f;
        float p = legDone ? 1f : passed / time;
        apply(Eased(backward ? 1f - p : p));
        if (!legDone) return false;
        passed = 0f;
        if (loop == Loop.PingPong && !backward)
        {
            backward = true;
            return false;
        }
        backward = false;
        passes++;
        if (loop == Loop.Once || (loopCount > 0 && passes >= loopCount)) return true;
        if (loopDelayed)
        {
            waiting = delay;
            onComplete?.Invoke();
        }
        return false;
    }

    /// The ends are exact: 0 and 1, whatever the curve.
    float Eased(float p)
    {
        if (p <= 0f) return 0f;
        return p >= 1f ? 1f : ease(p);
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        EngineLoop.Updated += Update;
        EngineLoop.Resetting += cancelAll;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.localScale,
            k => gameObject.transform.localScale = Lerp(from, to, k));
    }

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        return scale(rectTransform.gameObject, to, time);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.localPosition,
            k => gameObject.transform.localPosition = Lerp(from, to, k));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return MoveAxis(gameObject, 0, true, to, time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return MoveAxis(gameObject, 1, true, to, time);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return MoveAxis(gameObject, 0, false, to, time);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return MoveAxis(gameObject, 1, false, to, time);
    }

    /// To the given local euler angles, each angle the short way round.
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero, near = Vector3.zero;
        return Add(gameObject, time, () =>
        {
            from = gameObject.transform.localEulerAngles;
            near = new Vector3(Nearest(from.x, to.x), Nearest(from.y, to.y), Nearest(from.z, to.z));
        }, k => gameObject.transform.localEulerAngles = k == 1f ? to : Lerp(from, near, k));
    }

    public static LTDescr rotateX(GameObject gameObject, float to, float time)
    {
        return RotateAxis(gameObject, 0, to, time);
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        return RotateAxis(gameObject, 1, to, time);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        return RotateAxis(gameObject, 2, to, time);
    }

    /// Turns by the given degrees about the axis in local space.
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion from = Quaternion.identity;
        return Add(gameObject, time, () => from = gameObject.transform.localRotation,
            k => gameObject.transform.localRotation = from * AngleAxis(add * k, axis));
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        return rotateAround(gameObject, axis, add, time);
    }

    /// The colour alpha of the object's SpriteRenderer, or else of the SpriteRenderers below it.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        SpriteRenderer[] renderers = new SpriteRenderer[0];
        float from = 0f;
        return Add(gameObject, time, () =>
        {
            SpriteRenderer own = gameObject.GetComponent<SpriteRenderer>();
            renderers = own != null ? new[] { own } : gameObject.GetComponentsInChildren<SpriteRenderer>(true);
            if (renderers.Length > 0) from = renderers[0].color.a;
        }, k =>
        {
            foreach (SpriteRenderer r in renderers) r.color = WithAlpha(r.color, Lerp(from, to, k));
        });
    }

    /// The colour alpha of the UI graphics (Image, Text, TMP text) on the object.
    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        return FadeGraphics(rectTransform.gameObject, g => true, to, time);
    }

    /// The colour alpha of the Text and TMP text on the object.
    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        return FadeGraphics(rectTransform.gameObject, g => g is Text || g is TMP_Text, to, time);
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        float from = 0f;
        return Add(canvasGroup.gameObject, time, () => from = canvasGroup.alpha, k => canvasGroup.alpha = Lerp(from, to, k));
    }

    /// Calls the callback each frame with the value between from and to.
    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, null, k => callOnUpdate(Lerp(from, to, k)));
    }

    /// Drops the object's tweens without calling onComplete.
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens.FindAll(t => ReferenceEquals(t.owner, gameObject))) Remove(tween);
    }

    /// Drops the object's tween with this id, if it is still running, without calling onComplete.
    public static void cancel(GameObject gameObject, int id)
    {
        foreach (LTDescr tween in tweens.FindAll(t => ReferenceEquals(t.owner, gameObject) && t.id == id)) Remove(tween);
    }

    public static void cancel(RectTransform rectTransform)
    {
        cancel(rectTransform.gameObject);
    }

    public static void cancelAll()
    {
        foreach (LTDescr tween in tweens) tween.removed = true;
        tweens.Clear();
    }

    /// True while the object has a tween, its delay included.
    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(t => ReferenceEquals(t.owner, gameObject));
    }

    internal static LTDescr Add(GameObject owner, float time, System.Action begin, Action<float> apply)
    {
        var tween = new LTDescr(owner, time, begin, apply);
        tweens.Add(tween);
        return tween;
    }

    static void Remove(LTDescr tween)
    {
        tween.removed = true;
        tweens.Remove(tween);
    }

    /// Once a frame: a tween of a destroyed object is dropped; one whose callback throws is logged
    /// and dropped; a finished one is removed before its onComplete runs.
    static void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.removed) continue;
            if (tween.owner == null)
            {
                Remove(tween);
                continue;
            }
            try
            {
                if (!tween.Step() || tween.removed) continue;
                Remove(tween);
                tween.onComplete?.Invoke();
            }
            catch (Exception e)
            {
                Remove(tween);
                EngineLoop.LogException(e);
            }
        }
    }

    static LTDescr MoveAxis(GameObject gameObject, int axis, bool local, float to, float time)
    {
        float from = 0f;
        return Add(gameObject, time, () => from = Get(Position(gameObject, local), axis), k =>
        {
            Vector3 p = Set(Position(gameObject, local), axis, Lerp(from, to, k));
            if (local) gameObject.transform.localPosition = p;
            else gameObject.transform.position = p;
        });
    }

    static Vector3 Position(GameObject gameObject, bool local)
    {
        return local ? gameObject.transform.localPosition : gameObject.transform.position;
    }

    /// The other two angles are kept as they were at the start.
    static LTDescr RotateAxis(GameObject gameObject, int axis, float to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(gameObject, time, () => from = gameObject.transform.localEulerAngles,
            k => gameObject.transform.localEulerAngles = Set(from, axis, Lerp(Get(from, axis), to, k)));
    }

    static LTDescr FadeGraphics(GameObject gameObject, Func<Graphic, bool> which, float to, float time)
    {
        List<Graphic> graphics = new List<Graphic>();
        float from = 0f;
        return Add(gameObject, time, () =>
        {
            graphics = new List<Graphic>(gameObject.GetComponents<Graphic>()).FindAll(g => which(g));
            if (graphics.Count > 0) from = graphics[0].color.a;
        }, k =>
        {
            foreach (Graphic g in graphics) g.color = WithAlpha(g.color, Lerp(from, to, k));
        });
    }

    static Color WithAlpha(Color c, float a)
    {
        c.a = a;
        return c;
    }

    static float Get(Vector3 v, int axis)
    {
        return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    static Vector3 Set(Vector3 v, int axis, float value)
    {
        if (axis == 0) v.x = value;
        else if (axis == 1) v.y = value;
        else v.z = value;
        return v;
    }

    /// Exactly a at k = 0 and b at k = 1; beyond them for the eases that overshoot.
    internal static float Lerp(float a, float b, float k)
    {
        return k == 1f ? b : a + (b - a) * k;
    }

    internal static Vector3 Lerp(Vector3 a, Vector3 b, float k)
    {
        return new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
    }

    /// The angle equal to `to` (modulo 360) that is nearest to `from`.
    static float Nearest(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f) d -= 360f;
        else if (d < -180f) d += 360f;
        return from + d;
    }

    static Quaternion AngleAxis(float degrees, Vector3 axis)
    {
        Vector3 n = axis.normalized;
        double half = degrees * Math.PI / 360.0;
        float s = (float)Math.Sin(half);
        return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
    }

    // The easing curves (Penner's), from t in 0..1 to the fraction of the way.

    internal static Func<float, float> Ease(LeanTweenType type)
    {
        switch (type)
        {
            case LeanTweenType.easeInOutQuad: return InOutQuad;
            case LeanTweenType.easeInOutSine: return InOutSine;
            case LeanTweenType.easeOutBack: return OutBack;
            case LeanTweenType.easeInOutBack: return InOutBack;
            case LeanTweenType.easeSpring: return Spring;
            default: return Linear;
        }
    }

    const float Back = 1.70158f;

    internal static float Linear(float t)
    {
        return t;
    }

    static float InOutQuad(float t)
    {
        return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
    }

    static float InOutSine(float t)
    {
        return (float)(1.0 - Math.Cos(Math.PI * t)) / 2f;
    }

    internal static float InBack(float t)
    {
        return t * t * ((Back + 1f) * t - Back);
    }

    internal static float OutBack(float t)
    {
        float u = t - 1f;
        return 1f + u * u * ((Back + 1f) * u + Back);
    }

    static float InOutBack(float t)
    {
        const float s = Back * 1.525f;
        if (t < 0.5f)
        {
            float u = 2f * t;
            return u * u * ((s + 1f) * u - s) / 2f;
        }
        float v = 2f * t - 2f;
        return (v * v * ((s + 1f) * v + s) + 2f) / 2f;
    }

    internal static float OutExpo(float t)
    {
        return 1f - (float)Math.Pow(2.0, -10.0 * t);
    }

    /// A damped wobble that overshoots and settles on 1.
    static float Spring(float t)
    {
        double wave = Math.Sin(t * Math.PI * (0.2 + 2.5 * t * t * t)) * Math.Pow(1.0 - t, 2.2);
        return (float)((wave + t) * (1.0 + 1.2 * (1.0 - t)));
    }
}
