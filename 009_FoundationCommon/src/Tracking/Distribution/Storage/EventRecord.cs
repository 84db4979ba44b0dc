using System;

namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// A tracked event as it is stored and sent: its serialized form, when it was tracked and how
    /// many times sending it failed.
    /// </summary>
    public sealed class EventRecord
    {
        public EventRecord(byte[] what, DateTimeOffset when)
            : this(what, when, 0)
        {
        }

        public EventRecord(byte[] what, DateTimeOffset when, int failedAttempts)
        {
            What = what ?? throw new ArgumentNullException(nameof(what));
            When = when;
            FailedAttempts = failedAttempts;
        }

        public byte[] What { get; }

        public DateTimeOffset When { get; }

        public int FailedAttempts { get; private set; }

        internal void CountFailedAttempt() => FailedAttempts++;
    }
}
