using System.Collections.Generic;

namespace Velbelor.Windows.Common.GPR
{
    /// <summary>
    /// Represents the event that could be submitted into google analytics proxies system
    /// </summary>
    public interface IGprEvent
    {
        /// <summary>
        /// The name of the event
        /// </summary>
        string EventName { get; }

        /// <summary>
        /// The event can have custom payload
        /// </summary>
        IDictionary<string, object> Payload { get; }
    }
}
