/*
 * Measures time since StartNew without allocating, and never stops, so each read covers the span
 * from the start to now. It records a high-resolution timestamp and the UTC wall clock, recomputes
 * both on every read, and uses the wall clock when the timestamp result is negative or more than a
 * minute ahead.
 */
using System;
using System.Diagnostics;
using System.Runtime;

namespace Foundation.Common
{
    [DebuggerDisplay("Elapsed = {" + nameof(Elapsed) + "}")]
    public readonly struct ValueStopwatch
    {
        /// <summary>
        /// Converts Stopwatch ticks to TimeSpan ticks. A Frequency of 10,000,000 gives 1.0, and
        /// 3,000,000 gives about 3.33.
        /// </summary>
        private static readonly double TimestampToTicks = TimeSpan.TicksPerSecond / (double)System.Diagnostics.Stopwatch.Frequency;

        private readonly long StartTimestamp;

        private readonly long StartTicks;

        private ValueStopwatch(long startTimestamp, long startTicks)
        {
            StartTimestamp = startTimestamp;
            StartTicks = startTicks;
        }

        public TimeSpan Elapsed => new TimeSpan(GetElapsedTicks());

        /// <summary>
        /// Integer division truncates, so 15,999 ticks reads as 1 ms. Each property reads both
        /// clocks again.
        /// </summary>
        public long ElapsedMilliseconds => GetElapsedTicks() / TimeSpan.TicksPerMillisecond;

        public long ElapsedTicks => GetElapsedTicks();

        public static ValueStopwatch StartNew()
        {
            return new ValueStopwatch(System.Diagnostics.Stopwatch.GetTimestamp(), DateTime.UtcNow.Ticks);
        }

        private long GetElapsedTicks()
        {
            var frequencyTicks = (long)(TimestampToTicks * (System.Diagnostics.Stopwatch.GetTimestamp() - StartTimestamp));
            var estimatedTicks = DateTime.UtcNow.Ticks - StartTicks;

            // If the timestamp says 90 s and the wall clock says 20 s, the 70 s gap exceeds a
            // minute, so 20 s is used. A non-positive wall-clock estimate never triggers the
            // switch.
            if (frequencyTicks < 0 || (estimatedTicks > 0 && frequencyTicks - estimatedTicks > TimeSpan.TicksPerMinute))
            {
                frequencyTicks = estimatedTicks;
            }

            // If both clocks went backwards, this clamps the result to zero rather than a negative
            // TimeSpan.
            frequencyTicks = Math.Max(frequencyTicks, 0);
            return frequencyTicks;
        }
    }
}
