using System.Collections.Generic;

namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// Event records sent together.
    /// </summary>
    public interface IBatch
    {
        int Count { get; }

        bool IsFull { get; }

        /// <summary>
        /// Adds the record unless the batch is full; returns whether it was added.
        /// </summary>
        bool TryAdd(EventRecord record);

        IReadOnlyCollection<EventRecord> ToCollection();
    }
}
