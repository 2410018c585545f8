// Stand-in for the DOTween library (not available here), written from the game's calls: how each tweened value
// type finds its end, interpolates and measures its distance (for speed-based tweens).
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal static class Values
    {
        internal sealed class Ops<T>
        {
            internal readonly Func<T, T, bool, T> End;    // start, end value, relative: where the first loop ends
            internal readonly Func<T, T, float, T> Lerp;  // unclamped, so incremental loops go on past the end
            internal readonly Func<T, T, float> Distance;

            internal Ops(Func<T, T, T> add, Func<T, T, float, T> lerp, Func<T, T, float> distance)
                : this((s, e, relative) => relative ? add(s, e) : e, lerp, distance)
            {
            }

            internal Ops(Func<T, T, bool, T> end, Func<T, T, float, T> lerp, Func<T, T, float> distance)
            {
                End = end;
                Lerp = lerp;
                Distance = distance;
            }
        }

        internal static readonly Ops<float> Floats = new Ops<float>((a, b) => a + b, (a, b, t) => a + (b - a) * t, (a, b) => Math.Abs(b - a));

        internal static readonly Ops<int> Ints = new Ops<int>((a, b) => a + b, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => Math.Abs(b - a));

        internal static readonly Ops<Vector2> Vector2s = new Ops<Vector2>((a, b) => a + b, (a, b, t) => a + (b - a) * t, (a, b) => (b - a).magnitude);

        internal static readonly Ops<Vector3> Vector3s = new Ops<Vector3>((a, b) => a + b, (a, b, t) => a + (b - a) * t, (a, b) => (b - a).magnitude);

        internal static readonly Ops<Color> Colors = new Ops<Color>(
            (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
            (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
            (a, b) => (float)Math.Sqrt((b.r - a.r) * (b.r - a.r) + (b.g - a.g) * (b.g - a.g) + (b.b - a.b) * (b.b - a.b) + (b.a - a.a) * (b.a - a.a)));

        // Rotations tween Euler angles. Relative ends add to the start; Fast takes the short way to the end (never
        // past 360 degrees); FastBeyond360 turns by the whole difference of the angles.
        internal static readonly Ops<Vector3> EulerFast = new Ops<Vector3>(
            (s, e, relative) => relative ? s + e : s + new Vector3(Shortest(e.x - s.x), Shortest(e.y - s.y), Shortest(e.z - s.z)),
            Vector3s.Lerp, Vector3s.Distance);

        internal static readonly Ops<Vector3> EulerBeyond360 = new Ops<Vector3>((s, e, relative) => relative ? s + e : e, Vector3s.Lerp, Vector3s.Distance);

        // An angle difference brought into (-180, 180].
        private static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta <= -180f) delta += 360f;
            return delta;
        }
    }
}
