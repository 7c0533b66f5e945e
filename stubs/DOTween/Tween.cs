// Stand-in for DOTween's Tween, the base of every tweener and sequence: its settings (ease, loops,
// callbacks) and the stepping the tween manager (or a parent sequence) drives on the simulated clock.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object Target;
        /// <summary>Length of one loop in seconds; a speed-based tweener holds its speed here until it starts.</summary>
        internal float Duration;
        /// <summary>Number of loops; -1 loops for ever.</summary>
        internal int Loops = 1;
        internal LoopType LoopKind = LoopType.Restart;
        internal Ease EaseKind = Ease.OutQuad;
        internal UnityEngine.AnimationCurve EaseCurve;
        internal bool SpeedBased;
        internal TweenCallback StartCallback;
        internal TweenCallback UpdateCallback;
        internal TweenCallback CompleteCallback;
        /// <summary>The sequence that drives this tween, or null for a tween the manager drives.</summary>
        internal Sequence Parent;
        internal bool IsKilled;
        internal bool IsComplete;
        internal bool HasStarted;
        /// <summary>Time played so far, across loops.</summary>
        internal float Elapsed;

        internal bool IsInfinite
        {
            get
            {
                return Loops < 0;
            }
        }

        /// <summary>Length of all loops, infinity for endless loops.</summary>
        internal float FullDuration
        {
            get
            {
                return IsInfinite ? float.PositiveInfinity : Duration * Loops;
            }
        }

        internal Tween Root
        {
            get
            {
                Tween tween = this;
                while (tween.Parent != null)
                {
                    tween = tween.Parent;
                }
                return tween;
            }
        }

        /// <summary>Moves the tween to the given time: starts it on first call (OnStart), renders,
        /// then runs OnUpdate and, on reaching the end, OnComplete.</summary>
        internal void Goto(float elapsed)
        {
            if (IsKilled)
            {
                return;
            }
            if (TargetDestroyed())
            {
                // As DOTween's safe mode: a tween whose target is gone stops, with no callback.
                Root.KillNow();
                return;
            }
            if (!HasStarted)
            {
                HasStarted = true;
                Startup();
                if (StartCallback != null)
                {
                    StartCallback();
                }
                if (IsKilled)
                {
                    return;
                }
            }

            bool reachesEnd = !IsInfinite && elapsed >= FullDuration;
            if (reachesEnd)
            {
                elapsed = FullDuration;
            }
            if (elapsed < 0f)
            {
                elapsed = 0f;
            }
            float previous = Elapsed;
            Elapsed = elapsed;
            Render(previous, elapsed);
            if (IsKilled)
            {
                return;
            }

            if (UpdateCallback != null)
            {
                UpdateCallback();
                if (IsKilled)
                {
                    return;
                }
            }

            if (reachesEnd && !IsComplete)
            {
                IsComplete = true;
                if (CompleteCallback != null)
                {
                    CompleteCallback();
                }
            }
            else if (!reachesEnd)
            {
                IsComplete = false;
            }
        }

        /// <summary>Goes to the end and runs OnComplete (if not yet run); endless tweens are left as they are.</summary>
        internal void Complete()
        {
            if (IsKilled || IsInfinite)
            {
                return;
            }
            Goto(FullDuration);
        }

        internal virtual void KillNow()
        {
            IsKilled = true;
        }

        /// <summary>Splits a time into the loop it falls in and the position within that loop.</summary>
        internal void SplitLoops(float elapsed, out int loop, out float position)
        {
            if (Duration <= 0f)
            {
                loop = 0;
                position = 0f;
                return;
            }
            if (!IsInfinite && elapsed >= FullDuration)
            {
                loop = Loops - 1;
                position = Duration;
                return;
            }
            loop = (int)Math.Floor(elapsed / Duration);
            position = elapsed - loop * Duration;
        }

        /// <summary>The eased fraction (0 at the start value, 1 at the end value) for a position within a loop.</summary>
        internal float EasedFraction(int loop, float position)
        {
            float fraction = Duration <= 0f ? 1f : position / Duration;
            if (LoopKind == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }
            if (EaseCurve != null)
            {
                return EaseCurve.Evaluate(fraction);
            }
            return EaseFunctions.Evaluate(EaseKind, fraction);
        }

        internal virtual bool TargetDestroyed()
        {
            UnityEngine.Object unityTarget = Target as UnityEngine.Object;
            return !ReferenceEquals(unityTarget, null) && unityTarget == null;
        }

        /// <summary>Called once, when the tween first plays.</summary>
        internal abstract void Startup();

        /// <summary>Shows the tween at the given time (after previous).</summary>
        internal abstract void Render(float previous, float elapsed);
    }

    /// <summary>A tween that animates one value from its start (read when it starts) to an end.</summary>
    public abstract class Tweener : Tween
    {
        /// <summary>Reads the start value.</summary>
        internal Action ReadStart;
        /// <summary>Sets the value for an eased fraction (0 start, 1 end; may overshoot).</summary>
        internal Action<float> Apply;
        /// <summary>Distance from start to end, for speed-based tweens.</summary>
        internal Func<float> Measure;

        internal override void Startup()
        {
            ReadStart();
            if (SpeedBased)
            {
                Duration = Measure() / Duration;
            }
        }

        internal override void Render(float previous, float elapsed)
        {
            int loop;
            float position;
            SplitLoops(elapsed, out loop, out position);
            Apply(EasedFraction(loop, position));
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>Stand-in for DOTween's TweenerCore: the typed tweener that DOTween.To and the
    /// shortcuts return (T1 the value type, T2 the end value type).</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore()
        {
        }
    }
}
