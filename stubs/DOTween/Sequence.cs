// Stand-in for DOTween's Sequence: a timeline of nested tweens, intervals and callbacks that it
// drives itself. A nested tween starts (reads its start value, runs OnStart) when the sequence
// reaches its place; a restart loop rewinds the nested tweens to their start values, a yoyo loop
// plays the timeline backwards.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float Time;
            public Tween Tween;
            public TweenCallback Callback;
        }

        /// <summary>Sorted by time; items at the same time keep the order they were added in.</summary>
        private readonly List<Item> _items = new List<Item>();
        /// <summary>The timeline position last shown; -1 before a forward pass begins, so items at 0 run.</summary>
        private float _position = -1f;
        private int _loop;

        internal Sequence()
        {
            EaseKind = Ease.Linear;
        }

        internal void AddTween(float time, Tween tween)
        {
            if (tween.IsInfinite)
            {
                throw new NotImplementedException("Endless tweens inside a sequence are not simulated.");
            }
            tween.Parent = this;
            Insert(new Item { Time = time, Tween = tween });
            Duration = Math.Max(Duration, time + tween.FullDuration);
        }

        internal void AddCallback(float time, TweenCallback callback)
        {
            Insert(new Item { Time = time, Callback = callback });
        }

        private void Insert(Item item)
        {
            int index = _items.Count;
            while (index > 0 && _items[index - 1].Time > item.Time)
            {
                index--;
            }
            _items.Insert(index, item);
        }

        internal override void KillNow()
        {
            base.KillNow();
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].Tween != null)
                {
                    _items[i].Tween.KillNow();
                }
            }
        }

        internal override bool TargetDestroyed()
        {
            return false;
        }

        internal override void Startup()
        {
        }

        internal override void Render(float previous, float elapsed)
        {
            int loop;
            float position;
            SplitLoops(elapsed, out loop, out position);
            if (loop < _loop)
            {
                _loop = loop;
            }
            while (_loop < loop)
            {
                // Finish the pass under way, then begin the next one.
                MoveTo(PassPosition(_loop, Duration));
                if (IsKilled)
                {
                    return;
                }
                _loop++;
                if (LoopKind == LoopType.Restart)
                {
                    MoveTo(0f);
                    if (IsKilled)
                    {
                        return;
                    }
                    _position = -1f;
                }
            }
            MoveTo(PassPosition(loop, position));
        }

        private float PassPosition(int loop, float position)
        {
            return Duration * EasedFraction(loop, position);
        }

        /// <summary>Moves the timeline to a position: forwards it runs the callbacks passed and plays the
        /// nested tweens reached, in time order; backwards it rewinds the started tweens, latest first.</summary>
        private void MoveTo(float to)
        {
            float from = _position;
            _position = to;
            if (to >= from)
            {
                for (int i = 0; i < _items.Count && !IsKilled; i++)
                {
                    Item item = _items[i];
                    if (item.Callback != null)
                    {
                        if (item.Time > from && item.Time <= to)
                        {
                            item.Callback();
                        }
                    }
                    else if (item.Time <= to)
                    {
                        MoveNested(item, to);
                    }
                }
            }
            else
            {
                for (int i = _items.Count - 1; i >= 0 && !IsKilled; i--)
                {
                    Item item = _items[i];
                    if (item.Tween != null && item.Tween.HasStarted)
                    {
                        MoveNested(item, to);
                    }
                }
            }
        }

        private void MoveNested(Item item, float to)
        {
            float local = Math.Min(Math.Max(to - item.Time, 0f), item.Tween.FullDuration);
            if (!item.Tween.HasStarted || local != item.Tween.Elapsed)
            {
                item.Tween.Goto(local);
            }
        }
    }
}
