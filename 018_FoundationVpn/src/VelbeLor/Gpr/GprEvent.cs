/*
 * Named event with a payload dictionary, stamped with UTC seconds since the epoch when the object
 * is constructed; the DataMember names ts, event and payload give its serialized field names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Foundation.Common;

namespace Foundation.Vpn.VelbeLor.Gpr
{
    [Serializable]
    [DataContract]
    public class GprEvent : IGprEvent
    {
        [DataMember(Name = "ts")]
        public long UtcConstructionTime { get; } = Chrono.SecondsSinceEpoch(DateTime.UtcNow);

        public GprEvent(string eventName, IDictionary<string, object> payload)
        {
            EventName = eventName;
            Payload = payload;
        }

        [DataMember(Name = "event")]
        public string EventName { get; private set; }

        [DataMember(Name = "payload")]
        public IDictionary<string, object> Payload { get; private set; }
    }
}
