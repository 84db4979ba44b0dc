/*
 * Tracks a user's daily VPN traffic against a limit reported by the 24-hour bandwidth service, and
 * turns it into progress, threshold, blocked and unblocked notifications. Event handlers do not do
 * the work themselves; they hand it to a task queue, and the queued tasks read and change the
 * shared counters and status fields. Update turns tracking on when the service is enabled and the
 * user is not premium. Turning it on subscribes to session counters and queries the current
 * status; turning it off cancels pending requests, stops the reset timer and clears all state.
 * Counter growth seen while traffic is diverted raises the local usage, and UpdateUsage turns
 * usage into a percentage that drives notifications and, at 100%, a limit-reached submission whose
 * returned status is applied in turn. Service requests are retried every 15 seconds until they
 * succeed or are cancelled.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Threading;
using Foundation.Sdk;
using Foundation.Vpn.BandwidthLimit.Reporting;
using Foundation.Vpn.Networking;
using NLog;
using Polly;
using Polly.Retry;

namespace Foundation.Vpn.BandwidthLimit
{
    internal sealed class BandwidthLimitService : IAsyncDisposable, IBandwidthEvents, IDisposable
    {
        /// <summary>
        /// Fixed wait before every retry. RetryTimeSpan returns it for every attempt, so there is
        /// no backoff, and the policy sets no attempt limit.
        /// </summary>
        private static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(15);

        public event ValueEventHandler<BandwidthNotificationData> BandwidthNotification;
        public event ValueEventHandler<BandwidthStatus> BandwidthStatusChanged;

        private readonly AsyncRetryPolicy _retryPolicy;

        private CancellationTokenSource _cancellationTokenSource;
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Percent levels in ascending order. OnProgressChanged takes the last entry that progress
        /// meets, so the order matters; for example, 85% selects 80.
        /// </summary>
        private static readonly int[] _thresholds = { 50, 80, 100 };

        private readonly INetworkStateAwareness _networkAwareness;
        private readonly IDisposable _isPremiumChangedObserver;
        private readonly Timer _resetTimer;
        private readonly TaskQueue _taskQueue;

        /// <summary>
        /// True while subscribed to SessionStatistics.CountersChanged. It makes repeated Activate
        /// or Deactivate calls do nothing.
        /// </summary>
        private bool _counterReportingActive;

        private long _consumed;
        /// <summary>
        /// Last counter total seen while traffic was diverted. The next total is compared with it
        /// to get the new traffic; it starts at 0 and is cleared only by Deactivate.
        /// </summary>
        private long _consumedOnNetworkDiverted;
        /// <summary>
        /// Local usage estimate: the server's consumed value, plus counter deltas added since that
        /// status arrived.
        /// </summary>
        private long _usage;
        private long _limit;
        /// <summary>
        /// Last applied status. It is null until the first status after activation, and UpdateUsage
        /// skips progress while it is null.
        /// </summary>
        private BandwidthStatus _bandwidthStatus;
        /// <summary>
        /// Highest threshold already announced in this period; 0 means none has been announced yet.
        /// </summary>
        private int _lastThreshold;

        public BandwidthLimitService(IBandwidth24HoursService bandwidth24HoursService, IBandwidthLogger bandwidthLogger, INetworkStateAwareness networkStateAwareness,
            IBandwidthReport bandwidthReport, IVpnSessionStatistics sessionStatistics, IValueProviderCatalog valueProviderCatalog)
        {
            // Created up front so queued tasks always have a token to read; Activate and
            // Deactivate replace it.
            _cancellationTokenSource = new CancellationTokenSource();

            Bandwidth24HoursService = Check.NotNull(bandwidth24HoursService, nameof(bandwidth24HoursService));
            BandwidthLogger = Check.NotNull(bandwidthLogger, nameof(bandwidthLogger));
            _networkAwareness = Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            BandwidthReport = Check.NotNull(bandwidthReport, nameof(bandwidthReport));
            SessionStatistics = Check.NotNull(sessionStatistics, nameof(sessionStatistics));
            IsPremiumValueProvider = Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog)).Get("is premium", Bool.False);
            // The observer handle is kept so Dispose can detach the premium-change callback.
            IsPremiumValueProvider.TryObserveValueChanged(OnIsPremiumChanged, out _isPremiumChangedObserver);

            _taskQueue = new TaskQueue();
            // No due time is given, so the timer stays idle until a limit-reached status arms it
            // with Change.
            _resetTimer = new Timer(OnBandwidthLimitReset);
            _retryPolicy = CreateRetryPolicy();

            // Subscribed last, after the queue and timer exist, because every handler enqueues
            // onto _taskQueue.
            Bandwidth24HoursService.BandwidthStatusChanged += OnBandwidthStatusChanged;
            Bandwidth24HoursService.IsEnabledChanged += OnIsEnabledChanged;
            _networkAwareness.IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;
        }

        private IBandwidth24HoursService Bandwidth24HoursService { get; }
        private IBandwidthReport BandwidthReport { get; }
        private IBandwidthLogger BandwidthLogger { get; }
        private IVpnSessionStatistics SessionStatistics { get; }
        private IValueProvider<Bool> IsPremiumValueProvider { get; }
        /// <summary>
        /// Checked both when deciding to activate and on every incoming status, so a premium or
        /// disabled state drops status updates.
        /// </summary>
        private bool IsUpdateAllowed => Bandwidth24HoursService.IsEnabled && !(bool)IsPremiumValueProvider.Value;

        #region Disposable
        /// <summary>
        /// Deactivate and the timer stop go through the queue behind any tasks already queued. The
        /// queue is then disposed, and Dispose detaches the events and frees the rest.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            await _taskQueue.Enqueue(Deactivate).ConfigureAwait(false);
            await _taskQueue.Enqueue(() => _resetTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan)).ConfigureAwait(false);
            await _taskQueue.DisposeAsync().ConfigureAwait(false);
            Dispose();
        }

        public void Dispose()
        {
            Bandwidth24HoursService.BandwidthStatusChanged -= OnBandwidthStatusChanged;
            Bandwidth24HoursService.IsEnabledChanged -= OnIsEnabledChanged;
            _networkAwareness.IsTrafficDivertedChanged -= OnIsTrafficDivertedChanged;

            _isPremiumChangedObserver.Dispose();
            _resetTimer.Dispose();
            _taskQueue.Dispose();
            _cancellationTokenSource.Dispose();
        }
        #endregion

        /// <summary>
        /// Timer callback. It only enqueues the follow-up query, so that query runs as a queued
        /// task like other state changes.
        /// </summary>
        private void OnBandwidthLimitReset(object state)
        {
            _taskQueue.Enqueue(QueryBandwidthAfterReset);
        }

        private static FormattedTraffic ToFormattedTraffic(long bytes) => FormattedTraffic.Format(bytes);

        /// <summary>
        /// Percentage of value in total; for example, 400 of 500 gives 80.
        /// </summary>
        private static double CalculatePercentage(double value, double total)
        {
            Check.InRange(ref total, 0d, double.MaxValue, nameof(total));
            return value / total * 100;
        }

        #region Event Handlers
        private void OnBandwidthStatusChanged(object sender, ValueEventArgs<BandwidthStatus> args)
        {
            // Defers handling to _taskQueue instead of doing it inside the event raiser's call.
            _taskQueue.Enqueue(() => OnBandwidthStatusChanged(args.Value));
        }

        private void OnCountersChanged(object sender, ValueEventArgs<VpnConnectionCounters> e)
        {
            _taskQueue.Enqueue(() => OnCountersChanged(e.Value));
        }
        #endregion

        #region Bandwidth Status
        /// <summary>
        /// Applies a server status. Null input, or tracking not allowed, leaves all state
        /// unchanged.
        /// </summary>
        private async ValueTask OnBandwidthStatusChanged(BandwidthStatus bandwidthStatus)
        {
            if (bandwidthStatus == null)
            {
                return;
            }

            if (!IsUpdateAllowed)
            {
                return;
            }

            var bandwidthConsumed = bandwidthStatus.Consumed;

            _limit = bandwidthStatus.Limit;
            _consumed = bandwidthConsumed;

            var oldBandwidthStatus = _bandwidthStatus;
            _bandwidthStatus = bandwidthStatus;

            if (BandwidthLogger.IsTraceEnabled)
            {
                BandwidthLogger.Trace(CultureInfo.InvariantCulture, "Bandwidth consumed {0}/{1}.", ToFormattedTraffic(_consumed), ToFormattedTraffic(_limit));
            }

            // Called after _bandwidthStatus is replaced, so progress uses the new limit. It also
            // resets _usage to the server's value, dropping local deltas.
            await UpdateUsage(bandwidthConsumed).ConfigureAwait(false);

            // With no previous status, comparing against a null bool? gives true. So the first
            // status after activation emits Blocked if the limit is reached, while the old != null
            // check below keeps it from emitting Available.
            var isLimitReachedChanged = bandwidthStatus.IsLimitReached != oldBandwidthStatus?.IsLimitReached;

            if (bandwidthStatus.IsLimitReached)
            {
                if (isLimitReachedChanged)
                {
                    OnBandwidthLimitReached(bandwidthStatus);
                }

                // One-shot wake-up when the period resets. It is re-armed on every limit-reached
                // status.
                _resetTimer.Change(bandwidthStatus.ResetTimeRemaining, Timeout.InfiniteTimeSpan);
            }
            else
            {
                if (isLimitReachedChanged && oldBandwidthStatus != null)
                {
                    OnBandwidthLimitReset(bandwidthStatus);
                    // Lets every threshold be announced again in the new period.
                    _lastThreshold = 0;
                }
                _resetTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }

            BandwidthStatusChanged.SafeEmit(this, bandwidthStatus);
        }

        /// <summary>
        /// Emits the progress notification, holding it under 100% until the server confirms the
        /// block. For example, with limit 500 and usage 520 (104%) but no block yet, it shows 99.9%
        /// and traffic 499.
        /// </summary>
        private void OnProgress(double progress, BandwidthStatus bandwidthStatus)
        {
            var displayedProgress = progress;

            if (progress >= 100)
            {
                displayedProgress = bandwidthStatus.IsLimitReached ? 100 : 99.9;
            }

            var displayedUsage = _usage;

            if (!bandwidthStatus.IsLimitReached && progress >= 100)
            {
                // Didn't receive a response from the service yet, so must adjust it locally
                // to avoid sudden status switch to 100/100 on the UI countdown
                displayedUsage = _limit - 1;
            }

            var data = new BandwidthNotificationData
            {
                NotificationType = BandwidthNotificationType.BandwidthProgress,
                Traffic = displayedUsage,
                Limit = bandwidthStatus.Limit,
                Progress = displayedProgress,
            };

            BandwidthNotification.SafeEmit(this, data);
        }

        /// <summary>
        /// Announces each threshold at most once per period, because only a strictly higher level
        /// than _lastThreshold gets past the check. Below 50%, LastOrDefault returns 0, which never
        /// passes.
        /// </summary>
        private async ValueTask OnProgressChanged(double progress, BandwidthStatus bandwidthStatus)
        {
            var lastThreshold = _thresholds
                    .LastOrDefault(threshold => progress >= threshold);

            if (lastThreshold <= _lastThreshold)
            {
                return;
            }

            _lastThreshold = lastThreshold;

            _logger.Info(CultureInfo.InvariantCulture, "Bandwidth last threshold reached value {0}.", lastThreshold);

            BandwidthLogger.Trace(CultureInfo.InvariantCulture, "Bandwidth last threshold reached value {0}.", lastThreshold);

            if (lastThreshold < 100)
            {
                BandwidthLogger.Trace(CultureInfo.InvariantCulture, "Bandwidth threshold below {0}.", lastThreshold);
                OnThresholdChanged(bandwidthStatus, lastThreshold);
                return;
            }

            // The server already reports the block, so there is no need to submit it again.
            if (bandwidthStatus.IsLimitReached)
            {
                return;
            }

            try
            {
                // The status returned by the submission is fed straight back through
                // OnBandwidthStatusChanged within the same task, which can emit the Blocked
                // notification and arm the reset timer.
                var status = await SubmitBandwidthLimitReached(_cancellationTokenSource.Token).ConfigureAwait(false);

                await OnBandwidthStatusChanged(status).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Reports the block with the current usage and emits a Blocked notification carrying the
        /// reset timing; Usage here is the percentage, fixed at 100.
        /// </summary>
        private void OnBandwidthLimitReached(BandwidthStatus status)
        {
            BandwidthLogger.Trace("Bandwidth blocked.");

            BandwidthReport.Blocked(_usage);

            var data = new BandwidthNotificationData
            {
                NotificationType = BandwidthNotificationType.BandwidthBlocked,
                IsLimitReached = status.IsLimitReached,
                ResetTimeRemaining = status.ResetTimeRemaining,
                NextPeriodStart = status.NextPeriodStart,
                Limit = status.Limit,
                Usage = 100,
            };

            BandwidthNotification.SafeEmit(this, data);
        }

        /// <summary>
        /// Reports the unblock with the usage at that moment and emits an Available notification
        /// carrying the new limit.
        /// </summary>
        private void OnBandwidthLimitReset(BandwidthStatus status)
        {
            BandwidthLogger.Trace("Bandwidth unblocked.");

            BandwidthReport.Unblocked(_usage);

            var data = new BandwidthNotificationData
            {
                NotificationType = BandwidthNotificationType.BandwidthAvailable,
                Limit = status.Limit,
            };

            BandwidthNotification.SafeEmit(this, data);
        }

        /// <summary>
        /// Handles the 50% and 80% thresholds. The submission is started without waiting on its
        /// result, and the notification's Usage is the threshold percentage.
        /// </summary>
        private void OnThresholdChanged(BandwidthStatus status, int usage)
        {
            BandwidthLogger.Trace("Bandwidth used.");

            BandwidthReport.LimitReached(_usage, usage);

            SubmitBandwidthLimitReached();

            var data = new BandwidthNotificationData
            {
                NotificationType = BandwidthNotificationType.Bandwidth,
                Usage = usage,
                Limit = status.Limit,
            };

            BandwidthNotification.SafeEmit(this, data);
        }
        #endregion

        #region Activity
        private void OnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e) 
        {
            // Handing the work to _taskQueue defers the diversion change instead of handling it
            // inside the event raiser's call.
            _taskQueue.Enqueue(OnNetworkDivertedChanged);
        }

        private void OnIsPremiumChanged(object sender, EventArgs e)
        {
            _taskQueue.Enqueue(Update);
        }
        
        private void OnIsEnabledChanged(object sender, ValueEventArgs<bool> e)
        {
            _taskQueue.Enqueue(Update);
        }

        /// <summary>
        /// Re-evaluates whether tracking should run and switches on or off. Both directions do
        /// nothing if tracking is already in that state.
        /// </summary>
        private async Task Update()
        {
            if (IsUpdateAllowed)
            {
                await Activate().ConfigureAwait(false);
            }
            else
            {
                Deactivate();
            }
        }

        private async Task Activate()
        {
            if (_counterReportingActive)
            {
                return;
            }

            // Cancelling the old token stops any request still retrying from an earlier activation
            // before a fresh token is issued.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();

            _counterReportingActive = true;

            // Counters are subscribed before the first query, so traffic reported during the query
            // is still received and queued.
            SessionStatistics.CountersChanged += OnCountersChanged;

            BandwidthLogger.Trace("Bandwidth updater activated.");

            try
            {
                // The initial query retries until it succeeds, unless the token is cancelled;
                // cancellation simply ends activation without a status.
                var status = await QueryBandwidth(_cancellationTokenSource.Token).ConfigureAwait(false);

                await OnBandwidthStatusChanged(status).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// Stops tracking and clears every counter, threshold and status field, so the next
        /// activation starts from the server's data.
        /// </summary>
        private void Deactivate()
        {
            if (!_counterReportingActive)
            {
                return;
            }

            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = new CancellationTokenSource();

            _counterReportingActive = false;

            SessionStatistics.CountersChanged -= OnCountersChanged;

            _resetTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

            _consumed = 0;
            _consumedOnNetworkDiverted = 0;
            _usage = 0;
            _limit = 0;
            _bandwidthStatus = null;
            _lastThreshold = 0;

            BandwidthLogger.Trace("Bandwidth updater deactived.");
        }

        private async Task OnNetworkDivertedChanged()
        {
            // Waits the SDK-defined delay after a diversion change before re-evaluating whether
            // tracking should run.
            await Task.Delay(SdkDefaults.WaitAfterTrafficDiverted).ConfigureAwait(false);
            await Update().ConfigureAwait(false);
        }

        /// <summary>
        /// Counts traffic only while it is diverted. For example, totals of 1000 then 1500 add 1000
        /// (from a base of 0) and then 500. A smaller total resets the base without changing usage.
        /// </summary>
        private async ValueTask OnCountersChanged(VpnConnectionCounters counters)
        {
            var consumed = counters.TotalBytes;

            if (BandwidthLogger.IsTraceEnabled)
            {
                BandwidthLogger.Trace(CultureInfo.InvariantCulture, "Counters changed received {0} / {1}, total {2}.", ToFormattedTraffic(counters.ReceivedBytes), ToFormattedTraffic(counters.TransmittedBytes), ToFormattedTraffic(consumed));
            }

            if (consumed > 0 && _networkAwareness.IsTrafficDiverted)
            {
                var bandwidthConsumptionDelta = consumed - _consumedOnNetworkDiverted;

                _consumedOnNetworkDiverted = consumed;

                if (bandwidthConsumptionDelta > 0)
                {
                    var newUsage = _usage + bandwidthConsumptionDelta;

                    await UpdateUsage(newUsage).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Negative values are ignored. Without a status or a positive limit, usage is stored but
        /// no progress is computed.
        /// </summary>
        private async ValueTask UpdateUsage(long usage)
        {
            if (usage < 0)
                return;

            _usage = usage;

            if (_bandwidthStatus != null && _limit > 0)
            {
                var progress = CalculatePercentage(usage, _limit);

                OnProgress(progress, _bandwidthStatus);
                await OnProgressChanged(progress, _bandwidthStatus).ConfigureAwait(false);
            }
        }
        #endregion

        #region Requests
        /// <summary>
        /// Runs when the reset timer fires. If the service still reports the limit as reached, the
        /// timer is re-armed to check again in 60 seconds; the status is not otherwise applied
        /// here.
        /// </summary>
        private async Task QueryBandwidthAfterReset()
        {
            BandwidthStatus status;

            try
            {
                status = await QueryBandwidth(_cancellationTokenSource.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            if (status != null && status.IsLimitReached)
            {
                _resetTimer.Change(TimeSpan.FromSeconds(60), Timeout.InfiniteTimeSpan);
            }
        }

        private async Task<BandwidthStatus> QueryBandwidth(CancellationToken token)
        {
            // The context's operation key lets OnRetry log which request failed.
            var context = new Context(nameof(QueryBandwidth));

            var status = await _retryPolicy.ExecuteAsync<BandwidthStatus>(QueryBandwidth, context, token);

            return status;
        }

        /// <summary>
        /// Single attempt run by the retry policy. Any exception other than cancellation makes the
        /// policy wait and call it again.
        /// </summary>
        private async Task<BandwidthStatus> QueryBandwidth(Context context, CancellationToken token)
        {
            var status = await Bandwidth24HoursService.QueryBandwidthFor24Hours(token);

            _logger.Trace<string, BandwidthStatus>(CultureInfo.InvariantCulture, "{0} {1}.", nameof(QueryBandwidth), status);

            BandwidthLogger.Trace<string, BandwidthStatus>(CultureInfo.InvariantCulture, "{0} {1}.", nameof(QueryBandwidth), status);

            return status;
        }

        /// <summary>
        /// Submission with no result needed; cancellation after deactivation is swallowed.
        /// </summary>
        private async Task SubmitBandwidthLimitReached()
        {
            try
            {
                await SubmitBandwidthLimitReached(_cancellationTokenSource.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken token)
        {
            var context = new Context(nameof(SubmitBandwidthLimitReached));

            var status = await _retryPolicy.ExecuteAsync<BandwidthStatus>(SubmitBandwidthLimitReached, context, token);

            return status;
        }

        private async Task<BandwidthStatus> SubmitBandwidthLimitReached(Context context, CancellationToken token)
        {
            var status = await Bandwidth24HoursService.SubmitBandwidthLimitReached(token);

            _logger.Trace<string, BandwidthStatus>(CultureInfo.InvariantCulture, "{0} {1}.", nameof(SubmitBandwidthLimitReached), status);

            BandwidthLogger.Trace<string, BandwidthStatus>(CultureInfo.InvariantCulture, "{0} {1}.", nameof(SubmitBandwidthLimitReached), status);

            return status;
        }
        #endregion

        #region Polly
        /// <summary>
        /// Every exception except OperationCanceledException is retried indefinitely. Cancellation
        /// is passed through to the callers, whose catch blocks end the operation.
        /// </summary>
        private AsyncRetryPolicy CreateRetryPolicy()
        {
            return Policy
                .Handle<Exception>(e => !(e is OperationCanceledException))
                .WaitAndRetryForeverAsync(RetryTimeSpan, OnRetry);
        }

        /// <summary>
        /// Logs each failed attempt with its operation key, then traces the attempt number and the
        /// wait before the next try.
        /// </summary>
        private void OnRetry(Exception exception, int retry, TimeSpan nextRetry, Context context)
        {
            _logger.Error(exception, "Retry {0}.", context.OperationKey);

            BandwidthLogger.Trace<string, int, TimeSpan>(CultureInfo.InvariantCulture, "{0} {1} {2}.", context.OperationKey, retry, nextRetry);
        }

        private static TimeSpan RetryTimeSpan(int attempt, Context context) => RetryDelay;
        #endregion
    }
}
