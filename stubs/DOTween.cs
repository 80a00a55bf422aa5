// Stand-in for the DOTween tween engine (DG.Tweening): a small working tween engine driven by the
// Host's frame loop, with delays, eases, loops, yoyo, relative moves, sequences, OnUpdate, OnComplete
// and the Do... shortcuts the scripts call. A tween whose target object is destroyed stops quietly.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease { Linear, InQuad, OutQuad, InCirc, OutQuart, OutBack, OutBounce, OutExpo }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }
    public enum LogBehaviour { ErrorsOnly }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, completed, killed;
        internal TweenCallback onUpdate, onComplete;
        internal float elapsed;
        internal Sequence owner;

        internal float Length => loops < 0 ? float.PositiveInfinity : delay + duration * loops;
        internal bool TargetGone => target is UnityEngine.Object o ? !o : iTween.Gone(target);

        public void Kill() => killed = true;

        internal void Advance(float dt)
        {
            if (TargetGone) { killed = true; return; }
            elapsed += dt;
            Goto(elapsed);
        }

        /// <summary>Puts the tween at time t from its creation, delay included.</summary>
        internal virtual void Goto(float t)
        {
            if (t < delay) return;
            if (!started) { started = true; Begin(); }
            float inLoop = Place(t, out bool done, out bool back);
            float n = duration > 0 ? Math.Min(1f, inLoop / duration) : 1f;
            if (back) n = 1 - n;
            Apply(n);
            onUpdate?.Invoke();
            if (done && !completed)
            {
                completed = true;
                onComplete?.Invoke();
                if (owner == null) killed = true;
            }
            else if (!done) completed = false;
        }

        /// <summary>Where time t (delay included) falls: the time into the current loop, whether the last
        /// loop has ended, and whether this loop plays backward (a yoyo's odd loops).</summary>
        internal float Place(float t, out bool done, out bool back)
        {
            float p = t - delay;
            done = loops >= 0 && p >= duration * loops;
            int loop = done ? loops - 1 : duration > 0 ? (int)(p / duration) : 0;
            back = loopType == LoopType.Yoyo && loop % 2 == 1;
            return done ? duration : p - loop * duration;
        }

        internal virtual void Begin() { }
        internal abstract void Apply(float n);

        internal static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case Ease.OutQuart: return 1 - (float)Math.Pow(1 - t, 4);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Action begin;
        readonly Action<float> apply;
        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.begin = begin; this.apply = apply;
            DOTween.tweens.Add(this);
        }
        internal override void Begin() => begin?.Invoke();
        internal override void Apply(float n) => apply?.Invoke(Eval(ease, n));

        /// <summary>A tween from the getter's value at its start to end (or start + end when relative).</summary>
        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            T from = default, to = end;
            Tweener t = null;
            t = new Tweener(target, duration, () => { from = getter(); if (t.relative) to = add(from, end); }, e => setter(lerp(from, to, e)));
            return t;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastStart;

        internal Sequence() { ease = Ease.Linear; DOTween.tweens.Add(this); }

        Sequence Place(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.owner = this;
            items.Add((at, t));
            duration = Math.Max(duration, at + t.Length);
            return this;
        }
        public Sequence Append(Tween t) { lastStart = duration; return Place(duration, t); }
        public Sequence Join(Tween t) => Place(lastStart, t);
        public Sequence Insert(float atPosition, Tween t) => Place(atPosition, t);
        public float Duration() => duration;

        internal override void Goto(float t)
        {
            if (t < delay) return;
            float inLoop = Place(t, out bool done, out bool back);
            var order = back ? Enumerable.Reverse(items).ToList() : items.ToList();
            foreach (var (at, tw) in order)
            {
                if (tw.killed || tw.TargetGone) continue;
                float local = (back ? duration - inLoop : inLoop) - at;
                if (local >= tw.delay || tw.started) tw.Goto(Math.Max(local, tw.delay));
            }
            onUpdate?.Invoke();
            if (done && !completed) { completed = true; onComplete?.Invoke(); killed = true; }
        }
        internal override void Apply(float n) { }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Every argument is ignored and nothing is set up in this stub, unlike DOTween, whose Init
        /// applies the given recycling, safe-mode and log settings.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(null, getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Tweener.Make(null, getter, setter, endValue, duration, Vector3.Lerp, (a, b) => a + b);

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToList()) if (!t.killed) t.Advance(dt);
            tweens.RemoveAll(t => t.killed);
        }

        internal static int Kill(object target)
        {
            var hit = tweens.Where(t => t.target == target && !t.killed).ToList();
            foreach (var t in hit) t.Kill();
            return hit.Count;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback) =>
            new Tweener(null, 0, null, null) { delay = delay, onComplete = callback };
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener V3(Component target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration) =>
            Tweener.Make(target, get, set, end, duration, Vector3.Lerp, (a, b) => a + b);
        static Tweener F(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration) =>
            Tweener.Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            F(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            F(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            F(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration);
        /// <summary>
        /// snapping is ignored in this stub, unlike DOTween, which rounds the position to whole
        /// values when it is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            V3(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        /// <summary>Turns the Euler angles toward the end value (RotateMode.Fast takes the shorter way).</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float Near(float from, float to) { float d = (to - from) % 360; return from + (d > 180 ? d - 360 : d < -180 ? d + 360 : d); }
            Vector3 from = default, to = default;
            return new Tweener(t, duration, () =>
            {
                from = t.localEulerAngles;
                to = new Vector3(Near(from.x, endValue.x), Near(from.y, endValue.y), Near(from.z, endValue.z));
            }, e => t.localEulerAngles = Vector3.Lerp(from, to, e));
        }

        /// <summary>
        /// vibrato, randomness and snapping are ignored in this stub, unlike DOTween, which uses
        /// them to set how often and in which directions the shake moves. Here a new random offset
        /// is picked on every update.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            Shake(t, () => t.localPosition, v => t.localPosition = v, new Vector3(strength, strength, 0), duration, fadeOut);
        /// <summary>
        /// vibrato and randomness are ignored here too, unlike DOTween.
        /// </summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            Shake(t, () => t.localScale, v => t.localScale = v, new Vector3(strength, strength, strength), duration, fadeOut);

        /// <summary>Random offsets around the start value, shrinking as it fades out; ends on the start value.</summary>
        static Tweener Shake(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 strength, float duration, bool fadeOut)
        {
            Vector3 start = default;
            var tw = new Tweener(t, duration, () => start = get(), n =>
            {
                float k = n >= 1 ? 0 : fadeOut ? 1 - n : 1;
                set(start + new Vector3((UnityEngine.Random.value * 2 - 1) * strength.x, (UnityEngine.Random.value * 2 - 1) * strength.y, (UnityEngine.Random.value * 2 - 1) * strength.z) * k);
            });
            tw.ease = Ease.Linear;
            return tw;
        }

        /// <summary>Swings the scale toward start + punch and back, vibrato times, settling on the start value.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 start = default;
            // elasticity is ignored in this stub, unlike DOTween, where it sets how far the punch
            // swings back past the start value.
            var tw = new Tweener(t, duration, () => start = t.localScale,
                n => t.localScale = start + punch * ((float)Math.Sin(n * Math.PI * vibrato) * (1 - n)));
            tw.ease = Ease.Linear;
            return tw;
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            F(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration);
        public static Tweener DOFade(this Material m, float endValue, float duration) =>
            F(m, () => m.color.a, a => { var c = m.color; c.a = a; m.color = c; }, endValue, duration);
        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) =>
            Tweener.Make(r, () => r.color, v => r.color = v, endValue, duration, Color.Lerp, (a, b) => b);

        /// <summary>
        /// complete is ignored in this stub, unlike DOTween, which with true sends the target's
        /// tweens to their end values before killing them.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
