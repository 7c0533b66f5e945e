// Stand-in for DOTween's value plugins: builds the tweeners for float, Vector2, Vector3, Color,
// alpha, one axis, rotation and shake. Each reads its start value when it starts and then sets
// start + (end - start) * eased fraction through the setter.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each builder makes a TweenerCore and gives it three closures that share the start value
    /// captured in the builder. ReadStart stores the start value, and Tweener.Startup runs it once,
    /// on the first Goto. Apply receives the eased fraction from Render on every step and passes
    /// the value it works out to the setter; with snapping on, it rounds to whole numbers. Measure
    /// gives the distance that a speed-based tween divides by its speed to find its length.
    /// Register then sets the target and duration and hands the tween to TweenManager, which
    /// advances it from the next frame.
    /// </summary>
    internal static class TweenFactory
    {
        internal static TweenerCore<float, float, FloatOptions> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            TweenerCore<float, float, FloatOptions> tween = new TweenerCore<float, float, FloatOptions>();
            float start = 0f;
            tween.ReadStart = () => { start = getter(); };
            tween.Apply = f => setter(start + (endValue - start) * f);
            tween.Measure = () => Math.Abs(endValue - start);
            return Register(tween, target, duration);
        }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> tween = new TweenerCore<Vector3, Vector3, VectorOptions>();
            Vector3 start = new Vector3(0f, 0f, 0f);
            tween.ReadStart = () => { start = getter(); };
            tween.Apply = f =>
            {
                Vector3 value = new Vector3(
                    Lerp(start.x, endValue.x, f, snapping),
                    Lerp(start.y, endValue.y, f, snapping),
                    Lerp(start.z, endValue.z, f, snapping));
                setter(value);
            };
            tween.Measure = () => (endValue - start).magnitude;
            return Register(tween, target, duration);
        }

        internal static TweenerCore<Vector2, Vector2, VectorOptions> Vector2D(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration, bool snapping)
        {
            TweenerCore<Vector2, Vector2, VectorOptions> tween = new TweenerCore<Vector2, Vector2, VectorOptions>();
            Vector2 start = new Vector2(0f, 0f);
            tween.ReadStart = () => { start = getter(); };
            tween.Apply = f => setter(new Vector2(Lerp(start.x, endValue.x, f, snapping), Lerp(start.y, endValue.y, f, snapping)));
            tween.Measure = () => (endValue - start).magnitude;
            return Register(tween, target, duration);
        }

        /// <summary>Tweens one axis (0 x, 1 y, 2 z) of a vector; the other axes are read anew at every step.</summary>
        internal static TweenerCore<Vector3, Vector3, VectorOptions> Axis(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, int axis, float endValue, float duration, bool snapping)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> tween = new TweenerCore<Vector3, Vector3, VectorOptions>();
            float start = 0f;
            tween.ReadStart = () => { start = Component(getter(), axis); };
            tween.Apply = f =>
            {
                Vector3 value = getter();
                float v = Lerp(start, endValue, f, snapping);
                if (axis == 0)
                {
                    value.x = v;
                }
                else if (axis == 1)
                {
                    value.y = v;
                }
                else
                {
                    value.z = v;
                }
                setter(value);
            };
            tween.Measure = () => Math.Abs(endValue - start);
            return Register(tween, target, duration);
        }

        internal static TweenerCore<Color, Color, ColorOptions> Colour(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> tween = new TweenerCore<Color, Color, ColorOptions>();
            Color start = new Color(0f, 0f, 0f, 0f);
            tween.ReadStart = () => { start = getter(); };
            tween.Apply = f => setter(new Color(
                start.r + (endValue.r - start.r) * f,
                start.g + (endValue.g - start.g) * f,
                start.b + (endValue.b - start.b) * f,
                start.a + (endValue.a - start.a) * f));
            tween.Measure = () => { throw new NotImplementedException("Speed-based colour tweens are not simulated."); };
            return Register(tween, target, duration);
        }

        /// <summary>Tweens the alpha only; red, green and blue are read anew at every step.</summary>
        internal static TweenerCore<Color, Color, ColorOptions> Alpha(object target, DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> tween = new TweenerCore<Color, Color, ColorOptions>();
            float start = 0f;
            tween.ReadStart = () => { start = getter().a; };
            tween.Apply = f =>
            {
                Color value = getter();
                value.a = start + (endValue - start) * f;
                setter(value);
            };
            tween.Measure = () => Math.Abs(endValue - start);
            return Register(tween, target, duration);
        }

        /// <summary>Rotates through Euler angles from the start rotation's angles: Fast takes the
        /// shortest way on each axis, FastBeyond360 turns by end minus start.</summary>
        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotation(object target, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> tween = new TweenerCore<Quaternion, Vector3, QuaternionOptions>();
            Vector3 start = new Vector3(0f, 0f, 0f);
            Vector3 change = new Vector3(0f, 0f, 0f);
            tween.ReadStart = () =>
            {
                start = getter().eulerAngles;
                change = endValue - start;
                if (mode == RotateMode.Fast)
                {
                    change = new Vector3(ShortestTurn(change.x), ShortestTurn(change.y), ShortestTurn(change.z));
                }
            };
            tween.Apply = f => setter(Quaternion.Euler(start + change * f));
            tween.Measure = () => change.magnitude;
            return Register(tween, target, duration);
        }

        /// <summary>Shakes a vector around its start value in the plane of the game (x and y, or only z
        /// for a rotation): vibrato points a second, each turned about 180 degrees (give or take
        /// randomness) from the last, strength fading to nothing when fadeOut; it ends at the start value.</summary>
        internal static Tweener Shake(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut, bool zOnly)
        {
            TweenerCore<Vector3, Vector3[], VectorOptions> tween = new TweenerCore<Vector3, Vector3[], VectorOptions>();
            Vector3 start = new Vector3(0f, 0f, 0f);
            Vector3[] offsets = null;
            tween.ReadStart = () =>
            {
                start = getter();
                int count = Math.Max(2, (int)(vibrato * duration));
                offsets = new Vector3[count];
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 0; i < count - 1; i++)
                {
                    float power = fadeOut ? strength * (count - 1 - i) / (count - 1) : strength;
                    float radians = angle * (float)Math.PI / 180f;
                    float x = (float)Math.Cos(radians) * power;
                    float y = (float)Math.Sin(radians) * power;
                    offsets[i] = zOnly ? new Vector3(0f, 0f, x) : new Vector3(x, y, 0f);
                    angle = angle + 180f + UnityEngine.Random.Range(-randomness, randomness);
                }
                offsets[count - 1] = new Vector3(0f, 0f, 0f);
            };
            tween.Apply = f =>
            {
                f = Math.Min(Math.Max(f, 0f), 1f);
                float segment = f * offsets.Length;
                int index = Math.Min((int)segment, offsets.Length - 1);
                Vector3 from = index == 0 ? new Vector3(0f, 0f, 0f) : offsets[index - 1];
                Vector3 offset = from + (offsets[index] - from) * (segment - index);
                if (f >= 1f)
                {
                    offset = new Vector3(0f, 0f, 0f);
                }
                Vector3 value = start + offset;
                if (snapping)
                {
                    value = new Vector3(Round(value.x), Round(value.y), Round(value.z));
                }
                setter(value);
            };
            tween.Measure = () => { throw new NotImplementedException("Speed-based shakes are not simulated."); };
            return Register(tween, target, duration);
        }

        private static T Register<T>(T tween, object target, float duration) where T : Tween
        {
            tween.Target = target;
            tween.Duration = duration;
            TweenManager.Add(tween);
            return tween;
        }

        private static float Lerp(float start, float end, float f, bool snapping)
        {
            float value = start + (end - start) * f;
            return snapping ? Round(value) : value;
        }

        private static float Round(float value)
        {
            return (float)Math.Round(value);
        }

        private static float Component(Vector3 vector, int axis)
        {
            if (axis == 0)
            {
                return vector.x;
            }
            return axis == 1 ? vector.y : vector.z;
        }

        /// <summary>The same turn brought into -180..180 degrees.</summary>
        private static float ShortestTurn(float degrees)
        {
            float turn = degrees % 360f;
            if (turn > 180f)
            {
                turn -= 360f;
            }
            else if (turn < -180f)
            {
                turn += 360f;
            }
            return turn;
        }
    }
}
