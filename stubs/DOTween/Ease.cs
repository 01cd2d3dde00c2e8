// Stand-in for DOTween's Ease enum (DOTween's numbers) and its easing curves: served by no registry.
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

        // Maps the time fraction (0..1) to the progress (0..1); Out and InOut mirror the In curve.
        public static float Evaluate(Ease ease, float time)
        {
            double t = time;
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease < Ease.InSine || ease > Ease.InOutFlash) return time;
            // The Flash eases swing five times between start and end, ending at the end.
            if (ease >= Ease.Flash) return (float)Math.Abs(Math.Sin(t * Math.PI * 2.5));
            int kind = ease - Ease.InSine;
            Ease inEase = Ease.InSine + kind / 3 * 3;
            switch (kind % 3)
            {
                case 0: return (float)In(inEase, t, false);
                case 1: return (float)(1 - In(inEase, 1 - t, false));
                default: return (float)(t < 0.5 ? In(inEase, 2 * t, true) / 2 : 1 - In(inEase, 2 - 2 * t, true) / 2);
            }
        }

        // The In curves; the InOut eases use a wider elastic period and a stronger back overshoot.
        private static double In(Ease ease, double t, bool inOut)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - Math.Cos(t * Math.PI / 2);
                case Ease.InExpo: return t <= 0 ? 0 : Math.Pow(2, 10 * t - 10);
                case Ease.InCirc: return 1 - Math.Sqrt(1 - t * t);
                case Ease.InElastic:
                    double period = inOut ? 4.5 : 3;
                    if (t <= 0 || t >= 1) return t;
                    return -Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10 - period / 4) * 2 * Math.PI / period);
                case Ease.InBack:
                    double c = inOut ? Back * 1.525 : Back;
                    return (c + 1) * t * t * t - c * t * t;
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                default: return Math.Pow(t, (ease - Ease.InSine) / 3 + 1); // InQuad to InQuint: t to the power 2 to 5.
            }
        }

        private static double OutBounce(double t)
        {
            const double n = 7.5625, d = 2.75;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5 / d) * t + 0.75;
            if (t < 2.5 / d) return n * (t -= 2.25 / d) * t + 0.9375;
            return n * (t -= 2.625 / d) * t + 0.984375;
        }
    }
}
