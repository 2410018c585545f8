// Stand-in for the DOTween library (not available here), written from the game's calls: the ease curves, from
// time fraction (0 to 1) to value fraction, with the usual Penner formulas and the library's defaults (Unset is
// OutQuad, Back overshoots by 1.70158).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Maps a time fraction to an eased value fraction through one switch over the ease kinds,
    /// passing the power, elastic and bounce families to shared helpers.
    /// </summary>
    internal static class Curves
    {
        /// <summary>
        /// Every Back ease uses this fixed overshoot, while the library lets SetEase pass its own.
        /// </summary>
        private const double Overshoot = 1.70158;

        internal static float Evaluate(Ease ease, float time)
        {
            double t = time;
            switch (ease)
            {
                case Ease.Linear: return time;
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.InQuad: return In(t, 2);
                case Ease.Unset:
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return time <= 0 ? 0f : 1f;
                    return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, 10 - 20 * t)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return (float)(t < 0.5 ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2 : (Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1) / 2);
                case Ease.InElastic: return Elastic(t, 0.3, true);
                case Ease.OutElastic: return Elastic(t, 0.3, false);
                case Ease.InOutElastic:
                    return t < 0.5 ? Elastic(2 * t, 0.45, true) / 2 : Elastic(2 * t - 1, 0.45, false) / 2 + 0.5f;
                case Ease.InBack: return (float)(t * t * ((Overshoot + 1) * t - Overshoot));
                case Ease.OutBack: return (float)((t - 1) * (t - 1) * ((Overshoot + 1) * (t - 1) + Overshoot) + 1);
                case Ease.InOutBack:
                {
                    double s = Overshoot * 1.525;
                    if (t < 0.5) return (float)(2 * t * t * ((s + 1) * 2 * t - s));
                    double u = 2 * t - 2;
                    return (float)((u * u * ((s + 1) * u + s) + 2) / 2);
                }
                case Ease.InBounce: return 1f - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5 ? (1f - Bounce(1 - 2 * t)) / 2 : Bounce(2 * t - 1) / 2 + 0.5f;
                // The flash eases make as many flashes as the overshoot counts; the game keeps the default
                // overshoot, whose whole part is one flash: a single trip from start to end, eased per kind.
                case Ease.Flash: return time;
                case Ease.InFlash: return In(t, 2);
                case Ease.OutFlash: return Out(t, 2);
                case Ease.InOutFlash: return InOut(t, 2);
                case Ease.INTERNAL_Zero: return 1f;
                // INTERNAL_Custom falls through to here and runs linear, while the library
                // evaluates the custom curve or function given to SetEase.
                default: return time;
            }
        }

        private static float In(double t, int power)
        {
            return (float)Math.Pow(t, power);
        }

        private static float Out(double t, int power)
        {
            return (float)(1 - Math.Pow(1 - t, power));
        }

        private static float InOut(double t, int power)
        {
            return (float)(t < 0.5 ? Math.Pow(2, power - 1) * Math.Pow(t, power) : 1 - Math.Pow(2 - 2 * t, power) / 2);
        }

        private static float Elastic(double t, double period, bool easeIn)
        {
            if (t <= 0 || t >= 1) return t <= 0 ? 0f : 1f;
            double s = period / 4;
            if (easeIn) return (float)(-Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - s) * 2 * Math.PI / period));
            return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - s) * 2 * Math.PI / period) + 1);
        }

        private static float Bounce(double t)
        {
            const double k = 7.5625, d = 2.75;
            if (t < 1 / d) return (float)(k * t * t);
            if (t < 2 / d) return (float)(k * Math.Pow(t - 1.5 / d, 2) + 0.75);
            if (t < 2.5 / d) return (float)(k * Math.Pow(t - 2.25 / d, 2) + 0.9375);
            return (float)(k * Math.Pow(t - 2.625 / d, 2) + 0.984375);
        }
    }
}
