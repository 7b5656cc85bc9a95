// Replacement for DOTween: real tweens on Transforms and sequences of them, run each frame by one kept object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear = 1, InSine = 2, OutQuad = 6 }

    public enum RotateMode { LocalAxisAdd = 3 }

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative, started, complete;
        internal TweenCallback onComplete;
        internal Transform target;

        internal Tween() => TweenRunner.Add(this);

        // Reads the start values the first time the tween plays.
        internal abstract void Begin();

        // Sets the target to the given share (0 to 1, eased) of the way.
        internal abstract void Apply(float t);

        // The target was destroyed (a tween without a target, such as a sequence, asks its parts).
        internal virtual bool TargetGone => target is Transform t && t == null;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                default: return t;
            }
        }

        // Advances by dt seconds; true when the last loop has ended.
        internal bool Advance(float dt)
        {
            if (complete) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started) { started = true; Begin(); }
            float time = elapsed - delay - loopsDone * duration;
            while (time >= duration)
            {
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    Apply(1);
                    complete = true;
                    onComplete?.Invoke();
                    return true;
                }
                // Restart: the next loop plays again from the start values.
                time -= duration;
                if (duration <= 0) break;
            }
            Apply(duration <= 0 ? 0 : Evaluate(ease, time / duration));
            return false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;
    }

    internal sealed class VectorTweener : Tweener
    {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Func<Vector3, Vector3> endFor;
        Vector3 from, to;

        internal VectorTweener(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> endFor)
        {
            this.target = target;
            this.duration = duration;
            this.get = get;
            this.set = set;
            this.endFor = endFor;
        }

        internal void MakeFrom(bool relative)
        {
            isFrom = true;
            to = get();
            from = relative ? to + endFor(to) : endFor(to);
            set(from);
        }

        internal override void Begin()
        {
            if (isFrom) return;
            from = get();
            to = isRelative ? from + endFor(Vector3.zero) : endFor(from);
        }

        internal override void Apply(float t) => set(from + (to - from) * t);
    }

    internal sealed class RotateTweener : Tweener
    {
        readonly Vector3 by;
        Quaternion from;

        internal RotateTweener(Transform target, Vector3 by, float duration)
        {
            this.target = target;
            this.by = by;
            this.duration = duration;
        }

        internal override void Begin() => from = target.localRotation;

        internal override void Apply(float t) => target.localRotation = from * Quaternion.Euler(by.x * t, by.y * t, by.z * t);
    }

    internal sealed class JumpTweener : Tweener
    {
        readonly Vector3 end;
        readonly float power;
        readonly int jumps;
        Vector3 from;

        internal JumpTweener(Transform target, Vector3 end, float power, int jumps, float duration)
        {
            this.target = target;
            this.end = end;
            this.power = power;
            this.jumps = Math.Max(1, jumps);
            this.duration = duration;
            ease = Ease.Linear;
        }

        internal override void Begin() => from = target.localPosition;

        // Each jump is an arc of the given height over its share of the way.
        internal override void Apply(float t)
        {
            float f = t * jumps % 1;
            if (t >= 1) f = 0;
            Vector3 line = from + (end - from) * t;
            target.localPosition = new Vector3(line.x, line.y + 4 * power * f * (1 - f), line.z);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(Tween tween, float at)> items = new List<(Tween, float)>();

        internal Sequence() => ease = Ease.Linear;

        internal void Add(Tween t)
        {
            TweenRunner.Remove(t);
            items.Add((t, duration));
            duration += t.delay + t.duration * Math.Max(1, t.loops);
        }

        internal override void Begin() { }

        internal override void Apply(float t)
        {
            float now = t * duration;
            foreach (var (tween, at) in items)
            {
                if (now < at) break;
                float local = now - at - tween.delay;
                if (local < 0) continue;
                if (!tween.started) { tween.started = true; tween.Begin(); }
                // Inside a sequence a tween plays through once and then holds its end value, while
                // DOTween replays it for each of its loops.
                bool last = t >= 1 || local >= tween.duration;
                tween.Apply(last ? 1 : Evaluate(tween.ease, local / tween.duration));
                if (last && !tween.complete) { tween.complete = true; tween.onComplete?.Invoke(); }
            }
        }

        internal override bool TargetGone => items.Exists(i => i.tween.TargetGone);
    }

    public class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.isRelative = isRelative; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        // The end value becomes the start (added to the current value when relative), and the
        // target jumps there at once.
        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            // Only position and scale tweens take From here; on a rotation it changes nothing,
            // where DOTween would play the rotation from the end value.
            if (t is VectorTweener v) v.MakeFrom(isRelative);
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Tweens play by themselves; Play only makes that explicit.
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// No shortcut here reads snapping; in DOTween, true rounds every value to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            new VectorTweener(target, duration, () => target.position, v => target.position = v, _ => endValue);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping) =>
            new VectorTweener(target, duration, () => target.localPosition, v => target.localPosition = v, _ => endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            new VectorTweener(target, duration, () => target.localPosition, v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z),
                start => new Vector3(endValue, start.y, start.z));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new VectorTweener(target, duration, () => target.localScale, v => target.localScale = v, _ => endValue);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// mode is not read: the angles are always added to the start rotation, as with
        /// LocalAxisAdd, the only mode this enum offers.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            new RotateTweener(target, endValue, duration);

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping) =>
            DOTween.Sequence().Append(new JumpTweener(target, endValue, jumpPower, numJumps, duration));
    }

    /// <summary>Plays every tween that is not inside a sequence, once a frame.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<TweenRunner>();
                }
                return instance;
            }
        }

        internal static void Add(Tween t) => Instance.tweens.Add(t);
        internal static void Remove(Tween t) => Instance.tweens.Remove(t);

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.TargetGone || t.Advance(Time.deltaTime)) tweens.Remove(t);
            }
        }
    }
}
