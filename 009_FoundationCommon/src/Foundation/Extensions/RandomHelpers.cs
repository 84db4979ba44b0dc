/*
 * Hands out random numbers from one Random per thread, since a shared Random is not thread-safe.
 */
namespace Foundation.Extensions;

using System;
using System.Threading;

public static class RandomHelpers
{
    static readonly Random RandomSeedGenerator = new Random();
    /// <summary>
    /// Each thread's Random is seeded from a shared generator under a lock, so threads that start
    /// together get different seeds.
    /// </summary>
    static readonly ThreadLocal<Random> ThreadSafeRandom = new ThreadLocal<Random>(() =>
    {
        lock (RandomSeedGenerator)
        {
            return new Random(RandomSeedGenerator.Next());
        }
    });

    public static long Next(long max)
    {
        if (max <= 0)
        {
            return 0;
        }

        // Eight random bytes become a long, whose absolute value is reduced modulo max; for
        // example, max 10 yields 0 through 9.
        byte[] randomInt = new byte[8];

        ThreadSafeRandom.Value.NextBytes(randomInt);
        long result = Math.Abs(BitConverter.ToInt64(randomInt, 0));

        return result % max;
    }

    public static int Next(int maxValue)
    {
        return ThreadSafeRandom.Value.Next(maxValue);
    }

    public static int Next(int minValue, int maxValue)
    {
        return ThreadSafeRandom.Value.Next(minValue, maxValue);
    }

}
