/*
 * Turns a tracked event into a UTF-8 JSON payload. The construction time, converted to Unix
 * milliseconds, the event name and the property map go under three fixed keys, and the result is
 * serialized to text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Distribution.Events;

namespace Analytics.Udp
{
    sealed class EventSerializer : IEventSerializer
    {
	    private const string TimeKey = "time_key";
	    private const string EventKey = "event_key";
	    private const string PropertiesKey = "properties_key";

	    public byte[] SerializeEvent(TrackMetadata metadata)
	    {
		    _ = metadata ?? throw new ArgumentNullException(nameof(metadata));
		    // If Properties is not an IDictionary<string, object>, the `as` cast leaves a null
		    // value under the properties key.
		    var json = new Dictionary<string, object> {
			    { TimeKey, Chrono.ToUnixTimeMilliseconds(metadata.ConstructionTime) },
			    { EventKey, metadata.EventName },
			    { PropertiesKey, metadata.Properties as IDictionary<string, object> }
		    }.ToJson(false, true);
            return Encoding.UTF8.GetBytes(json);
	    }
    }
}
