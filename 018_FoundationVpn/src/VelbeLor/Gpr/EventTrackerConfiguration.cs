using System;
using System.Collections.Generic;
using System.IO;
using Foundation.Common;
using Foundation.Common.Tracking.Distribution;
using Foundation.Common.Tracking.Distribution.Storage;
using Foundation.Vpn.VelbeLor.Common;

namespace Foundation.Vpn.VelbeLor.Gpr
{
    public sealed class EventTrackerConfiguration
    {
        public EventTrackerConfiguration()
        {
            // The primary address is tried first, and the three fallback addresses follow in the
            // order listed.
            EndPointUri = new Uri(KnownAddresses.GprPrimaryAddress);
            FallbackUris = new[]
            {
                new Uri(KnownAddresses.GprFallbackAddress1),
                new Uri(KnownAddresses.GprFallbackAddress2),
                new Uri(KnownAddresses.GprFallbackAddress3)
            };

            // ChannelBatchLimit caps a single HTTP batch at 30 events, and
            // DistributionPolicy.BatchLimit is set separately to 20 below. The two limits are
            // independent settings.
            ChannelBatchLimit = 30;
            // The capacity is 512 * 1024 = 524288 bytes, which is passed to the record
            // serialization strategy of the file store.
            StorageCapacity = 512 * 1024; // 512KB of buffer for storing events
            // The buffer file sits under the Gpr folder, so every tracker built with the defaults
            // shares the same file.
            StoragePath = Path.Combine(Utility.GprFolderPath, "buffer");
            DistributionPolicy = new DistributionPolicy
            {
                BatchLimit = 20,
                Longevity = TimeSpan.FromSeconds(30),
                MaxBufferQuiescence = TimeSpan.FromSeconds(30),
                MaxSendAttempts = 3
            };
            // The shared period for EventLog.SendArchived is 60 seconds, which is twice the 30
            // second Longevity and quiescence of the policy.
            SendArchivedEventsPeriod = TimeSpan.FromSeconds(60);
            // With this left true, a Flush may send events and not only archive them.
            CanSendOnFlush = true;
            LogEvents = false;

            InitialEventName = "gprinit";
            SequenceNumberPropertyName = "sequence";
        }

        /// <summary>
        /// The name of the first event that will be sent in event sequence.
        /// </summary>
        public string InitialEventName { get; set; }
        /// <summary>
        /// Name of the property that holds sequence number of the events.
        /// </summary>
        public string SequenceNumberPropertyName { get; set; }
        /// <summary>
        /// See <see cref="EventLog.SendArchived"/>
        /// </summary>
        public TimeSpan SendArchivedEventsPeriod { get; set; }
        /// <summary>
        /// Whether events can be sent when call <see cref="VelbelorEventTracker.Flush" /> is perfomed.
        /// </summary>
        public bool CanSendOnFlush { get; set; }
        /// <summary>
        /// Event distribution policy.
        /// </summary>
        public DistributionPolicy DistributionPolicy { get; set; }
        /// <summary>
        /// Action that is performed when event is discarded.
        /// </summary>
        public Action<ICollection<EventRecord>> DiscardSink { get; set; }
        /// <summary>
        /// Path to the file where events are stored.
        /// </summary>
        public string StoragePath { get; set; }
        /// <summary>
        /// Event storage capacity.
        /// </summary>
        public long StorageCapacity { get; set; }
        /// <summary>
        /// Maximum number of events sent to the endpoint.
        /// </summary>
        public int ChannelBatchLimit { get; set; }
        /// <summary>
        /// Whether event content is logged.
        /// </summary>
        public bool LogEvents { get; set; }
        /// <summary>
        /// The uri of event sink.
        /// </summary>
        public Uri EndPointUri { get; set; }
        /// <summary>
        /// The uri of fallback event sinks.
        /// </summary>
        public Uri[] FallbackUris { get; set; }
    }
}
