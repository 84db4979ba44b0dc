using System;
using System.Globalization;
using System.Threading;
using Foundation.Annotations;

namespace Foundation.Common
{
    /// <summary>
    /// Measures the size, in number of bytes.
    /// </summary>
    [Serializable]
    public readonly struct Bytes : IEquatable<Bytes>, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Gets a zero bytes value (empty).
        /// </summary>
        public static readonly Bytes Zero = new(0);

        private Bytes(long bytes)
        {
            // Negative counts are rejected here. Since the implicit conversion from long goes
            // through this constructor, assigning a negative long to Bytes runs the same check.
            Check.InRange(ref bytes, 0, long.MaxValue, nameof(bytes));
            Count = bytes;
        }

        /// <summary>
        /// This is the deserialization constructor. It reads the field straight back and does not
        /// go through the range check above. The key must stay the same as the one written in
        /// GetObjectData.
        /// </summary>
        private Bytes(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            => Count = serializationInfo.GetInt64(nameof(Count));

        /// <summary>
        /// Gets the number of bytes.
        /// </summary>
        public long Count { get; }

        /// <summary>
        /// Converts a number of bytes into a <see cref="Bytes"/> value.
        /// </summary>
        /// <param name="bytes">Number of bytes to encapsulate.</param>
        /// <returns>Returns a new instance of <see cref="Bytes"/> structure.</returns>
        public static implicit operator Bytes(long bytes) => new(bytes);

        /// <summary>
        /// Converts a <see cref="Bytes"/> value into the number of bytes.
        /// </summary>
        /// <param name="bytes">The <see cref="Bytes"/> value to convert.</param>
        /// <returns>The number of bytes.</returns>
        public static implicit operator long(Bytes bytes) => bytes.Count;

        /// <summary>
        /// Equality operator.
        /// </summary>
        /// <param name="left">Left <see cref="Bytes"/> value.</param>
        /// <param name="right">Right <see cref="Bytes"/> value.</param>
        /// <returns>Returns true if <paramref name="left"/> value is equal to <paramref name="right"/> value, otherwise false.</returns>
        public static bool operator ==(Bytes left, Bytes right) => left.Equals(right);

        /// <summary>
        /// Inequality operator.
        /// </summary>
        /// <param name="left">Left <see cref="Bytes"/> value.</param>
        /// <param name="right">Right <see cref="Bytes"/> value.</param>
        /// <returns>Returns true if <paramref name="left"/> does not equal to <paramref name="right"/>, otherwise false.</returns>
        public static bool operator !=(Bytes left, Bytes right) => !left.Equals(right);

        /// <inheritdoc />
        public bool Equals(Bytes other) => Count == other.Count;

        /// <inheritdoc />
        public override bool Equals(object? obj) => obj is Bytes other && Equals(other);

        /// <inheritdoc />
        public override int GetHashCode() => Count.GetHashCode();

        /// <inheritdoc />
        public override string ToString() => Count.ToString(CultureInfo.CurrentCulture);

        /// <summary>
        /// This is implemented explicitly, so it is reached only through the ISerializable
        /// interface. The stored name must match what the deserialization constructor reads.
        /// </summary>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            => info.AddValue(nameof(Count), Count);
    }
}

namespace Foundation.Common
{
    /// <summary>
    /// Chrono utilities.
    /// </summary>
    public static partial class Chrono
    {
        /// <summary>
        /// ISO-8601 format with a precision of 100 nanoseconds.
        /// </summary>
        public const string Iso8601With100NanosecondsPrecision = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK";

        /// <summary>
        /// Gets a <see cref="DateTimeOffset"/> value that represents the Unix epoch.
        /// </summary>
        public static readonly DateTimeOffset UnixEpochOffsetUtc = DateTimeOffset.FromUnixTimeSeconds(0);

        /// <summary>
        /// Gets a <see cref="DateTime"/> value that represents the Unix epoch.
        /// </summary>
        /// <remarks>
        /// The value is a <see cref="DateTime"/> object that is initialized to the Unix epoch value (1970-01-01T00:00:00Z) and has <see cref="DateTimeKind.Utc"/>.
        /// </remarks>
        public static readonly DateTime UnixEpochUtc = UnixEpochOffsetUtc.UtcDateTime;

        /// <summary>
        /// Converts the specified time interval to its number of whole seconds.
        /// </summary>
        /// <param name="value">The time interval to convert.</param>
        /// <returns>The number of whole seconds in the time interval.</returns>
        public static long ToUnixTimeSeconds(this TimeSpan value) => value.Ticks / TimeSpan.TicksPerSecond;

        /// <summary>
        /// Converts the specified time interval to its number of whole milliseconds.
        /// </summary>
        /// <param name="value">The time interval to convert.</param>
        /// <returns>The number of whole milliseconds in the time interval.</returns>
        public static long ToUnixTimeMilliseconds(this TimeSpan value) => value.Ticks / TimeSpan.TicksPerMillisecond;

        /// <summary>
        /// Converts the specified date and time value to its equivalent Unix time value, in microseconds.
        /// </summary>
        /// <param name="value">The date and time value to convert.</param>
        /// <returns>The number of microseconds that have elapsed since 1970-01-01T00:00:00.000000Z.</returns>
        public static long ToUnixTimeMicroseconds(this DateTimeOffset value) => value.UtcDateTime.Ticks / (TimeSpan.TicksPerMillisecond / 1000) - 62135596800000000L;

        /// <summary>
        /// Converts a specified number of seconds to a <see cref="DateTimeOffset"/>, clamped to its range.
        /// </summary>
        /// <param name="seconds">A Unix time.</param>
        /// <param name="value">When this method returns, contains the equivalent of the <see cref="DateTimeOffset.ToUnixTimeSeconds"/> value.</param>
        /// <returns>Always true.</returns>
        public static bool TryFromUnixTimeSeconds(long seconds, out DateTimeOffset value)
        {
            // The bounds are the Unix seconds for DateTimeOffset.MinValue (year 1) and MaxValue
            // (end of year 9999). Values outside them are clamped rather than throwing, so this
            // method always returns true.
            value = seconds < -62135596800L ? DateTimeOffset.MinValue
                : seconds > 253402300799L ? DateTimeOffset.MaxValue
                : DateTimeOffset.FromUnixTimeSeconds(seconds);
            return true;
        }

        /// <summary>
        /// Converts a specified number of milliseconds to a <see cref="DateTimeOffset"/>, clamped to its range.
        /// </summary>
        /// <param name="milliseconds">A Unix time.</param>
        /// <param name="value">When this method returns, contains the equivalent of the <see cref="DateTimeOffset.ToUnixTimeMilliseconds"/> value.</param>
        /// <returns>Always true.</returns>
        public static bool TryFromUnixTimeMilliseconds(long milliseconds, out DateTimeOffset value)
        {
            // These are the same bounds in milliseconds. 253402300799999 is the last millisecond
            // of year 9999, and anything beyond it maps to MaxValue.
            value = milliseconds < -62135596800000L ? DateTimeOffset.MinValue
                : milliseconds > 253402300799999L ? DateTimeOffset.MaxValue
                : DateTimeOffset.FromUnixTimeMilliseconds(milliseconds);
            return true;
        }

        /// <summary>
        /// Returns the date and time in ISO-8601 format of this instance.
        /// </summary>
        /// <param name="value">A <see cref="DateTimeOffset"/> value.</param>
        /// <returns>The date and time ISO-8601 format of this instance.</returns>
        public static string ToIso8601(this DateTimeOffset value)
            => value.ToString(Iso8601With100NanosecondsPrecision, CultureInfo.InvariantCulture);

        /// <summary>
        /// Converts the specified string representation of a date and time to its DateTimeOffset equivalent.
        /// </summary>
        /// <param name="value">A string containing a date and time to convert.</param>
        /// <param name="time">When this method returns, contains the DateTimeOffset value equivalent to the date and time contained in <paramref name="value"/>.</param>
        /// <returns>True if the <paramref name="value"/> argument was converted successfully; otherwise, False.</returns>
        public static bool TryParseIso8601Utc(string value, out DateTimeOffset time)
            => DateTimeOffset.TryParseExact(value, Iso8601With100NanosecondsPrecision, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out time);
    }
}

namespace Foundation.Common
{
    /// <summary>
    /// Utility plumbing for implementing<see cref="ICloneable{T}"/>.
    /// </summary>
    public static class CloneableExtensions
    {
        /// <summary>
        /// Copies this object to another of the same type.
        /// </summary>
        /// <typeparam name="T">Item type being cloned.</typeparam>
        /// <param name="cloneable">Item to clone.</param>
        /// <returns>A copy of this object.</returns>
        public static T Clone<T>(this ICloneable<T> cloneable) where T : class, ICloneable<T>
        {
            // The null check runs before the interface call, so a null receiver gets a Check error
            // instead of a NullReferenceException.
            Check.NotNull(cloneable, nameof(cloneable));
            // This resolves to the interface member, not back to this extension, because instance
            // members take precedence over extension methods.
            return cloneable.Clone();
        }
    }
}

namespace Foundation.Common
{
    /// <summary>
    /// Debounces an action.
    /// The action will only run after a specific time has passed since the last call to <see cref="Invoke()"/>.
    /// </summary>
    public sealed class DebounceAction : IDisposable
    {
        /// <summary>
        /// The action and parameterAction fields are mutually exclusive. Callback relies on exactly
        /// one being non-null.
        /// </summary>
        private readonly Action? action;
        private readonly Action<int>? parameterAction;
        private readonly TimeSpan interval;

        private readonly System.Threading.Timer timer;
        /// <summary>
        /// This field is read and reset with Interlocked in Callback but incremented without it in
        /// Invoke.
        /// </summary>
        private int invocationRequestsCount;
        private bool disposed;

        private DebounceAction(Action action, TimeSpan interval)
        {
            this.action = action ?? throw new ArgumentNullException(nameof(action));
            this.interval = interval;
            // The timer is created disarmed. Nothing fires until the first Invoke sets a due time.
            timer = new System.Threading.Timer(Callback, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        private DebounceAction(Action<int> action, TimeSpan interval)
        {
            parameterAction = action ?? throw new ArgumentNullException(nameof(action));
            this.interval = interval;
            timer = new System.Threading.Timer(Callback, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Creates a <see cref="DebounceAction"/>.<br/>
        /// The <paramref name="action"/> will only run after a specific time has passed since the last call to <see cref="Invoke()"/>.
        /// </summary>
        /// <param name="action">The action to debounce.</param>
        /// <param name="interval">The interval to wait after the last call before running the action.</param>
        public static DebounceAction Create(Action action, TimeSpan interval) => new(action, interval);

        /// <summary>
        /// Creates a <see cref="DebounceAction"/>.<br/>
        /// The <paramref name="action"/> will only run after a specific time has passed since the last call to <see cref="Invoke()"/>.
        /// The <paramref name="action"/> receives the invocation requests amount as parameter since the last action execution.
        /// </summary>
        /// <param name="action">The action to debounce.</param>
        /// <param name="interval">The interval to wait after the last call before running the action.</param>
        public static DebounceAction Create(Action<int> action, TimeSpan interval) => new(action, interval);

        /// <summary>
        /// Invokes the current <see cref="DebounceAction"/>, restarting the debouncing timer.<br/>
        /// The action will run once the interval has elapsed after the last call to <see cref="Invoke()"/>.
        /// </summary>
        public void Invoke()
        {
            // Calls made after Dispose are ignored rather than throwing from the disposed timer.
            if (disposed) return;

            // Each call pushes the due time back by the full interval, and the period is infinite,
            // so the timer fires once. For example, with a 200 ms interval and calls at 0, 150 and
            // 300 ms, the action runs once, near 500 ms.
            timer.Change(interval, Timeout.InfiniteTimeSpan);
            // The count goes up after the timer is re-armed. With a very short interval, the
            // callback can fire between these two lines, so that run misses this call and the next
            // run sees it instead.
            invocationRequestsCount += 1;
        }

        /// <summary>
        /// Cancels the debounced action.
        /// </summary>
        public void Cancel()
        {
            // Cancel is a no-op after Dispose for the same reason as Invoke.
            if (disposed) return;

            timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            // Clearing the count means a parameterised action that runs later counts only calls
            // made after the cancel.
            invocationRequestsCount = 0;
        }

        private void Callback(object? state)
        {
            // Reads and clears the pending count in one atomic step, so an Invoke that lands while
            // the action runs is counted toward the next run rather than lost. Invoke increments
            // with a plain add, so the count is exact only when Invoke is not called from several
            // threads at once.
            var count = Interlocked.Exchange(ref invocationRequestsCount, 0);
            // Disarms the timer so the action runs once per quiet period. An Invoke made after
            // this line re-arms the timer and schedules a new run.
            try
            {
                timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }
            catch (ObjectDisposedException)
            {
                // The timer was disposed while this callback was running; nothing left to disarm.
            }

            if (action is not null)
            {
                action();
            }
            else
            {
                // Only one of the two action fields is ever set, depending on which constructor
                // ran. The count passed here is the number of Invoke calls since the previous run
                // or Cancel, and it is always at least zero.
                parameterAction?.Invoke(count);
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Stops the timer and clears the count before the flag is set, because Cancel returns
            // early once disposed is true. A callback that has already started can still run the
            // action after Dispose.
            Cancel();
            disposed = true;
            timer.Dispose();
        }
    }
}
