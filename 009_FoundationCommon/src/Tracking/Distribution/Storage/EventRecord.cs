using System;
using System.Collections.Generic;

namespace Foundation.Common.Tracking.Distribution.Storage
{
    /// <summary>
    /// A tracked event as it is stored and sent: its name, properties, when it was tracked and
    /// how many times sending it was tried.
    /// </summary>
    public sealed class EventRecord
    {
        public EventRecord(string name, IReadOnlyDictionary<string, object> properties, DateTime trackedOn, int sendAttempts)
        {
            Name = name;
            Properties = properties;
            TrackedOn = trackedOn;
            SendAttempts = sendAttempts;
        }

        public string Name { get; }

        public IReadOnlyDictionary<string, object> Properties { get; }

        public DateTime TrackedOn { get; }

        public int SendAttempts { get; }
    }
}
