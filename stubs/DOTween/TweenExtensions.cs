// Stand-in for DOTween's TweenExtensions: controlling a tween once made (Kill, IsActive, Play,
// WaitForCompletion).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Kills the tween (and, for a sequence, its nested tweens); with complete, it first
        /// jumps to its end and runs OnComplete. A tween nested in a sequence is left to its sequence.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.IsKilled || t.Parent != null)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.KillNow();
        }

        /// <summary>True until the tween is killed; a completed tween is killed on the update that completes it.</summary>
        public static bool IsActive(this Tween t)
        {
            return t != null && !t.IsKilled;
        }

        /// <summary>Tweens play as soon as they are made and nothing pauses them, so this only returns the tween.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        /// <summary>A yield instruction that waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenWait(t);
        }
    }

    internal sealed class TweenWait : YieldInstruction
    {
        private readonly Tween _tween;

        internal TweenWait(Tween tween)
        {
            _tween = tween;
        }

        internal override bool KeepWaiting
        {
            get
            {
                return _tween != null && !_tween.IsKilled && !_tween.IsComplete;
            }
        }
    }
}
