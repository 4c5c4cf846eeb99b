// Stand-in for DOTween (DG.Tweening): the offsets of shake and punch tweens over their course.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class Offsets
    {
        static readonly System.Random random = new System.Random();

        // A run of random offsets, one per shake, each turned about 180 degrees (give or take randomness)
        // from the last; zero at both ends, smaller towards the end when fadeOut is set.
        internal sealed class Shake
        {
            readonly Vector3[] points;

            internal Shake(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
            {
                int n = Math.Max(2, (int)Math.Round(vibrato * duration));
                points = new Vector3[n + 1];
                points[0] = Vector3.zero;
                points[n] = Vector3.zero;
                double angle = random.NextDouble() * 360.0;
                for (int i = 1; i < n; i++)
                {
                    angle += 180.0 + (random.NextDouble() * 2.0 - 1.0) * randomness;
                    double rad = angle * Math.PI / 180.0;
                    float fade = fadeOut ? 1f - (float)i / n : 1f;
                    float z = (float)(random.NextDouble() * 2.0 - 1.0);
                    points[i] = new Vector3((float)Math.Cos(rad) * strength.x * fade,
                        (float)Math.Sin(rad) * strength.y * fade, z * strength.z * fade);
                }
            }

            internal Vector3 At(float p)
            {
                int n = points.Length - 1;
                if (p <= 0f) return points[0];
                if (p >= 1f) return points[n];
                float f = p * n;
                int k = Math.Min((int)f, n - 1);
                return Values.Lerp(points[k], points[k + 1], f - k);
            }
        }

        // An oscillation towards punch that dies out at the end; swings the other way are scaled by elasticity.
        internal static Vector3 Punch(Vector3 punch, float p, int vibrato, float elasticity)
        {
            if (p <= 0f || p >= 1f) return Vector3.zero;
            float s = (float)Math.Sin(p * Math.Max(1, vibrato) * Math.PI) * (1f - p);
            if (s < 0f) s *= elasticity;
            return new Vector3(punch.x * s, punch.y * s, punch.z * s);
        }
    }
}
