using System;
using System.Collections.Generic;

namespace Foundation.Common.Tracking
{
    /// <summary>
    /// An event as it was tracked: its name, its properties after the event builders ran and
    /// when it was tracked.
    /// </summary>
    public sealed class TrackMetadata
    {
        public TrackMetadata(string eventName, IDictionary<string, object> properties, DateTimeOffset constructionTime)
        {
            EventName = eventName ?? throw new ArgumentNullException(nameof(eventName));
            Properties = new Dictionary<string, object>(properties ?? throw new ArgumentNullException(nameof(properties)), StringComparer.Ordinal);
            ConstructionTime = constructionTime;
        }

        public string EventName { get; }

        public IReadOnlyDictionary<string, object> Properties { get; }

        public DateTimeOffset ConstructionTime { get; }
    }
}
