/*
 * Hands out random numbers from per-thread Random instances, each seeded by one shared Random
 * under a lock, since Random is not thread-safe.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Foundation.Extensions;

public static class RandomHelpers
{
    private static readonly Random Randomizer = new Random();
    private static readonly ThreadLocal<Random> RandomNumberGenerator = new ThreadLocal<Random>(() =>
    {
        lock (Randomizer)
        {
            return new Random(Randomizer.Next());
        }
    });

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static long Next(long max)
    {
        // A non-positive max yields 0 rather than throwing.
        if (max <= 0)
        {
            return 0;
        }

        var data = new byte[8];

        RandomNumberGenerator.Value.NextBytes(data);

        // The random 64-bit value is made non-negative and then reduced modulo max, giving a
        // result from 0 to max - 1.
        return Math.Abs(BitConverter.ToInt64(data, 0)) % max;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int Next(int maxValue)
    {
        return RandomNumberGenerator.Value.Next(maxValue);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static int Next(int minValue, int maxValue)
    {
        return RandomNumberGenerator.Value.Next(minValue, maxValue);
    }
}
