// Stand-in for Unity's Random (UnityEngine is not available here): a seedable System.Random behind Unity's rules, written from the game's calls.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _generator = new System.Random();

        public static void InitState(int seed)
        {
            _generator = new System.Random(seed);
        }

        // 0 to 1, both ends included.
        public static float value => (float)(_generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1));

        // min included, max excluded; with the bounds reversed the result is in (max, min].
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + _generator.NextInt64((long)max - min));
            }
            if (min > max)
            {
                return (int)(min - _generator.NextInt64((long)min - max));
            }
            return min;
        }

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = _generator.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(value);
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
