/*
 * Collects analytics events, keeps them in a file under the temp path and sends them in batches
 * over HTTPS to one of several report endpoints. The constructor first builds the endpoint
 * rotation and then the pipeline. Track hands each event to an EventLog, which adds a sequence
 * number, a timestamp and global properties and passes it to an EventBacklog that batches, stores
 * and sends through an HttpChannel. A failed endpoint or a change in traffic diversion advances
 * the cycling provider. Endpoint changes observed through the switch update the channel's base
 * address.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.Security;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Distribution;
using Foundation.Common.Tracking.Distribution.Events;
using Foundation.Common.Tracking.Distribution.Storage;
using Foundation.Common.Web;
using Foundation.Extensions;
using Foundation.Vpn.Common;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk.IoC;
using NLog;

namespace Velbelor.Windows.Sdk.Tracking
{
    internal sealed class GprEventTracker : IEventTracker, IEventQueue, IDisposable
    {
        private const int BatchLimit = 30;
        /// <summary>
        /// Equals 1,048,576 bytes (1024 × 1024). It serves both as the storage record capacity and
        /// as the HTTP channel's maximum payload size.
        /// </summary>
        private const int StorageCapacity = 1024 * 1024;
        /// <summary>
        /// Used twice: as the backlog's maximum buffer quiescence and as the EventLog timeout, both
        /// in seconds.
        /// </summary>
        private const int EventsTimeoutSec = 60;
        private const string StorageFileName = "standalone_storage";
        private const string InitialEventName = "app_start";
        private const string SequenceNumberPropertyName = "seq_no";
        private const int MaxEventSendAttempts = 10;
        private const string TimestampPropertyName = "time";
        /// <summary>
        /// Quirk key; when its value is true, the backlog is wrapped in a logging decorator.
        /// </summary>
        private const string LogEventsKey = "LogEvents";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private static readonly TimeSpan EventsLongevity = TimeSpan.FromDays(1);
        private static readonly TimeSpan MaxConnectionLease = TimeSpan.FromSeconds(60);
        private static readonly TimeSpan MaxIdleTime = TimeSpan.FromSeconds(100);

        /// <summary>
        /// The fields below are set only by InitializeEndpoints and InitializeTracker, so Dispose
        /// null-checks each of them.
        /// </summary>
        private CyclingValueProvider<Uri> _cyclingEndpointsProvider;
        private IDisposable _endpointChangedUnsubscriber;
        private IDisposable _endpointFailedUnsubscriber;
        private ImmutableSortedSet<Uri> _endpoints;
        private ValueProviderSwitch<Uri> _endpointSwitch;
        private EventBacklog _eventBacklog;
        private EventLog _eventLog;
        private HttpChannel _httpChannel;

        public GprEventTracker([NotNull] GlobalPropertiesEventBuilder globalPropertiesEventBuilder,
            [NotNull] INetworkStateAwareness networkStateAwareness, 
            [Key("IsTrafficDiverted")][NotNull] IValueProvider<Bool> isTrafficDiverted)
        {
            GlobalPropertiesEventBuilder = Check.NotNull(globalPropertiesEventBuilder, nameof(globalPropertiesEventBuilder));
            NetworkStateAwareness = Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            IsTrafficDiverted = Check.NotNull(isTrafficDiverted, nameof(isTrafficDiverted));
            NetworkStateAwareness.IsTrafficDivertedChanged += HandleTrafficProtectedChanged;

            // Endpoints must exist first, because InitializeTracker reads _endpointSwitch.Value as
            // the HTTP channel's initial base address.
            InitializeEndpoints();
            InitializeTracker();
        }

        private GlobalPropertiesEventBuilder GlobalPropertiesEventBuilder { get; }
        private INetworkStateAwareness NetworkStateAwareness { get; }
        private IValueProvider<Bool> IsTrafficDiverted { get; }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            _endpointFailedUnsubscriber?.Dispose();
            _endpointChangedUnsubscriber?.Dispose();
            // The backlog is first disposed asynchronously and waited on, then disposed
            // synchronously as well.
            _eventBacklog?.DisposeAsync().AsTask().Wait();
            _eventBacklog?.Dispose();
            _eventLog?.Dispose();
            _httpChannel?.Dispose();

            if (NetworkStateAwareness != null)
                NetworkStateAwareness.IsTrafficDivertedChanged -= HandleTrafficProtectedChanged;

            _endpointSwitch?.Dispose();
            _eventLog?.Dispose();
            _cyclingEndpointsProvider?.Dispose();
        }

        /// <summary>
        /// Flushes event logs.
        /// </summary>
        /// <returns>The task to await.</returns>
        public async Task Flush()
        {
            // Failures are logged and swallowed, so awaiting Flush never surfaces a flush error.
            try
            {
                await _eventLog.Flush(true)
                    .ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Failed to flush events.");
            }
        }

        /// <summary>
        /// Queues the specified event to track.
        /// </summary>
        /// <param name="eventName">The event name.</param>
        /// <param name="propertyBag">The property bag for the event.</param>
        public void Track(string eventName, IReadOnlyDictionary<string, object> propertyBag)
        {
            // The event passes through the builders registered in InitializeTracker before it
            // reaches the backlog.
            _eventLog.Track(eventName, propertyBag);
        }

        private void InitializeEndpoints()
        {
            // Ordinal comparison on the absolute URI drops duplicate endpoints and fixes their
            // order regardless of insertion.
            var endpoints = ImmutableSortedSet.CreateBuilder(Comparer.AbsoluteUriOrdinal);

            endpoints.Add(new Uri("https://reports-a.example/api/report/velbelor_general/"));
            endpoints.Add(new Uri("https://reports-b.example/api/report/velbelor_general/"));
            endpoints.Add(new Uri("https://reports-c.example/api/report/velbelor_general/"));
            endpoints.Add(new Uri("https://reports-d.example/api/report/velbelor_general/"));

            // The setting EventReportUrl (App.config) puts one endpoint in place of the built-in ones.
            var reportUrl = System.Configuration.ConfigurationManager.AppSettings["EventReportUrl"];
            // A present but empty or malformed value makes the Uri constructor throw, and
            // constructing the tracker then fails.
            if (reportUrl != null)
            {
                endpoints.Clear();
                endpoints.Add(new Uri(reportUrl));
            }

            _endpoints = endpoints.ToImmutable();
            _cyclingEndpointsProvider = new CyclingValueProvider<Uri>(_endpoints.ToReadOnlyList().Shuffle());
            _endpointSwitch = new ValueProviderSwitch<Uri>(_cyclingEndpointsProvider);
            // The unsubscriber is kept so Dispose can detach HandleEndpointChanged.
            _endpointSwitch.TryObserveValueChanged(HandleEndpointChanged, out _endpointChangedUnsubscriber);
        }

        private void InitializeTracker()
        {
            // Pending events are stored in a file named standalone_storage directly under the temp
            // path.
            var storageFile = Path.Combine(Path.GetTempPath(), StorageFileName);
            var policy = new DistributionPolicy
            {
                BatchLimit = BatchLimit,
                Longevity = EventsLongevity,
                MaxBufferQuiescence = TimeSpan.FromSeconds(EventsTimeoutSec),
                MaxSendAttempts = MaxEventSendAttempts
            };

            var adapterFactory = new GprBatchAdapterFactory();
            var recordSerializationStrategy = new DefaultEventRecordSerializationStrategy(StorageCapacity);
            var eventSerializer = new GprEventSerializer();
            var storage = new FileEventStorage(recordSerializationStrategy, storageFile);
            var parameters = new ChannelParameters
            {
                CertificateValidator = CertificateValidator.CreateDefaultPredicate(GetType()),
                MaxConnectionLease = MaxConnectionLease,
                MaxPayloadSize = StorageCapacity,
                MaxIdleTime = MaxIdleTime
            };

            // Only the initial endpoint is given here; later ones arrive through
            // HandleEndpointChanged.
            _httpChannel = new HttpChannel(_endpointSwitch.Value, new HttpChannelMessageHandlerFactory(), parameters);
            _eventBacklog = new EventBacklog(policy, _httpChannel, IsTrafficDiverted, storage, adapterFactory,
                eventSerializer);
            _eventBacklog.EndpointFailed += HandleEndpointFailed;
            // Wrapping the unsubscribe in a disposable lets Dispose detach HandleEndpointFailed
            // the same way as the endpoint-change subscription.
            _endpointFailedUnsubscriber = Disposable.Create(() =>
            {
                _eventBacklog.EndpointFailed -= HandleEndpointFailed;
            });
          
            // The quirk is read once at construction, so later changes to it do not affect this
            // tracker.
            if (((QuirkContainer)Quirks.Instance).Get<bool>(LogEventsKey).Value)
            {
                var backlogLogger = new LoggingEventBacklogDecorator(_eventBacklog);

                _eventLog = new EventLog(backlogLogger, TimeSpan.FromSeconds(EventsTimeoutSec));
            }
            else
            {
                _eventLog = new EventLog(_eventBacklog, TimeSpan.FromSeconds(EventsTimeoutSec));
            }


            // Builders are added in this order: sequence number (event app_start, property seq_no,
            // start value 1), then a Unix timestamp under time, then the global properties.
            _eventLog.AddEventBuilder(new SequenceNumberEventBuilder(InitialEventName, SequenceNumberPropertyName, 1));
            _eventLog.AddEventBuilder(new UnixTimestampEventBuilder(TimestampPropertyName));
            _eventLog.AddEventBuilder(GlobalPropertiesEventBuilder);
        }

        private void HandleEndpointChanged(object sender, ValueEventArgs<Uri> e)
        {
            // A null endpoint throws here. The null-conditional skips the update while
            // _httpChannel does not exist yet, as during InitializeEndpoints.
            Check.NotNull(e.Value, nameof(e.Value));
            _httpChannel?.UpdateBaseAddress(e.Value);
        }

        private void HandleEndpointFailed(object sender, ValueEventArgs<Uri> e)
        {
            var failedEndpoint = e.Value;
            // Cycle returns the next endpoint in the shuffled rotation, which is logged next to
            // the failed one.
            var newEndpoint = _cyclingEndpointsProvider.Cycle();

            Logger.Warn("Endpoint '{0}' failed, new endpoint is '{1}'.", failedEndpoint, newEndpoint);
        }

        private void HandleTrafficProtectedChanged(object sender, ValueEventArgs<bool> e)
        {
            // Any change in traffic diversion, in either direction, moves to the next endpoint;
            // the event's value is not read.
            _cyclingEndpointsProvider.Cycle();
        }
    }
}
