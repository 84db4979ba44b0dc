/*
 * Builds a persistent event-tracking pipeline from an EventTrackerConfiguration and forwards the
 * IEventTracker calls to it. The constructor joins an HTTP channel (a primary endpoint plus
 * fallbacks), a file-backed event store and a JSON serializer into an EventBacklog. It then wraps
 * that backlog in an EventLog carrying a global-properties builder and a sequence-number builder,
 * and adds a logging decorator when LogEvents is set. Track and TrackAsync go through that
 * tracker, Flush sends archived events, and global properties go to the shared builder.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Distribution;
using Foundation.Common.Tracking.Distribution.Channel;
using Foundation.Common.Tracking.Distribution.Events;
using Foundation.Common.Tracking.Distribution.Storage;

namespace Foundation.Vpn.VelbeLor.Gpr
{
    /// <summary>
    /// Persistent event tracker for VelbeLor application.
    /// </summary>
    public class VelbelorEventTracker : IEventTracker
    {
        /// <summary>
        /// Either the EventLog itself or a logging decorator around it, chosen once in the
        /// constructor.
        /// </summary>
        private readonly IEventTracker _eventTracker;
        /// <summary>
        /// Kept as a field so that AddGlobalProperty and GetGlobalProperty reach the same builder
        /// instance registered on the event log.
        /// </summary>
        private readonly GlobalPropertiesEventBuilder _globalProperties;

        // ReSharper disable once InconsistentNaming
        private readonly Func<Task> _FlushArchivedEventsAsync;

        public VelbelorEventTracker(EventTrackerConfiguration configuration)
        {
            Guard.ThrowIfNullArgument(configuration);

            var batchAdapterFactory = new GprBatchAdapterFactory();

            var channel = new HttpChannel(configuration.EndPointUri, configuration.FallbackUris, configuration.ChannelBatchLimit,
                batchAdapterFactory, false);

            var eventStore = new FileEventStore(new DefaultEventRecordSerializationStrategy(configuration.StorageCapacity), configuration.StoragePath, configuration.DiscardSink);
            var eventSerializer = new JsonTextEventSerializer();
            var eventBacklog = new EventBacklog(configuration.DistributionPolicy, channel, eventStore, eventSerializer)
            {
                CanSendOnFlush = configuration.CanSendOnFlush
            };

            _globalProperties = new GlobalPropertiesEventBuilder();
            var sequenceBuilder = new SequenceNumberEventBuilder(configuration.InitialEventName, configuration.SequenceNumberPropertyName);

            var eventLog = new EventLog(eventBacklog, configuration.SendArchivedEventsPeriod);
            eventLog.AddEventBuilder(_globalProperties);
            eventLog.AddEventBuilder(sequenceBuilder);
            // Captures eventLog directly, so Flush bypasses any logging decorator. If SendArchived
            // throws, pending events are written to the archive instead; an exception from
            // FlushToArchive propagates to the caller of Flush.
            _FlushArchivedEventsAsync = async () =>
            {
                try
                {
                    // Send archived events
                    await eventLog.SendArchived();
                }
                catch
                {
                    // Flush in case of error
                    await eventLog.FlushToArchive();
                }
            };

            _eventTracker = eventLog;
            if (configuration.LogEvents)
            {
                // Only Track and TrackAsync pass through this decorator.
                _eventTracker = new LoggingEventTrackerDecorator(_eventTracker);
            }
        }

        public void Track(string eventName, IDictionary<string, object> payload)
        {
            _eventTracker.Track(eventName, payload);
        }

        public async Task TrackAsync(string eventName, IDictionary<string, object> payload)
        {
            await _eventTracker.TrackAsync(eventName, payload);
        }

        public async Task Flush()
        {
            if (_FlushArchivedEventsAsync != null)
            {
                await _FlushArchivedEventsAsync();
            }
        }

        public void AddGlobalProperty(string name, object value)
        {
            _globalProperties.AddGlobalProperty(name, value);
        }

        public object GetGlobalProperty(string name)
        {
            return _globalProperties.GetGlobalProperty(name);
        }
    }
}
