using System.Collections.Generic;
using System.IO;

namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// How event records are written to and read from storage.
    /// </summary>
    public interface IEventRecordSerializationStrategy
    {
        void Write(Stream stream, IEnumerable<EventRecord> records);

        IReadOnlyList<EventRecord> Read(Stream stream);
    }
}
