// Stand-in for DOTween's ShortcutExtensions: the DO... tweens on Unity objects. Each targets its
// object (so it stops once the object is destroyed) and reads its start value when it starts.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut hands TweenFactory its target together with a getter and a setter on one
    /// property. The X, Y and Z variants pass 0, 1 or 2 to TweenFactory.Axis, and DOScale with a
    /// float scales all three axes alike.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
        {
            // endValue is passed on as given, whereas DOTween's DOFade on an AudioSource first
            // clamps it to 0..1.
            return TweenFactory.Float(target, () => target.volume, x => target.volume = x, endValue, duration);
        }

        public static TweenerCore<float, float, FloatOptions> DOSetFloat(this AudioMixer target, string floatName, float endValue, float duration)
        {
            DOGetter<float> getter = () =>
            {
                float value;
                target.GetFloat(floatName, out value);
                return value;
            };
            return TweenFactory.Float(target, getter, x => target.SetFloat(floatName, x), endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return TweenFactory.Colour(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenFactory.Alpha(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector2D(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector(target, () => target.position, x => target.position = x, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Axis(target, () => target.position, x => target.position = x, 0, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Axis(target, () => target.position, x => target.position = x, 1, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Axis(target, () => target.position, x => target.position = x, 2, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Vector(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Axis(target, () => target.localPosition, x => target.localPosition = x, 0, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenFactory.Axis(target, () => target.localPosition, x => target.localPosition = x, 1, endValue, duration, snapping);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenFactory.Rotation(target, () => target.rotation, x => target.rotation = x, endValue, duration, mode);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenFactory.Rotation(target, () => target.localRotation, x => target.localRotation = x, endValue, duration, mode);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenFactory.Vector(target, () => target.localScale, x => target.localScale = x, endValue, duration, false);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Shakes the local position on x and y and ends where it began.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return TweenFactory.Shake(target, () => target.localPosition, x => target.localPosition = x, duration, strength, vibrato, randomness, snapping, fadeOut, false);
        }

        /// <summary>Shakes the local rotation about z (degrees) and ends where it began.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            // Only z is shaken here, read through localRotation.eulerAngles, whereas DOTween's
            // DOShakeRotation with a float strength shakes all three axes by that strength.
            return TweenFactory.Shake(target, () => target.localRotation.eulerAngles, x => target.localRotation = Quaternion.Euler(x), duration, strength, vibrato, randomness, false, fadeOut, true);
        }
    }
}
