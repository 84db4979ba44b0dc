using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// Writes records as their time, failed attempts, length and bytes, newest first kept when
    /// the records exceed the capacity in bytes; reading stops at a damaged end.
    /// </summary>
    public sealed class DefaultEventRecordSerializationStrategy : IEventRecordSerializationStrategy
    {
        private readonly long capacity;

        public DefaultEventRecordSerializationStrategy(long capacity)
        {
            if (capacity <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(capacity), capacity, @"Capacity must be > 0.");
            }

            this.capacity = capacity;
        }

        public void Write(Stream stream, IEnumerable<EventRecord> records)
        {
            List<EventRecord> kept = new List<EventRecord>();
            long size = 0;
            foreach (EventRecord record in records.Reverse())
            {
                size += record.What.Length + 16;
                if (size > this.capacity)
                {
                    break;
                }

                kept.Add(record);
            }

            using (BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, true))
            {
                for (int i = kept.Count - 1; i >= 0; i--)
                {
                    writer.Write(kept[i].When.ToUnixTimeMilliseconds());
                    writer.Write(kept[i].FailedAttempts);
                    writer.Write(kept[i].What.Length);
                    writer.Write(kept[i].What);
                }
            }
        }

        public IReadOnlyList<EventRecord> Read(Stream stream)
        {
            List<EventRecord> records = new List<EventRecord>();
            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.UTF8, true))
            {
                try
                {
                    while (stream.Position < stream.Length)
                    {
                        DateTimeOffset when = DateTimeOffset.FromUnixTimeMilliseconds(reader.ReadInt64());
                        int failedAttempts = reader.ReadInt32();
                        byte[] what = reader.ReadBytes(reader.ReadInt32());
                        records.Add(new EventRecord(what, when, failedAttempts));
                    }
                }
                catch (EndOfStreamException)
                {
                    // A record cut short by an interrupted write is dropped with what follows.
                }
            }

            return records;
        }
    }
}
