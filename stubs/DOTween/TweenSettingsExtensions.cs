// Stand-in for DOTween's TweenSettingsExtensions: ease, loops, speed, callbacks, and building
// sequences (Append, AppendInterval, AppendCallback, Insert). Calls on a null or killed tween are ignored.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (Usable(t))
            {
                t.EaseKind = ease;
                t.EaseCurve = null;
            }
            return t;
        }

        /// <summary>The curve maps the tween's normalized time (0..1) to its eased fraction.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (Usable(t))
            {
                t.EaseCurve = animCurve;
            }
            return t;
        }

        /// <summary>-1 loops for ever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (Usable(t))
            {
                t.Loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (Usable(t))
            {
                SetLoops(t, loops);
                t.LoopKind = loopType;
            }
            return t;
        }

        /// <summary>The duration given becomes a speed (units, or degrees, a second); the length follows
        /// from the distance when the tween starts.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (Usable(t) && !t.HasStarted)
            {
                t.SpeedBased = isSpeedBased;
            }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Usable(t))
            {
                t.StartCallback = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Usable(t))
            {
                t.UpdateCallback = action;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Usable(t))
            {
                t.CompleteCallback = action;
            }
            return t;
        }

        /// <summary>Adds the tween at the sequence's end; from then on the sequence drives it.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (Usable(s) && Nestable(t))
            {
                s.AddTween(s.Duration, t);
            }
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (Usable(s))
            {
                s.Duration += interval;
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (Usable(s) && callback != null)
            {
                s.AddCallback(s.Duration, callback);
            }
            return s;
        }

        /// <summary>Adds the tween at the given time of the sequence; the sequence grows to hold it.</summary>
        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (Usable(s) && Nestable(t))
            {
                s.AddTween(atPosition, t);
            }
            return s;
        }

        private static bool Usable(Tween t)
        {
            return t != null && !t.IsKilled;
        }

        /// <summary>A tween can join a sequence while it is live, unstarted and in no other sequence.</summary>
        private static bool Nestable(Tween t)
        {
            return Usable(t) && t.Parent == null && !t.HasStarted;
        }
    }
}
