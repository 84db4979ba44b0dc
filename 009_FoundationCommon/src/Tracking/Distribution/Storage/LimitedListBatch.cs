using System;
using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// A batch of at most a given number of records, in the order they were added.
    /// </summary>
    public sealed class LimitedListBatch : IBatch
    {
        private readonly List<EventRecord> records = new List<EventRecord>();
        private readonly int limit;

        public LimitedListBatch(int limit)
        {
            if (limit <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(limit), limit, @"Batch limit must be > 0.");
            }

            this.limit = limit;
        }

        public int Count => this.records.Count;

        public bool IsFull => this.records.Count >= this.limit;

        public bool TryAdd(EventRecord record)
        {
            Check.NotNull(record, nameof(record));

            if (this.IsFull)
            {
                return false;
            }

            this.records.Add(record);

            return true;
        }

        public IReadOnlyCollection<EventRecord> ToCollection() => this.records.ToArray();
    }
}
