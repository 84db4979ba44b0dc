/*
 * Turns one tracked event into UTF-8 JSON bytes with three keys: ts for the construction time,
 * event for the name, and payload for the property dictionary.
 */
using System.Collections.Generic;
using System.Text;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Distribution.Events;

namespace Velbelor.Windows.Sdk.Tracking
{
    internal sealed class GprEventSerializer : IEventSerializer
    {
        public byte[] SerializeEvent([NotNull] TrackMetadata metadata)
        {
            Check.NotNull(metadata, nameof(metadata));

            // Milliseconds since the Unix epoch; a construction time 1.5 seconds after it gives
            // 1500.
            var unixTime = metadata.ConstructionTime.ToUnixTimeMilliseconds();

            var propValues = new Dictionary<string, object>
            {
                {"ts", unixTime}, {"event", metadata.EventName}, {"payload", (IDictionary<string, object>)metadata.Properties}
            }.ToJson(false, true);

            return Encoding.UTF8.GetBytes(propValues);
        }
    }
}
