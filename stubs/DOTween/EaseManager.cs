// Stand-in for DOTween's easings (Robert Penner's formulas) and easing by an AnimationCurve.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class EaseManager
    {
        internal static float Evaluate(Ease ease, float t, float s)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.OutCubic: return (float)(1 - Math.Pow(1 - x, 3));
                case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
                case Ease.OutQuint: return (float)(1 - Math.Pow(1 - x, 5));
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InBack: return (float)(x * x * ((s + 1) * x - s));
                case Ease.OutBack: return (float)((x - 1) * (x - 1) * ((s + 1) * (x - 1) + s) + 1);
                default: return (float)(1 - (1 - x) * (1 - x));   // OutQuad, DOTween's default ease
            }
        }

        // A curve with no keys (an unset serialized curve) eases linearly.
        internal static float Evaluate(AnimationCurve curve, float t)
        {
            if (curve == null || curve.keys == null || curve.keys.Length == 0) return t;
            return curve.Evaluate(t * curve.keys[curve.keys.Length - 1].time);
        }
    }
}
