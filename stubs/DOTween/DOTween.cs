// Stand-in for DOTween's static DOTween class: Init, the generic To/ToAlpha tweens, Sequence,
// and the global kill/clear calls. Tweens play at once on the simulated clock.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private sealed class InitResult : IDOTweenInit
        {
        }

        private static readonly InitResult _init = new InitResult();

        /// <summary>Hooks the tween manager to the frame loop. Recycling and logging are not simulated;
        /// safe mode is always on (a tween whose target is destroyed stops).</summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            TweenManager.EnsureHooked();
            return _init;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenFactory.Float(null, getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenFactory.Vector(null, getter, setter, endValue, duration, false);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenFactory.Colour(null, getter, setter, endValue, duration);
        }

        /// <summary>Tweens only the alpha; red, green and blue are read anew at every step.</summary>
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return TweenFactory.Alpha(null, getter, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }

        /// <summary>Kills every tween; with complete, each first jumps to its end and runs OnComplete.</summary>
        public static void KillAll(bool complete = false)
        {
            foreach (Tween tween in TweenManager.Active())
            {
                if (complete)
                {
                    tween.Complete();
                }
                tween.KillNow();
            }
        }

        /// <summary>Kills every tween without callbacks.</summary>
        public static void Clear(bool destroy = false)
        {
            TweenManager.Clear();
        }
    }
}
