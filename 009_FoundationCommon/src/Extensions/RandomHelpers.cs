/*
 * Hands out random numbers from a Random instance per thread, since Random must not be shared
 * across threads. Each thread's instance takes its seed from one shared generator, so threads that
 * start together still get different sequences.
 */
using System;
using System.Threading;

namespace Foundation.Common.Extensions
{
    public static class RandomHelpers
    {
        private static readonly Random SeedGenerator = new Random();
        private static readonly ThreadLocal<Random> RandomGenerator;

        public static long Next(long max)
        {
            // A max of zero or less returns 0, so there is no modulo by zero.
            if (max <= 0)
            {
                return 0;
            }

            byte[] buffer = new byte[sizeof(long)];
            RandomGenerator.Value.NextBytes(buffer);
            // Eight random bytes make a long, which is made non-negative and reduced into the
            // range 0 to max - 1.
            return Math.Abs(BitConverter.ToInt64(buffer, 0))
                % max;
        }

        public static int Next(int maxValue) => RandomGenerator.Value.Next(maxValue);

        public static int Next(int minValue, int maxValue) => RandomGenerator.Value.Next(minValue, maxValue);

        static RandomHelpers()
        {
            RandomGenerator = new ThreadLocal<Random>(() =>
            {
                // The lock is needed because the shared seed generator can be called from several
                // threads at once.
                lock (SeedGenerator)
                {
                    return new Random(SeedGenerator.Next());
                }
            });
        }
    }
}
