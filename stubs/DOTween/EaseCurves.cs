// Stand-in for DOTween (DG.Tweening): the easing curves of the Ease values the game uses.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        // p is the elapsed fraction 0..1; the result is the eased fraction.
        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutQuad: return 1f - (1f - p) * (1f - p);
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: return 1f - Pow(1f - p, 3);
                case Ease.InQuint: return Pow(p, 5);
                case Ease.OutQuint: return 1f - Pow(1f - p, 5);
                case Ease.InExpo: return p <= 0f ? 0f : (float)Math.Pow(2, 10 * (p - 1f));
                case Ease.OutExpo: return p >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * p);
                case Ease.OutElastic: return OutElastic(p);
                case Ease.OutBounce: return OutBounce(p);
            }
            return p;
        }

        static float Pow(float v, int n)
        {
            float r = 1f;
            for (int i = 0; i < n; i++) r *= v;
            return r;
        }

        static float OutElastic(float p)
        {
            if (p <= 0f) return 0f;
            if (p >= 1f) return 1f;
            // This stub fixes the elastic period at 0.3, while DOTween lets SetEase pass a period
            // for elastic eases.
            const float period = 0.3f;
            const float shift = period / 4f;
            return (float)(Math.Pow(2, -10 * p) * Math.Sin((p - shift) * (2 * Math.PI) / period)) + 1f;
        }

        static float OutBounce(float p)
        {
            const float k = 7.5625f;
            if (p < 1f / 2.75f) return k * p * p;
            if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return k * p * p + 0.75f; }
            if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return k * p * p + 0.9375f; }
            p -= 2.625f / 2.75f;
            return k * p * p + 0.984375f;
        }
    }
}
