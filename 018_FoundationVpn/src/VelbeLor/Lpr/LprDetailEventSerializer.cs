namespace Foundation.Vpn.VelbeLor.Lpr
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Text;
    using Foundation.Common;
    using Foundation.Common.Serialization;
    using Foundation.Common.Tracking;
    using Foundation.Common.Tracking.Distribution.Events;

    /// <summary>
    /// The detail event serializer creates a JSON object identical-ish to the 
    /// raw event, except that certain metadata items have been abbreviated,
    /// and the data bits live where they'll be easiest to find
    /// </summary>
    /// <remarks>
    /// Per "LPR Backend Event Processing", this is for the "detail" lpr worker.
    /// </remarks>
    internal class LprDetailEventSerializer : IEventSerializer
    {
        /// <summary>
        /// Serializes an event record into a byte stream
        /// </summary>
        /// <param name="e">The event record to serialize</param>
        /// <returns>The serialized event record</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] SerializeEvent(TrackMetadata e)
        {
            // A null event is rejected before the wrapper is built, because the wrapper's
            // constructor dereferences it without checking.
            Guard.ThrowIfNullArgument(e);

            // The JSON keys come from the DataMember names, so the record reads
            // {"ts":…,"event":…,"payload":{…}} rather than using the property names.
            var json = ObjectFormatter.ToJson(new SerializedMetadata(e));
            return Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// Our serialized metadata object, holding the timestamp, event name
        /// and property dictionary of the source event
        /// </summary>
        [DataContract]
        private class SerializedMetadata
        {
            /// <summary>
            /// The timestamp from the source tracker
            /// </summary>
            private readonly long timeStamp;

            /// <summary>
            /// The event name or type from the source tracker
            /// </summary>
            private readonly string eventName;

            /// <summary>
            /// The property dictionary from the source tracker
            /// </summary>
            private readonly IDictionary<string, object> properties;

            /// <summary>
            /// Initializes a new instance of the <see cref="SerializedMetadata"/> class.
            /// </summary>
            /// <param name="e">The event to use to initialize</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SerializedMetadata(TrackMetadata e)
            {
                this.eventName = e.EventName;
                // The dictionary itself is held rather than a snapshot, so changes made to the
                // event's properties before serialization show up in the payload.
                this.properties = e.Properties;
                // The construction time is stored as milliseconds since the epoch, so an event
                // built one second after the epoch serializes "ts" as 1000.
                this.timeStamp = e.ConstructionTime.MillisecondsSinceEpoch();
            }

            /// <summary>
            /// Gets the timestamp from the source event
            /// </summary>
            [DataMember(Name = "ts")]
            public long Timestamp
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.timeStamp;
                }
            }

            /// <summary>
            /// Gets the event name from the source event
            /// </summary>
            [DataMember(Name = "event")]
            public string Event
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.eventName;
                }
            }

            /// <summary>
            /// Gets the property dictionary from the source event
            /// </summary>
            [DataMember(Name = "payload")]
            public IDictionary<string, object> Payload
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.properties;
                }
            }
        }
    }
}
