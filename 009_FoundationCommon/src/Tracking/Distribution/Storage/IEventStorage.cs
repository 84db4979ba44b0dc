using System.Collections.Generic;

namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// Keeps the events that are not sent yet, in the order they were tracked.
    /// </summary>
    public interface IEventStorage
    {
        IReadOnlyList<EventRecord> Records { get; }

        void Add(EventRecord record);

        void Remove(IEnumerable<EventRecord> records);

        /// <summary>
        /// Writes the kept events where they outlive the process.
        /// </summary>
        void Save();
    }
}
