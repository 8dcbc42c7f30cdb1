// Stand-in for the LeanTween plug-in: tweens kept in a list and advanced each frame by a hidden LeanTween object;
// they set transforms, UI graphic colours and renderer colours and call their update and completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    notUsed, linear,
    easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
    easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
    easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
    easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce, easeInOutBounce,
    easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic,
    easeSpring, easeShake, punch, once, clamp, pingPong, animationCurve
}

public class LTRect
{
    public Rect rect;

    public LTRect(float x, float y, float width, float height) { rect = new Rect(x, y, width, height); }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween s_Runner;
    static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    static readonly AnimationCurve s_Shake = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, -1f), new Keyframe(1f, 0f));

    /// <summary>
    /// The count is ignored here. LeanTween sizes its pool of tweens from this count, while this
    /// stub's list just grows as tweens are added.
    /// </summary>
    public static void init(int maxSimultaneousTweens) { EnsureRunner(); }

    static void EnsureRunner()
    {
        if (s_Runner != null) return;
        s_Tweens.Clear();
        var go = new GameObject("~LeanTween");
        DontDestroyOnLoad(go);
        s_Runner = go.AddComponent<LeanTween>();
    }

    static LTDescr Add(GameObject target, float time, Vector4 to, Func<Vector4> from, Action<Vector4> apply)
    {
        EnsureRunner();
        var tween = new LTDescr(target, time, to, from, apply);
        s_Tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (var tween in s_Tweens.ToArray())
        {
            if (tween.cancelled || tween.createdFrame == Time.frameCount) continue;
            bool done;
            try { done = tween.Step(tween.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime); }
            catch (Exception e) { Debug.LogException(e); tween.cancelled = done = true; }
            if (!done) continue;
            s_Tweens.Remove(tween);
            if (tween.cancelled) continue;
            try { tween.Complete(); }
            catch (Exception e) { Debug.LogException(e); }
        }
        s_Tweens.RemoveAll(t => t.cancelled);
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        // Only easeShake has a shape in this stub. Tweening from 0 to 10, it reaches 10 a quarter
        // of the way through, swings to -10 at three quarters and ends back at 0. Every other
        // type, including the quad, bounce, elastic and back eases that LeanTween curves, runs
        // linearly here.
        return type == LeanTweenType.easeShake ? s_Shake.Evaluate(t) : t;
    }

    public static void cancel(GameObject gameObject)
    {
        if (ReferenceEquals(gameObject, null)) return;
        foreach (var tween in s_Tweens) if (ReferenceEquals(tween.target, gameObject)) tween.cancelled = true;
        s_Tweens.RemoveAll(t => t.cancelled);
    }

    public static void cancel(int uniqueId)
    {
        foreach (var tween in s_Tweens) if (tween.uniqueId == uniqueId) tween.cancelled = true;
        s_Tweens.RemoveAll(t => t.cancelled);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, new Vector4(to, 0f, 0f, 0f), () => new Vector4(from, 0f, 0f, 0f), null);
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, to, () => tr.position, v => tr.position = v);
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(rectTrans.gameObject, time, to, () => rectTrans.anchoredPosition3D, v => rectTrans.anchoredPosition3D = v);
    }

    public static LTDescr move(LTRect ltRect, Vector2 to, float time)
    {
        return Add(null, time, to, () => ltRect.rect.position, v => ltRect.rect.position = v);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, new Vector4(to, 0f, 0f, 0f), () => new Vector4(tr.position.y, 0f, 0f, 0f),
            v => tr.position = new Vector3(tr.position.x, v.x, tr.position.z));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, to, () => tr.localPosition, v => tr.localPosition = v);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, to, () => tr.localScale, v => tr.localScale = v);
    }

    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return scale(rectTrans.gameObject, to, time);
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        var tr = gameObject.transform;
        return Add(gameObject, time, new Vector4(to, 0f, 0f, 0f), () => new Vector4(tr.eulerAngles.y, 0f, 0f, 0f),
            v => tr.eulerAngles = new Vector3(tr.eulerAngles.x, v.x, tr.eulerAngles.z));
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic[] graphics = null;
        return Add(rectTrans.gameObject, time, new Vector4(to, 0f, 0f, 0f),
            () =>
            {
                graphics = rectTrans.GetComponentsInChildren<Graphic>();
                return new Vector4(graphics.Length > 0 ? graphics[0].color.a : 1f, 0f, 0f, 0f);
            },
            v =>
            {
                foreach (var g in graphics) { var c = g.color; c.a = v.x; g.color = c; }
            });
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        Graphic[] graphics = null;
        return Add(rectTrans.gameObject, time, to,
            () =>
            {
                graphics = rectTrans.GetComponentsInChildren<Graphic>();
                return graphics.Length > 0 ? graphics[0].color : Color.white;
            },
            v =>
            {
                foreach (var g in graphics) g.color = v;
            });
    }

    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        Renderer[] renderers = null;
        return Add(gameObject, time, to,
            () =>
            {
                renderers = gameObject.GetComponentsInChildren<Renderer>();
                return renderers.Length > 0 ? renderers[0].material.color : Color.white;
            },
            v =>
            {
                foreach (var r in renderers) r.material.color = v;
            });
    }
}

public class LTDescr
{
    static int s_NextId;

    internal readonly GameObject target;
    internal readonly int createdFrame;
    internal bool cancelled, useUnscaledTime;
    readonly bool hasTarget;
    readonly float time;
    readonly Vector4 to;
    readonly Func<Vector4> getFrom;
    readonly Action<Vector4> apply;
    Vector4 from;
    float delay, passed;
    bool started;
    LeanTweenType easeType = LeanTweenType.linear;
    Action<float> onUpdateFloat;
    Action<Vector3, object> onUpdateVector3;
    object onUpdateParam;
    Action onComplete;
    Action<object> onCompleteObject;

    public int uniqueId { get; }

    internal LTDescr(GameObject target, float time, Vector4 to, Func<Vector4> getFrom, Action<Vector4> apply)
    {
        this.target = target;
        hasTarget = !ReferenceEquals(target, null);
        this.time = time;
        this.to = to;
        this.getFrom = getFrom;
        this.apply = apply;
        createdFrame = Time.frameCount;
        uniqueId = ++s_NextId;
    }

    public LTDescr setEase(LeanTweenType easeType) { this.easeType = easeType; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { useUnscaledTime = useUnScaledTime; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
    public LTDescr setOnUpdate(Action<Vector3, object> onUpdate, object onUpdateParam = null) { onUpdateVector3 = onUpdate; this.onUpdateParam = onUpdateParam; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnComplete(Action<object> onComplete) { onCompleteObject = onComplete; return this; }

    internal bool Step(float dt)
    {
        if (hasTarget && target == null) { cancelled = true; return true; }
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
        }
        if (!started) { started = true; from = getFrom(); }
        passed += dt;
        bool done = passed >= time - 1e-5f;
        Vector4 value = from + (to - from) * LeanTween.Ease(easeType, done ? 1f : passed / time);
        apply?.Invoke(value);
        onUpdateFloat?.Invoke(value.x);
        onUpdateVector3?.Invoke(value, onUpdateParam);
        return done;
    }

    internal void Complete()
    {
        onComplete?.Invoke();
        // The object callback always receives null here, whereas LeanTween passes the parameter
        // given with setOnCompleteParam.
        onCompleteObject?.Invoke(null);
    }
}
