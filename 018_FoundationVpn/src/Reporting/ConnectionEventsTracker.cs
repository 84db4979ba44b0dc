/*
 * Builds VPN connection start and end telemetry events from a VpnConnectionEventsBuilder and
 * passes them to the injected event tracker. The plain variants build and track at once. The
 * detailed variants first enrich the event: on a non-success error category they attach the
 * network availability rate and test results, and the start variant also records network adapters
 * when it failed or has duration notes. Argument checks throw to the caller, but any exception
 * after them is handed to ExceptionPolicy.ReportException and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Diagnostics;
using Foundation.Common.Extensions;
using Foundation.Common.Networking;
using Foundation.Common.Tracking;
using Foundation.Vpn.Reporting.Events;
using NLog;

namespace Foundation.Vpn.Reporting
{
    internal sealed class ConnectionEventsTracker
    {
        private static readonly ILogger Log;

        private readonly IMetaEventTracker _eventTracker;
        private readonly NetworkAvailability _networkAvailability;

        static ConnectionEventsTracker()
        {
            Log = LogManager.GetCurrentClassLogger();
        }

        public ConnectionEventsTracker(IMetaEventTracker eventTracker, NetworkAvailability networkAvailability)
        {
            Check.NotNull(eventTracker, nameof(eventTracker));
            Check.NotNull(networkAvailability, nameof(networkAvailability));

            _eventTracker = eventTracker;
            _networkAvailability = networkAvailability;
        }

        /// <summary>
        /// Track a <see cref="IConnectionStart"/> event.
        /// </summary>
        /// <param name="eventsBuilder">events builder for retrieving event data</param>
        public void TrackConnectionStartEvent(VpnConnectionEventsBuilder eventsBuilder)
        {
            // The null check sits outside the try block, so a null builder throws to the caller
            // instead of being reported and swallowed.
            Check.NotNull(eventsBuilder, nameof(eventsBuilder));

            Log.Trace("Preparing and tracking connection start sampled event...");

            try
            {
                var connectionEvent = eventsBuilder.CreateConnectionStartEvent();
                _eventTracker.Track(connectionEvent);
            }
            catch (Exception ex)
            {
                // Failures while building or tracking are reported here and the method returns
                // normally, so reporting problems never interrupt the connection flow.
                ExceptionPolicy.ReportException(ex);
            }
        }

        /// <summary>
        /// Track a <see cref="IConnectionStartDetailed"/> event.
        /// </summary>
        /// <param name="eventsBuilder">events builder for retrieving event data</param>
        /// <param name="log">log with connection events to attach</param>
        public async Task TrackConnectionStartDetailedEvent(VpnConnectionEventsBuilder eventsBuilder,
            IEnumerable<VpnConnectionLogEntry> log)
        {
            Check.NotNull(eventsBuilder, nameof(eventsBuilder));
            Check.NotNull(log, nameof(log));

            Log.Trace("Preparing and tracking connection start detailed event...");

            try
            {
                var connectionEvent = eventsBuilder.CreateConnectionStartDetailedEvent(log);

                // Both enrichment steps finish before Track is called, because the event must
                // already hold the availability and adapter data when it is handed to the tracker.
                await TrackDetailedEventInternal(connectionEvent).ConfigureAwait(false);
                await TrackDetailedEvent(connectionEvent).ConfigureAwait(false);

                // This is reached only if building and both enrichment steps succeeded; an
                // exception in any of them skips tracking entirely.
                _eventTracker.Track(connectionEvent);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ReportException(ex);
            }
        }

        /// <summary>
        /// Track a <see cref="IConnectionEnd"/> event.
        /// </summary>
        /// <param name="eventsBuilder">events builder for retrieving event data</param>
        /// <param name="counters">session counters until session end</param>
        public void TrackConnectionEndEvent(VpnConnectionEventsBuilder eventsBuilder, VpnConnectionCounters counters)
        {
            Check.NotNull(eventsBuilder, nameof(eventsBuilder));

            Log.Trace("Preparing and tracking connection end sampled event...");

            try
            {
                var connectionEvent = eventsBuilder.CreateConnectionEndEvent(counters);
                _eventTracker.Track(connectionEvent);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ReportException(ex);
            }
        }

        /// <summary>
        /// Track a <see cref="IConnectionEndDetailed"/> event.
        /// </summary>
        /// <param name="eventsBuilder">events builder for retrieving event data</param>
        /// <param name="counters">session counters until session end</param>
        public async Task TrackConnectionEndDetailedEvent(VpnConnectionEventsBuilder eventsBuilder,
            VpnConnectionCounters counters)
        {
            Check.NotNull(eventsBuilder, nameof(eventsBuilder));

            Log.Trace("Preparing and tracking connection end detailed event...");

            try
            {
                var connectionEvent = eventsBuilder.CreateConnectionEndDetailedEvent(counters);

                // Unlike the start variant, the end event gets only the availability test and no
                // adapter list.
                await TrackDetailedEventInternal(connectionEvent).ConfigureAwait(false);

                _eventTracker.Track(connectionEvent);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.ReportException(ex);
            }
        }

        private static async ValueTask TrackDetailedEvent(IDetailedConnectionEvent connectionEvent)
        {
            // Adapters are collected on failure, or on success when duration notes exist and are
            // non-empty. For example, a success with Durations null gives null, then true from the
            // ?? operator, then false after negation, so nothing is collected.
            if (connectionEvent.ErrorCategory != ConnectionErrorCategory.Success || !(connectionEvent.Notes.Durations?.IsEmpty() ?? true))
            {
                // A fresh collection replaces whatever was there, so adapters are never appended
                // to a previous list.
                connectionEvent.Notes.NetworkAdapters = DataContract.CreateCollection<INetworkAdapterInfo>();

                await foreach (var adapter in NetworkAdapterManager.EnumerateNetworkAdapters())
                {
                    var networkAdapter = connectionEvent.Notes.NetworkAdapters.Add();

                    networkAdapter.Name = adapter.Name;
                    networkAdapter.ServiceName = adapter.ServiceName;
                    // The adapter state is stored as its numeric enum value formatted with the
                    // invariant culture, so it reads as a plain digit string whatever the
                    // machine's locale.
                    networkAdapter.ConnectionStatus = ((int)adapter.State).ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        private async ValueTask TrackDetailedEventInternal(IDetailedConnectionEvent connectionEvent)
        {
            // The availability test runs only for failed connections, so successful ones incur no
            // network probing.
            if (connectionEvent.ErrorCategory != ConnectionErrorCategory.Success)
            {
                // CancellationToken.None means the test cannot be cut short here; the caller waits
                // for it to finish.
                var (rate, tests) = await _networkAvailability.Test(CancellationToken.None).ConfigureAwait(false);

                // The raw rate is converted to DoublePrecision before being stored, alongside the
                // individual test results on the next line.
                connectionEvent.NetworkAvailability = (DoublePrecision)rate;
                connectionEvent.Notes.NetworkAvailabilityTests = tests;
            }
        }
    }
}
