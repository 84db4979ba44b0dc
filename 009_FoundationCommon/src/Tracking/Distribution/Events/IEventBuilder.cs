using System.Collections.Generic;

namespace Foundation.Common.Tracking.Distribution.Events
{
    /// <summary>
    /// Adds properties to every event before it is distributed.
    /// </summary>
    public interface IEventBuilder
    {
        void Build(string eventName, IDictionary<string, object> properties);
    }
}
