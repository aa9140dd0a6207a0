// Stand-in for Unity's Random (UnityEngine): one seeded System.Random behind Unity's ranges.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run repeats the same numbers; Unity instead seeds from an
        /// arbitrary value, such as the clock.
        /// </summary>
        private static System.Random generator = new System.Random(0);

        internal static void Reset(int seed)
        {
            generator = new System.Random(seed);
        }

        // A float in [0, 1], both ends included.
        public static float value => (float)(generator.Next(0, 16777217) / 16777216.0);

        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
                    if (p.x * p.x + p.y * p.y + p.z * p.z <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
