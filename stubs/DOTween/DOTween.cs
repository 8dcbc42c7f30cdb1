// Stand-in for DG.Tweening (DOTween): tweens advanced each frame by a hidden runner; members the game calls only
// (DOTween.To on floats with the default OutQuad ease, SetUpdate).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public enum UpdateType { Normal, Late, Fixed, Manual }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var tween = new FloatTweener(getter, setter, endValue, duration);
            DOTweenRunner.Add(tween);
            return tween;
        }
    }

    public abstract class Tween
    {
        internal UpdateType updateType = UpdateType.Normal;
        internal readonly int createdFrame = Time.frameCount;

        internal abstract bool Step(float dt);
    }

    public abstract class Tweener : Tween
    {
    }

    sealed class FloatTweener : Tweener
    {
        readonly DOGetter<float> getter;
        readonly DOSetter<float> setter;
        readonly float endValue, duration;
        float startValue, elapsed;
        bool started;

        internal FloatTweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override bool Step(float dt)
        {
            if (!started) { started = true; startValue = getter(); }
            elapsed += dt;
            bool done = duration <= 0f || elapsed >= duration - 1e-5f;
            float t = done ? 1f : elapsed / duration;
            setter(done ? endValue : startValue + (endValue - startValue) * t * (2f - t));
            return done;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            t.updateType = updateType;
            return t;
        }
    }

    class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner s_Runner;
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (s_Runner == null)
            {
                s_Tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<DOTweenRunner>();
            }
            s_Tweens.Add(tween);
        }

        void FixedUpdate() { Run(UpdateType.Fixed); }
        void Update() { Run(UpdateType.Normal); }
        void LateUpdate() { Run(UpdateType.Late); }

        /// <summary>
        /// Manual tweens never advance in this stub, since it has no DOTween.ManualUpdate to drive
        /// them.
        /// </summary>
        static void Run(UpdateType updateType)
        {
            foreach (var tween in s_Tweens.ToArray())
            {
                if (tween.updateType != updateType || tween.createdFrame == Time.frameCount) continue;
                bool done;
                try { done = tween.Step(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (done) s_Tweens.Remove(tween);
            }
        }
    }
}
