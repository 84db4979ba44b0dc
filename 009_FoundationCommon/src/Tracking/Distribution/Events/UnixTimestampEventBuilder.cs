using System;
using System.Collections.Generic;
using Foundation.Annotations;

namespace Foundation.Common.Tracking.Distribution.Events
{
    /// <summary>
    /// Stamps every event with the time it is tracked, in Unix milliseconds.
    /// </summary>
    public sealed class UnixTimestampEventBuilder : IEventBuilder
    {
        private readonly string propertyName;

        public UnixTimestampEventBuilder(string propertyName)
        {
            this.propertyName = Check.NotNull(propertyName, nameof(propertyName));
        }

        public void Build(string eventName, IDictionary<string, object> properties)
        {
            Check.NotNull(properties, nameof(properties));

            properties[this.propertyName] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
