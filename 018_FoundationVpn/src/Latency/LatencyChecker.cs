/*
 * Periodically measures how long TCP connections to port 443 of the tunnel server take while
 * traffic is diverted through the tunnel, and publishes the average as Latency. A change in
 * diverted traffic starts or ends a session. On connect it resets Latency, creates a cancellation
 * source and subscribes to parameter changes; on disconnect it cancels that source and
 * unsubscribes. Both then call UpdateTimerState, which arms or stops the timer from IsEnabled and
 * CheckInterval. Each timer tick runs MeasureLatency, at most one at a time, which sends warmup
 * pings and then averages the successful measured pings, each retried through a shared Polly
 * policy.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Diagnostics;
using Foundation.Networking;
using Foundation.Common.Networking;
using Foundation.Vpn.Networking;
using NLog;
using Polly;
using Polly.Retry;

namespace Foundation.Vpn.Latency
{
    internal sealed class LatencyChecker : ILatencyChecker
    {
        static readonly ILogger s_logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Per-connection timeout given to TcpPing.SendAsync on every ping attempt, including
        /// retries.
        /// </summary>
        static readonly TimeSpan s_connectionTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Only timeouts and ping failures are retried, and other exceptions pass straight to the
        /// caller. RetryAsync(3) allows three retries after the first failure, so one ping is tried
        /// at most four times, with a warning logged for retry numbers 1 to 3.
        /// </summary>
        static readonly AsyncRetryPolicy s_retryPolicy = Policy
            .Handle<TimeoutException>()
            .Or<TcpPingException>()
            .RetryAsync(3, (exception, number) =>
                s_logger.Warn(exception, CultureInfo.InvariantCulture,
                    "{0}({1})", nameof(LatencyChecker), number));

        readonly INetworkStateAwareness m_networkStateAwareness;
        readonly ITunnelConnectionInfo m_tunnelConnectionInfo;

        readonly TcpPing m_tcpPing;
        /// <summary>
        /// Created stopped, with infinite due time and period; only UpdateTimerState arms or stops
        /// it.
        /// </summary>
        readonly Timer m_timer;

        /// <summary>
        /// Guards m_latency only.
        /// </summary>
        readonly ReaderWriterLockSlim m_lock = new ReaderWriterLockSlim();
        /// <summary>
        /// Serialises timer Change calls made from connection and parameter events, and lets
        /// Dispose wait for a call that is in progress.
        /// </summary>
        readonly SemaphoreSlim m_timerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Holds 1 while a timer-driven measurement runs and 0 otherwise; it is switched with
        /// Interlocked so overlapping ticks skip rather than measure twice.
        /// </summary>
        long m_measuring;

        TimeSpan m_latency;
        /// <summary>
        /// Replaced on each connect and cancelled on disconnect. It is null before the first
        /// connect, and measurements then run with the default, uncancellable token.
        /// </summary>
        CancellationTokenSource m_activeToken;

        event ValueEventHandler<TimeSpan> InternalLatencyUpdated;

        readonly ILatencyCheckerParametersInternal m_parameters;

        public LatencyChecker(
            [NotNull] ILatencyCheckerParametersInternal parameters,
            [NotNull] INetworkStateAwareness networkStateAwareness,
            [NotNull] ITunnelConnectionInfo tunnelConnectionInfo,
            [NotNull] ISocketFactory socketFactory)
        {
            Check.NotNull(parameters, nameof(parameters));
            Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            Check.NotNull(tunnelConnectionInfo, nameof(tunnelConnectionInfo));
            Check.NotNull(socketFactory, nameof(socketFactory));

            m_parameters = parameters;

            m_networkStateAwareness = networkStateAwareness;
            m_tunnelConnectionInfo = tunnelConnectionInfo;
            m_tcpPing = new TcpPing { SocketFactory = socketFactory.CreateSocket, SocketFinalizer = socketFactory.DestroySocket };
            m_timer = new Timer(CheckTimerCallback, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

            // This event alone drives measurement, so the timer stays stopped until traffic is
            // diverted.
            m_networkStateAwareness.IsTrafficDivertedChanged += HandleChanged;
        }

        public event ValueEventHandler<TimeSpan> LatencyUpdated
        {
            add => InternalLatencyUpdated += value;
            remove => InternalLatencyUpdated -= value;
        }

        public TimeSpan Latency
        {
            get
            {
                m_lock.EnterReadLock();
                try
                {
                    return m_latency;
                }
                finally
                {
                    m_lock.ExitReadLock();
                }
            }
            // An upgradeable read lock makes the equality check and the write one atomic step.
            // Assigning the current value changes nothing and raises no event.
            private set
            {
                m_lock.EnterUpgradeableReadLock();
                try
                {
                    if (value == m_latency) return;
                    m_lock.EnterWriteLock();
                    m_latency = value;
                    m_lock.ExitWriteLock();
                }
                finally
                {
                    m_lock.ExitUpgradeableReadLock();
                }

                // Raised only after every lock is released. Under the default no-recursion policy,
                // a handler that reads Latency while this thread still held the lock would throw
                // LockRecursionException.
                InternalLatencyUpdated.SafeEmit(this, value);
            }
        }


        ILatencyCheckerParametersInternal Parameters => m_parameters;

        public void Dispose()
        {
            s_logger.Trace("Dispose");
            m_networkStateAwareness.IsTrafficDivertedChanged -= HandleChanged;
            m_activeToken?.Dispose();
            m_timer.Dispose();
            m_lock.Dispose();
            // Waits out any UpdateTimerState call that still holds the semaphore before disposing
            // it.
            m_timerSemaphore.Wait();
            m_timerSemaphore.Dispose();
        }

        public async Task UpdateLatency()
        {
            s_logger.Trace("UpdateLatency");
            try
            {
                // Returns without touching Latency when measuring is disabled. Errors,
                // cancellation included, are logged and not passed to the caller. This path does
                // not take the m_measuring flag, so it can run alongside a timer measurement.
                if (!Parameters.IsEnabled)
                    return;
                Latency = await MeasureLatency(m_activeToken?.Token ?? default);
            }
            catch (Exception e)
            {
                s_logger.Error(e, CultureInfo.InvariantCulture, "{0} Exception", nameof(UpdateLatency));
            }
        }

        void HandleChanged(object sender, ValueEventArgs<bool> c)
        {
            if (c.Value)
                HandleConnected();
            else
                HandleDisconnected();
        }

        void HandleConnected()
        {
            s_logger.Trace("Connected");
            // Resets to zero so subscribers see a fresh value for the new connection until the
            // first measurement completes.
            Latency = TimeSpan.Zero;
            m_activeToken = new CancellationTokenSource();
            Parameters.IsEnabledChanged += HandleIsEnabledChanged;
            Parameters.CheckIntervalChanged += HandleCheckIntervalChanged;
            UpdateTimerState();
        }

        void HandleDisconnected()
        {
            s_logger.Trace("Disconnected");
            // A measurement in flight stops at its next cancellation check, which comes between
            // pings, not during one.
            m_activeToken?.Cancel();
            Parameters.IsEnabledChanged -= HandleIsEnabledChanged;
            Parameters.CheckIntervalChanged -= HandleCheckIntervalChanged;
            // Reapplies the timer state from IsEnabled after the handlers are removed, so later
            // parameter changes no longer reach UpdateTimerState.
            UpdateTimerState();
        }

        void UpdateTimerState()
        {
            s_logger.Trace($"{nameof(UpdateTimerState)}");
            try
            {
                m_timerSemaphore.Wait();
                try
                {
                    if (Parameters.IsEnabled)
                    {
                        s_logger.Trace(CultureInfo.InvariantCulture, "{0} enabled", nameof(UpdateTimerState));
                        // A due time of zero runs the first measurement at once and then repeats
                        // it every CheckInterval; each Change call restarts that schedule.
                        m_timer.Change(TimeSpan.Zero, Parameters.CheckInterval);
                    }
                    else
                    {
                        s_logger.Trace(CultureInfo.InvariantCulture, "{0} disabled", nameof(UpdateTimerState));
                        m_timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                    }
                }
                finally
                {
                    m_timerSemaphore.Release();
                }
            }
            catch (Exception e)
            {
                s_logger.Error(e, CultureInfo.InvariantCulture,
                    "{0} Exception", nameof(UpdateTimerState));
            }
        }

        /// <summary>
        /// Declared async void to fit the timer callback signature, so every exception has to be
        /// caught here.
        /// </summary>
        async void CheckTimerCallback(object state)
        {
            s_logger.Trace("");

            // A tick is skipped when the flag is already 1. For example, a 30 s measurement with a
            // 10 s interval skips the ticks at 10 s and 20 s.
            if (Interlocked.CompareExchange(ref m_measuring, 1, 0) == 1)
                return;

            try
            {
                Latency = await MeasureLatency(m_activeToken?.Token ?? default);
            }
            catch (InvalidOperationException)
            {
                // ignored
            }
            catch (OperationCanceledException)
            {
                // Reached when a disconnect cancels the active token, either during a measurement
                // or before a tick starts one.
                s_logger.Info(CultureInfo.InvariantCulture, "Canceled", nameof(CheckTimerCallback));
            }
            catch (TimeoutException te)
            {
                s_logger.Error(te, CultureInfo.InvariantCulture, "{0} Ping timeout", nameof(CheckTimerCallback));
            }
            catch (TcpPingException pe)
            {
                s_logger.Error(pe, CultureInfo.InvariantCulture, "{0} TcpPingException", nameof(CheckTimerCallback));
            }
            catch (Exception e)
            {
                s_logger.Error(e, CultureInfo.InvariantCulture, "{0} Exception", nameof(CheckTimerCallback));
                // Only unexpected exception types are reported beyond the log.
                ExceptionPolicy.ReportException(e);
            }
            finally
            {
                Interlocked.CompareExchange(ref m_measuring, 0, 1);
            }
        }

        async Task<TimeSpan> MeasureLatency(CancellationToken token)
        {
            s_logger.Trace(nameof(MeasureLatency));
            // WarmupPings is re-read at each loop check. Warmup results are discarded, and warmup
            // failures are logged but not counted.
            for (var i = 1; i <= Parameters.WarmupPings; ++i)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    var latency = await s_retryPolicy
                        .ExecuteAsync(SendPingAsync, CreateContext());
                    s_logger.Trace(CultureInfo.InvariantCulture, "{0}({1}) {2}:{3} {4}ms", nameof(MeasureLatency),
                        i,
                        m_tunnelConnectionInfo.ServerEndPoint.Address,
                        443,
                        latency.TotalMilliseconds);
                }
                catch (Exception e)
                {
                    s_logger.Error(e, CultureInfo.InvariantCulture, "{0}({1}) Warmup error", nameof(MeasureLatency),
                        i);
                }
            }

            // Pings is read once here, so a change made during a measurement affects only the next
            // one.
            var count = Parameters.Pings;
            var totalLatency = TimeSpan.Zero;
            var successAttempts = 0;

            for (var i = 1; i <= count; ++i)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    var latency = await s_retryPolicy
                        .ExecuteAsync(SendPingAsync, CreateContext());
                    s_logger.Trace(CultureInfo.InvariantCulture, "{0}({1}) {2}:{3} {4}ms", nameof(MeasureLatency),
                        i,
                        m_tunnelConnectionInfo.ServerEndPoint.Address,
                        443,
                        latency.TotalMilliseconds);
                    ++successAttempts;
                    totalLatency += latency;
                }
                catch (Exception e)
                {
                    // A ping that still fails after its retries is logged and left out of the
                    // average, and the remaining pings go on.
                    s_logger.Error(e, CultureInfo.InvariantCulture, "{0}({1}) Error", nameof(MeasureLatency), i);
                }
            }

            // Averages the successful pings only. With four pings of 40, 60 and 50 ms and one
            // failure, 150 ms / 3 = 50 ms. If none succeed, InfiniteTimeSpan (-1 ms) is returned
            // and published as Latency.
            var result = successAttempts > 0
                ? new TimeSpan(totalLatency.Ticks / successAttempts)
                : Timeout.InfiniteTimeSpan;

            s_logger.Info(CultureInfo.InvariantCulture,
                "{0} {1} {2}ms",
                nameof(MeasureLatency),
                m_tunnelConnectionInfo.ServerEndPoint.Address,
                result.TotalMilliseconds);
            return result;
        }

        void HandleIsEnabledChanged(object sender, ValueEventArgs<bool> e)
        {
            s_logger.Trace(CultureInfo.InvariantCulture, "{0} {1}", nameof(HandleIsEnabledChanged),
                e.Value);
            UpdateTimerState();
        }

        void HandleCheckIntervalChanged(object sender, ValueEventArgs<TimeSpan> e)
        {
            s_logger.Trace(CultureInfo.InvariantCulture, "{0} {1}", nameof(HandleCheckIntervalChanged),
                e.Value);
            UpdateTimerState();
        }

        /// <summary>
        /// Each ping gets a new Polly Context, which carries the pinger and the server address to
        /// the static SendPingAsync. The address is read when the context is built, so all retries
        /// of one ping use the same address.
        /// </summary>
        Context CreateContext()
        {
            var context = new Context();

            context.Add("tcpPing", m_tcpPing);
            context.Add("address", m_tunnelConnectionInfo.ServerEndPoint.Address);

            return context;
        }

        static async Task<TimeSpan> SendPingAsync(Context context)
        {
            var tcpPing = (TcpPing) context["tcpPing"];
            var address = (IPAddress) context["address"];
            // The port is fixed at 443, and each attempt is bounded by the one-minute connection
            // timeout.
            return await tcpPing.SendAsync(address, 443, s_connectionTimeout);
        }
    }
}
