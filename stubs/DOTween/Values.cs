// Stand-in for DOTween (DG.Tweening): interpolation and offset arithmetic for the tweened value types.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class Values
    {
        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        internal static float Add(float a, float b) { return a + b; }

        internal static int Lerp(int a, int b, float t) { return (int)Math.Round(a + (b - a) * (double)t); }
        internal static int Add(int a, int b) { return a + b; }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
        }
        internal static Vector2 Add(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }
        internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }
        internal static Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }

        internal static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }

        internal static Vector2 Snap(Vector2 v, bool snapping)
        {
            return snapping ? new Vector2(Snap(v.x, true), Snap(v.y, true)) : v;
        }

        internal static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
        }

        // The end angles taken the short way round from the start angles (each axis within 180 degrees).
        internal static Vector3 ShortestAngles(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + Delta(start.x, end.x), start.y + Delta(start.y, end.y), start.z + Delta(start.z, end.z));
        }

        static float Delta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }
}
