// Stand-in for DOTween's Ease enum and its easing curves: DOTween is served by no registry. The numbers are
// DOTween's (callers cast ints); the curves are the standard easing equations.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash
    }

    internal static class EaseCurve
    {
        private const double Back = 1.70158;
        private const int FlashSegments = 5;

        // Maps the time fraction t (0..1) to the progress (0 at the start, 1 at the end).
        public static float Evaluate(Ease ease, float time)
        {
            double t = time;
            switch (ease)
            {
                case Ease.Unset:
                case Ease.OutQuad: return (float)Out(t, 2);
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.InQuad: return (float)Math.Pow(t, 2);
                case Ease.InOutQuad: return (float)InOut(t, 2);
                case Ease.InCubic: return (float)Math.Pow(t, 3);
                case Ease.OutCubic: return (float)Out(t, 3);
                case Ease.InOutCubic: return (float)InOut(t, 3);
                case Ease.InQuart: return (float)Math.Pow(t, 4);
                case Ease.OutQuart: return (float)Out(t, 4);
                case Ease.InOutQuart: return (float)InOut(t, 4);
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.OutQuint: return (float)Out(t, 5);
                case Ease.InOutQuint: return (float)InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return (float)t;
                    return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return (float)(t < 0.5 ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2);
                case Ease.InElastic:
                    if (t <= 0 || t >= 1) return (float)t;
                    return (float)(-Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * 2 * Math.PI / 3));
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return (float)t;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * 2 * Math.PI / 3) + 1);
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1) return (float)t;
                    double s = Math.Sin((20 * t - 11.125) * 2 * Math.PI / 4.5);
                    return (float)(t < 0.5 ? -Math.Pow(2, 20 * t - 10) * s / 2 : Math.Pow(2, -20 * t + 10) * s / 2 + 1);
                case Ease.InBack: return (float)((Back + 1) * t * t * t - Back * t * t);
                case Ease.OutBack: return (float)(1 + (Back + 1) * Math.Pow(t - 1, 3) + Back * Math.Pow(t - 1, 2));
                case Ease.InOutBack:
                    double c = Back * 1.525;
                    return (float)(t < 0.5
                        ? Math.Pow(2 * t, 2) * ((c + 1) * 2 * t - c) / 2
                        : (Math.Pow(2 * t - 2, 2) * ((c + 1) * (2 * t - 2) + c) + 2) / 2);
                case Ease.InBounce: return (float)(1 - OutBounce(1 - t));
                case Ease.OutBounce: return (float)OutBounce(t);
                case Ease.InOutBounce: return (float)(t < 0.5 ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2);
                // The Flash family swings between start and end (a triangle wave of an odd number of strokes,
                // ending at the end): evenly, speeding up (In), slowing down (Out), or both (InOut).
                case Ease.Flash: return (float)Flash(t);
                case Ease.InFlash: return (float)Flash(t * t);
                case Ease.OutFlash: return (float)Flash(Out(t, 2));
                case Ease.InOutFlash: return (float)Flash(InOut(t, 2));
                default: return time;
            }
        }

        private static double Out(double t, int power)
        {
            return 1 - Math.Pow(1 - t, power);
        }

        private static double InOut(double t, int power)
        {
            return t < 0.5 ? Math.Pow(2, power - 1) * Math.Pow(t, power) : 1 - Math.Pow(-2 * t + 2, power) / 2;
        }

        private static double OutBounce(double t)
        {
            const double n = 7.5625, d = 2.75;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5 / d) * t + 0.75;
            if (t < 2.5 / d) return n * (t -= 2.25 / d) * t + 0.9375;
            return n * (t -= 2.625 / d) * t + 0.984375;
        }

        private static double Flash(double t)
        {
            double x = t * FlashSegments;
            int stroke = Math.Min((int)x, FlashSegments - 1);
            double f = x - stroke;
            return stroke % 2 == 0 ? f : 1 - f;
        }
    }
}
