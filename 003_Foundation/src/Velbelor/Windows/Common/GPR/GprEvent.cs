using Foundation.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections.Immutable;

namespace Velbelor.Windows.Common.GPR
{
    /// <summary>
    /// Represents the event instance which has a name and payload
    /// The payload is represented as a dictionary of keys and values
    /// </summary>
    [Serializable]
    [DataContract]
    public class GprEvent : IGprEvent
    {
        /// <summary>
        /// The timestamp when this event have been constructed
        /// This time is used for the tracing purposes
        /// </summary>
        private readonly long utcConstructionTime;

        /// <summary>
        /// Serialized as "event" and "payload" along with "ts"; the JSON sent to the endpoint is
        /// built from these names.
        /// </summary>
        private string eventName;
        private IDictionary<string, object> payload;


        /// <summary>
        /// The payload is stored as given, not copied; Track passes a builder, so the stored
        /// payload stays mutable by whoever holds it.
        /// </summary>
        public GprEvent(string eventName, IDictionary<string, object> payload)
        {
            // Stamped in whole seconds since the epoch at construction, so an event retried later
            // still carries its original time.
            utcConstructionTime = Chrono.SecondsSinceEpoch(DateTime.UtcNow);
            EventName = eventName;
            Payload = payload;
        }

        /// <summary>
        /// Gets the payload
        /// </summary>
        [DataMember(Name = "payload")]
        public IDictionary<string, object> Payload
        {
            get => payload;
            private set => payload = value;
        }

        /// <summary>
        /// Gets the name
        /// </summary>
        [DataMember(Name = "event")]
        public string EventName
        {
            get => eventName;
            private set => eventName = value;
        }

        /// <summary>
        /// Gets the UTC time when this instance has been constructed 
        /// </summary>
        [DataMember(Name = "ts")]
        public long UtcConstructionTime => utcConstructionTime;
    }
}
