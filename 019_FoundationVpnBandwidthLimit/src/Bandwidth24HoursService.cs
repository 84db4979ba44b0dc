/*
 * Gets the remaining 24-hour bandwidth allowance from a backend that subclasses supply, or tells
 * that backend the limit was reached. Each result goes to two loggers and, when it differs from
 * the last status seen, to the bandwidth report. Queries pass through a TaskJoint built over the
 * abstract query, while submits call the abstract submit directly. The last status is the one
 * piece of shared state, and it is cleared whenever traffic diversion changes, so the next result
 * is reported anew.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Threading;
using Foundation.Vpn.BandwidthLimit.Reporting;
using Foundation.Vpn.Networking;
using NLog;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.BandwidthLimit
{
    /// <summary>
    /// Represents a service that gets and reports information on how much left there is in the bandwidth limit for a 24-hours window.
    /// </summary>
    internal abstract class Bandwidth24HoursService : IBandwidth24HoursBackendService, IDisposable
    {
        protected static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        readonly INetworkStateAwareness networkStateAwareness;
        /// <summary>
        /// Wraps FetchBandwidthStatusForCancellationToken, and QueryBandwidthFor24Hours calls it
        /// through Execute instead of calling the abstract query itself.
        /// </summary>
        readonly TaskJoint<CancellationToken, BandwidthStatus> bandwidthStatusService;
        /// <summary>
        /// Holds the status last passed to ReportBandwidthStatusChanged. It is read and written
        /// only through Interlocked.Exchange and is set to null on a traffic-diversion change.
        /// </summary>
        BandwidthStatus lastBandwidthStatus;
        readonly IBandwidthLogger bandwidthLogger;
        readonly IBandwidthReport bandwidthReport;

        protected Bandwidth24HoursService(INetworkStateAwareness networkStateAwareness, IBandwidthLogger bandwidthLogger,
            IBandwidthReport bandwidthReport)
        {
            this.bandwidthLogger = Check.NotNull(bandwidthLogger, nameof(bandwidthLogger));
            this.bandwidthReport = Check.NotNull(bandwidthReport, nameof(bandwidthReport));
            bandwidthStatusService = new TaskJoint<CancellationToken, BandwidthStatus>(FetchBandwidthStatusForCancellationToken);
            this.networkStateAwareness = Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            // Subscribes only after every field is set, because the handler may run at any time.
            // Dispose removes this handler.
            this.networkStateAwareness.IsTrafficDivertedChanged += NetworkStateAwareness_IsTrafficDivertedChanged;
        }

        protected IBandwidthLogger BandwidthLogger => bandwidthLogger;
        protected IBandwidthReport BandwidthReport => bandwidthReport;
        public abstract VpnBackendMode VpnBackendMode { get; }

        public async Task<BandwidthStatus> QueryBandwidthFor24Hours(CancellationToken token)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0} called", "QueryBandwidthFor24Hours");
            BandwidthLogger.Trace(CultureInfo.InvariantCulture, "{0} called", "QueryBandwidthFor24Hours");
            // If the backend call throws, the exception propagates and neither the logging nor the
            // reporting below runs.
            var result = await bandwidthStatusService.Execute(token).ConfigureAwait(false);
            LogBandwidthStatus(result);
            ReportBandwidthStatusChanged(result);
            return result;
        }

        public async Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken token)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0} called", "SubmitBandwidthLimitReached");
            BandwidthLogger.Trace(CultureInfo.InvariantCulture, "{0} called", "SubmitBandwidthLimitReached");
            // Unlike the query, this goes straight to the subclass and bypasses
            // bandwidthStatusService.
            var result = await SubmitBandwidthLimitReachedInternal(token).ConfigureAwait(false);
            LogBandwidthStatus(result);
            ReportBandwidthStatusChanged(result);
            return result;
        }

        protected abstract Task<BandwidthStatus> QueryBandwidthFor24HoursInternal(CancellationToken token);

        protected abstract Task<BandwidthStatus> SubmitBandwidthLimitReachedInternal(CancellationToken token);

        async Task<BandwidthStatus> FetchBandwidthStatusForCancellationToken(CancellationToken token)
        {
            return await QueryBandwidthFor24HoursInternal(token).ConfigureAwait(false);
        }

        void LogBandwidthStatus(BandwidthStatus bandwidthStatus)
        {
            Logger.Info(CultureInfo.InvariantCulture, "{0}: {1}", "Backend result", bandwidthStatus);
            BandwidthLogger.Trace(CultureInfo.InvariantCulture, "{0}: {1}", "Backend result", bandwidthStatus);
        }

        /// <summary>
        /// Atomically stores the new status and gets the old one back; if the two compare equal
        /// with ==, it returns without logging or reporting. Example: receiving status A and then A
        /// again reports only once, while A then B reports both. A null result is stored and logged
        /// but not reported.
        /// </summary>
        void ReportBandwidthStatusChanged(BandwidthStatus bandwidthStatus)
        {
            // ReSharper disable once RedundantCheckBeforeAssignment
            if (Interlocked.Exchange(ref lastBandwidthStatus, bandwidthStatus) == bandwidthStatus)
            {
                return;
            }

            Logger.Info(CultureInfo.InvariantCulture, "{0}: {1}", "Reporting a new bandwidth status", bandwidthStatus);
            BandwidthLogger.Trace(CultureInfo.InvariantCulture, "{0}: {1}", "Reporting a new bandwidth status", bandwidthStatus);
            // Storing a null status still replaces the previous one, so the next non-null status
            // is reported even if it equals the one before the null.
            if (bandwidthStatus != null)
            {
                BandwidthReport.StatusChanged(bandwidthStatus);
            }
        }

        void NetworkStateAwareness_IsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e)
        {
            // Forgets the last status, so the next result reaches the report even if it equals the
            // status seen before the change.
            Interlocked.Exchange(ref lastBandwidthStatus, null);
            Logger.Info("invalidateCache_" + (e.Value ? "True" : "False"));
            BandwidthLogger.Trace("invalidateCache_" + (e.Value ? "True" : "False"));
        }

        public void Dispose()
        {
            // Detaches from the event source, which otherwise keeps a reference to this service
            // and keeps invoking the handler after disposal.
            networkStateAwareness.IsTrafficDivertedChanged -= NetworkStateAwareness_IsTrafficDivertedChanged;
        }
    }
}
