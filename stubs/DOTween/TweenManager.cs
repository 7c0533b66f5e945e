// Stand-in for DOTween's tween manager: keeps the tweens that are not nested in a sequence and
// advances each by Time.deltaTime once a frame, after LateUpdate (Simulation.AfterLateUpdate).
// A tween that completes is killed (DOTween's auto-kill); killed tweens are dropped. An exception
// from a tween (its setter or a callback) is reported to the engine and kills that tween only.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static TweenManager()
        {
            UnityEngine.Simulation.AfterLateUpdate += Update;
        }

        /// <summary>Touching the class runs its static constructor, which hooks the frame loop once.</summary>
        internal static void EnsureHooked()
        {
        }

        internal static void Add(Tween tween)
        {
            _tweens.Add(tween);
        }

        /// <summary>The live tweens the manager drives (not nested, not killed).</summary>
        internal static List<Tween> Active()
        {
            List<Tween> active = new List<Tween>();
            for (int i = 0; i < _tweens.Count; i++)
            {
                if (!_tweens[i].IsKilled && _tweens[i].Parent == null)
                {
                    active.Add(_tweens[i]);
                }
            }
            return active;
        }

        internal static void Clear()
        {
            for (int i = 0; i < _tweens.Count; i++)
            {
                _tweens[i].KillNow();
            }
            _tweens.Clear();
        }

        private static void Update()
        {
            float deltaTime = UnityEngine.Time.deltaTime;
            // Tweens made by callbacks during this pass start on the next frame.
            List<Tween> tweens = Active();
            for (int i = 0; i < tweens.Count; i++)
            {
                Tween tween = tweens[i];
                if (tween.IsKilled || tween.Parent != null)
                {
                    continue;
                }
                try
                {
                    tween.Goto(tween.Elapsed + deltaTime);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: the error is logged, the tween dies, the others go on.
                    UnityEngine.Simulation.ReportException(e);
                    tween.KillNow();
                }
                if (tween.IsComplete)
                {
                    tween.KillNow();
                }
            }
            _tweens.RemoveAll(t => t.IsKilled || t.Parent != null);
        }
    }
}
