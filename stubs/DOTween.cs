// Stand-in for DOTween (DG.Tweening): each shortcut the game calls is a tween that moves its value
// from the value at its start to the end value over its duration on the engine's frame loop (punch
// and shake end where they started), with delay, loops, unscaled time, speed-based duration,
// OnComplete, Kill and DOKill. Every ease is linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuart, OutBounce, InOutElastic, OutElastic, OutBack, InBack }

    public enum LoopType { Restart, Yoyo }

    public struct Color2
    {
        public Color ca, cb;
        public Color2(Color ca, Color cb) { this.ca = ca; this.cb = cb; }
    }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled, speedBased, started, killed;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;
        internal Func<float> distance;

        public float fullPosition
        {
            get { return Math.Max(0, elapsed - delay); }
            set { elapsed = delay + value; }
        }

        internal void Begin()
        {
            if (started) return;
            started = true;
            begin?.Invoke();
            // Only the two local moves set a distance, so other speed-based tweens keep their
            // duration as seconds here, whereas DOTween reads it as a speed for every tween.
            if (speedBased && distance != null && duration > 0) duration = distance() / duration;
        }

        /// <summary>Moves the tween on; true once it is complete.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            Begin();
            float position = elapsed - delay;
            int done = duration <= 0 ? int.MaxValue : (int)(position / duration);
            if (loops >= 0 && done >= loops || duration <= 0)
            {
                Finish();
                return true;
            }
            float p = (position - done * duration) / duration;
            apply(loopType == LoopType.Yoyo && done % 2 == 1 ? 1 - p : p);
            return false;
        }

        internal void Finish()
        {
            Begin();
            apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1);
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        List<Tween> parts = new List<Tween>();

        internal Sequence()
        {
            apply = p =>
            {
                float t = p * duration, offset = 0;
                foreach (var part in parts)
                {
                    if (t >= offset + part.delay)
                    {
                        part.Begin();
                        part.apply(part.duration <= 0 ? 1 : Math.Min(1, (t - offset - part.delay) / part.duration));
                    }
                    offset += part.delay + part.duration;
                }
            };
        }

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            parts.Add(t);
            duration += t.delay + t.duration;
            return this;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        internal static Tweener Make<T>(object target, float duration, DOGetter<T> get, DOSetter<T> set, Func<T, float, T> at)
        {
            T from = default(T);
            var t = new Tweener { target = target, duration = duration };
            t.begin = () => from = get();
            t.apply = p => set(at(from, p));
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, duration, getter, setter, (from, p) => from + (endValue - from) * p);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(null, duration, getter, setter, (from, p) => (int)Math.Round(from + (endValue - from) * p));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(null, duration, getter, setter, (from, p) => from + (endValue - from) * p);
        }

        public static Tweener To(TweenCallback<float> setter, float startValue, float endValue, float duration)
        {
            return Make(null, duration, () => startValue, v => setter(v), (from, p) => from + (endValue - from) * p);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            tweens.Add(s);
            return s;
        }

        internal static void Step(float scaled, float unscaled)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.killed || t.target is UnityEngine.Object o && o == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                Engine.Guard(() =>
                {
                    if (!t.Advance(t.unscaled ? unscaled : scaled)) return;
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                });
            }
        }

        internal static int Kill(object target, bool complete)
        {
            var found = tweens.Where(t => t.target == target).ToList();
            found.ForEach(t => t.Kill(complete));
            return found.Count;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Does nothing on a null tween, as in DOTween.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            t.killed = true;
            DOTween.tweens.Remove(t);
            if (!complete) return;
            t.Finish();
            t.onComplete?.Invoke();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.speedBased = true; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 from, Vector3 to, float p) { return Vector3.Lerp(from, to, p); }

        static Vector3 Punch(Vector3 from, Vector3 punch, float p, int vibrato)
        {
            return p >= 1 ? from : from + punch * ((1 - p) * (float)Math.Sin(p * Math.PI * Math.Max(1, vibrato)));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Make(t, duration, () => t.localScale, v => t.localScale = v, (from, p) => Lerp(from, endValue, p));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            var tween = DOTween.Make(t, duration, () => t.localPosition, v => t.localPosition = v, (from, p) => Lerp(from, endValue, p));
            tween.distance = () => (endValue - t.localPosition).magnitude;
            return tween;
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.Make(t, duration, () => t.localPosition.y, v => t.localPosition.y = v, (from, p) => from + (endValue - from) * p);
        }

        /// <summary>
        /// This sets the position outright, so it does not add to other moves running on the
        /// transform, as DOTween's blendable tweens do.
        /// </summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            var tween = DOTween.Make(t, duration, () => t.localPosition, v => t.localPosition = v, (from, p) => from + byValue * p);
            tween.distance = () => byValue.magnitude;
            return tween;
        }

        /// <summary>
        /// elasticity is ignored here, unlike DOTween, where it sets how far the punch swings back
        /// past its start.
        /// </summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return DOTween.Make(t, duration, () => t.localScale, v => t.localScale = v, (from, p) => Punch(from, punch, p, vibrato));
        }

        /// <summary>
        /// elasticity and snapping are ignored here, unlike DOTween.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return DOTween.Make(t, duration, () => t.localPosition, v => t.localPosition = v, (from, p) => Punch(from, punch, p, vibrato));
        }

        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return DOTween.Make(t, duration, () => t.eulerAngles, v => t.eulerAngles = v, (from, p) => Punch(from, punch, p, vibrato));
        }

        /// <summary>
        /// randomness, snapping and fadeOut are ignored, so the shake always fades to nothing,
        /// whereas DOTween keeps full strength when fadeOut is false.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Make(t, duration, () => t.localPosition, v => t.localPosition = v,
                (from, p) => p >= 1 ? from : from + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * (strength * (1 - p)));
        }

        /// <summary>Sends every tween of this target to that position.</summary>
        public static int DOGoto(this Component target, float to, bool andPlay = false)
        {
            // andPlay is ignored and the tweens go on playing from the new position, whereas
            // DOTween pauses them unless andPlay is true.
            var found = DOTween.tweens.Where(t => t.target == (object)target).ToList();
            foreach (var t in found)
            {
                t.fullPosition = to;
                t.Begin();
                t.apply(t.duration <= 0 ? 1 : Math.Min(1, to / t.duration));
            }
            return found.Count;
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        static Color Fade(Color c, float end, float p)
        {
            c.a += (end - c.a) * p;
            return c;
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            return DOTween.Make(r, duration, () => r.color, v => r.color = v, (from, p) => Color.Lerp(from, endValue, p));
        }

        /// <summary>
        /// This is a plain DOColor here and does not blend with other colour tweens on the
        /// renderer, unlike DOTween.
        /// </summary>
        public static Tweener DOBlendableColor(this SpriteRenderer r, Color endValue, float duration) { return r.DOColor(endValue, duration); }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return DOTween.Make(r, duration, () => r.color, v => r.color = v, (from, p) => Fade(from, endValue, p));
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return DOTween.Make(g, duration, () => g.color, v => g.color = v, (from, p) => Color.Lerp(from, endValue, p));
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return DOTween.Make(g, duration, () => g.color, v => g.color = v, (from, p) => Fade(from, endValue, p));
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return DOTween.Make(g, duration, () => g.alpha, v => g.alpha = v, (from, p) => from + (endValue - from) * p);
        }

        public static Tweener DOFade(this AudioSource a, float endValue, float duration)
        {
            return DOTween.Make(a, duration, () => a.volume, v => a.volume = v, (from, p) => from + (endValue - from) * p);
        }

        public static Tweener DOValue(this Slider s, float endValue, float duration)
        {
            return DOTween.Make(s, duration, () => s.value, v => s.value = v, (from, p) => from + (endValue - from) * p);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return DOTween.Make(t, duration, () => t.anchoredPosition.y, v => t.anchoredPosition.y = v, (from, p) => from + (endValue - from) * p);
        }

        public static Tweener DOColor(this LineRenderer lr, Color2 startValue, Color2 endValue, float duration)
        {
            return DOTween.Make(lr, duration, () => startValue, v => { lr.startColor = v.ca; lr.endColor = v.cb; },
                (from, p) => new Color2(Color.Lerp(from.ca, endValue.ca, p), Color.Lerp(from.cb, endValue.cb, p)));
        }
    }
}
