// Stand-in for Unity's UnityEngine.Random: Range with an exclusive int maximum and an inclusive float maximum.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// A number from min up to max - 1 (min when max is not above min).
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : System.Random.Shared.Next(min, max);
        }

        /// <summary>
        /// A number from min to max, both included.
        /// </summary>
        public static float Range(float min, float max)
        {
            if (max <= min)
            {
                return min;
            }
            // NextDouble never gives 1, so the last step is stretched to reach max.
            const int steps = 1 << 24;
            double t = System.Random.Shared.Next(0, steps + 1) / (double)steps;
            return (float)(min + (max - min) * t);
        }
    }
}
