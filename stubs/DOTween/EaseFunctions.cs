// Stand-in for DOTween's ease equations: Robert Penner's easing formulas on a normalized time
// (0..1), giving the fraction of the way from start to end value (Back and Elastic overshoot).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Evaluate maps each Ease to its formula and hands Back, Bounce and Elastic to helpers. The
    /// Back overshoot is fixed at 1.70158 here, whereas DOTween takes it from SetEase's overshoot
    /// argument or from its global default.
    /// </summary>
    internal static class EaseFunctions
    {
        private const float BackOvershoot = 1.70158f;
        private const float HalfPi = (float)(Math.PI / 2);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutQuad:
                    if (t < 0.5f)
                    {
                        return 2f * t * t;
                    }
                    return -1f + (4f - 2f * t) * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.InOutCubic:
                    if (t < 0.5f)
                    {
                        return 4f * t * t * t;
                    }
                    t = 2f * t - 2f;
                    return 0.5f * t * t * t + 1f;
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutQuart:
                    t -= 1f;
                    return 1f - t * t * t * t;
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
                case Ease.InOutBack:
                    return InOutBack(t);
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.OutElastic:
                    return OutElastic(t);
                default:
                    // An Ease value outside these cases throws here, whereas DOTween evaluates
                    // every value of its own Ease enum.
                    throw new NotImplementedException("Ease " + ease + " is not simulated.");
            }
        }

        private static float InOutBack(float t)
        {
            float s = BackOvershoot * 1.525f;
            t *= 2f;
            if (t < 1f)
            {
                return 0.5f * (t * t * ((s + 1f) * t - s));
            }
            t -= 2f;
            return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        /// <summary>Penner's out-elastic with amplitude 1 and period 0.3.</summary>
        private static float OutElastic(float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            const float period = 0.3f;
            const float shift = period / 4f;
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - shift) * (2 * Math.PI) / period)) + 1f;
        }
    }
}
