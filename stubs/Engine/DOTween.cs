// Stand-in for DOTween (DG.Tweening), written from the game's calls: a small tween engine driven by
// the frame loop. Tweens take their start values when they first run, ease towards the end over game
// time (unscaled time after SetUpdate(true)), fire OnStepComplete/OnComplete at the end and are then
// dropped unless SetAutoKill(false). A Sequence runs its appended tweens one after another.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Internal;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Named by nothing but a using line in Panel_Introduce.cs.</summary>
    public struct FloatOptions { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>OutQuad is the ease of a tween that sets none.</summary>
    public enum Ease { OutQuad, OutCubic, InElastic }

    public abstract class Tween
    {
        internal object target;
        internal Ease ease = Ease.OutQuad;
        internal bool independentUpdate, autoKill = true, killed, complete, nested;
        internal TweenCallback onStepComplete, onComplete;

        /// <summary>
        /// Kill only flags the tween; DOTween's Kill also takes an optional complete argument,
        /// which this stub lacks, so a kill here never jumps to the end values.
        /// </summary>
        public void Kill() { killed = true; }

        /// <summary>Moves on by dt; answers the part of dt left over after reaching the end.</summary>
        internal abstract float Advance(float dt);

        protected float Finish(float leftover)
        {
            complete = true;
            if (autoKill && !nested) killed = true;
            if (onStepComplete != null) onStepComplete();
            if (onComplete != null) onComplete();
            return leftover;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;

        /// <summary>begin reads the start value when the tween first runs and answers how to set value k (0..1).</summary>
        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.Add(this);
        }

        internal override float Advance(float dt)
        {
            if (complete) return dt;
            if (apply == null) apply = begin();
            elapsed += dt;
            float k = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
            apply(DOTween.Eased(ease, k));
            return k < 1 ? 0 : Finish(Math.Max(0, elapsed - duration));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();
        int current;

        internal Sequence() { DOTween.Add(this); }

        /// <summary>A sequence kept by SetAutoKill(false) goes on with what is appended after its end.</summary>
        public Sequence Append(Tween t)
        {
            // DOTween refuses to append to a sequence once it has started playing; this stub
            // appends at any time and clears complete, so the sequence goes on to run the new
            // tween.
            t.nested = true;
            children.Add(t);
            complete = false;
            return this;
        }

        internal override float Advance(float dt)
        {
            while (current < children.Count && !killed)
            {
                dt = children[current].Advance(dt);
                if (!children[current].complete) return 0;
                current++;
            }
            return complete || killed ? dt : Finish(dt);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        /// <summary>
        /// Tweens advance once a frame after every LateUpdate, through the Frame event, whereas
        /// DOTween by default updates them during Update.
        /// </summary>
        static DOTween() { Loop.Frame += Tick; }

        public static Sequence Sequence() { return new Sequence(); }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, () => k => setter(startValue + (endValue - startValue) * k));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return k => setter(from + (endValue - from) * k);
            });
        }

        internal static void Add(Tween t)
        {
            active.Add(t);
        }

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (Tween t in active)
                if (!t.killed && ReferenceEquals(t.target, target)) { t.killed = true; n++; }
            return n;
        }

        static void Tick()
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.nested) continue;
                if (t.target is UnityEngine.Object o && !o) { t.killed = true; continue; }
                try { t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { t.killed = true; Debug.LogError("Tween: " + e); }
            }
            active.RemoveAll(t => t.killed || t.nested);
        }

        internal static float Eased(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.OutCubic: return 1 - (1 - k) * (1 - k) * (1 - k);
                case Ease.InElastic:
                    return k <= 0 || k >= 1 ? k : -(float)(Math.Pow(2, 10 * k - 10) * Math.Sin((10 * k - 10.75) * 2 * Math.PI / 3));
                default: return k * (2 - k);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return k => target.position = Snap(from + (endValue - from) * k, snapping);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return k => target.localPosition = Snap(from + (endValue - from) * k, snapping);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return k => target.localScale = from + (endValue - from) * k;
            });
        }

        /// <summary>Kills the running tweens of this target; answers how many.</summary>
        public static int DOKill(this Component target) { return DOTween.Kill(target); }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }
    }
}
