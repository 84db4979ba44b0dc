using System.Collections.Generic;

namespace Foundation.Common.Tracking
{
    /// <summary>
    /// Takes events by name with their properties, for distribution.
    /// </summary>
    public interface IEventTracker
    {
        void Track(string eventName, IReadOnlyDictionary<string, object> propertyBag);
    }
}
