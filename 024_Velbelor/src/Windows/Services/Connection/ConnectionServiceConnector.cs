namespace Velbelor.Windows.Services.Connection
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    using Bandwidth;
    using Foundation.Common;
    using Foundation.Vpn;
    using Foundation.Vpn.Common;
    using NLog;

    /// <summary>
    /// Adds more connection logic, decorates the service.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal sealed class ConnectionServiceConnector : IConnectionService, IDisposable
    {
        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILogger Logger;

        private ValueEventHandler<ConnectionState> m_stateChanged;
        private readonly IConnectionService m_connectionService;
        private readonly IBandwidthService m_bandwidthService;

        /// <summary>
        /// Initializes static members of the <see cref="ConnectionServiceConnector"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ConnectionServiceConnector()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionServiceConnector"/> class.
        /// </summary>
        /// <param name="connectionService">
        /// The connection service.
        /// </param>
        /// <param name="bandwidthService">
        /// The bandwidth service.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConnectionServiceConnector(IConnectionService connectionService, IBandwidthService bandwidthService)
        {
            if (connectionService == null)
            {
                throw new ArgumentNullException("connectionService");
            }

            if (bandwidthService == null)
            {
                throw new ArgumentNullException("bandwidthService");
            }

            this.m_connectionService = connectionService;
            this.m_bandwidthService = bandwidthService;

            // Subscribing here means the decorated services keep this instance reachable until
            // Dispose unsubscribes it.
            this.DecoratedService.StateChanged += this.HandleConnectionStateChanged;
            // Also listens to the bandwidth service, so a limit reached while connected or
            // connecting can end the connection.
            this.BandwidthService.BandwidthLimitStateChanged += this.HandleBandwidthLimitStateChanged;
        }

        /// <summary>
        /// Raised when the connection state changes.
        /// </summary>
        public event ValueEventHandler<ConnectionState> StateChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                ValueEventHandler<ConnectionState> handler;
                ValueEventHandler<ConnectionState> currentHandler = this.m_stateChanged;
                // This loop adds a handler without a lock. CompareExchange stores the combined
                // delegate only if the field still holds the value read. If another thread changed
                // it first, the loop retries with the fresh value, so no concurrent subscriber is
                // lost.
                do
                {
                    handler = currentHandler;
                    var updatedHandler = (ValueEventHandler<ConnectionState>)Delegate.Combine(handler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref this.m_stateChanged, updatedHandler, handler);
                }
                while (currentHandler != handler);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                ValueEventHandler<ConnectionState> handler;
                ValueEventHandler<ConnectionState> currentHandler = this.m_stateChanged;
                // This loop removes a handler the same lock-free way, retrying until no other
                // thread has changed the field in between.
                do
                {
                    handler = currentHandler;
                    var updatedHandler = (ValueEventHandler<ConnectionState>)Delegate.Remove(handler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref this.m_stateChanged, updatedHandler, handler);
                }
                while (currentHandler != handler);
            }
        }

        /// <summary>
        /// Gets the state of the connection.
        /// </summary>
        /// <value>The state of the connection.</value>
        public ConnectionState State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.DecoratedService.State;
            }
        }

        /// <summary>
        /// Gets the decorated service.
        /// </summary>
        /// <value>The decorated service.</value>
        private IConnectionService DecoratedService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_connectionService;
            }
        }

        /// <summary>
        /// Gets the bandwidth service.
        /// </summary>
        /// <value>The bandwidth service.</value>
        private IBandwidthService BandwidthService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_bandwidthService;
            }
        }

        /// <summary>
        /// Starts connecting to a VPN location for the reason.
        /// </summary>
        /// <param name="location">The location to connect to.</param>
        /// <param name="reason">The reason for this connection.</param>
        /// <returns>Returns the result of the connection attempt.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<ConnectionAttemptResult> Start(VpnLocation location, string reason)
        {
            // Once the full allowance is used, the decorated service is never asked to connect and
            // the caller gets NotConnected.
            if (this.BandwidthService.BandwidthLimitState == Bandwidth.BandwidthLimitState.Reached100Limit)
            {
                Logger.Info(CultureInfo.InvariantCulture, "{0} - Bandwidth reached 100% of limit. Not connecting.", "[Start]");
                return ConnectionAttemptResult.NotConnected;
            }
            // ConfigureAwait(false) means the rest of this method is not sent back to the caller's
            // synchronization context.
            return await this.DecoratedService.Start(location, reason).ConfigureAwait(false);
        }

        /// <summary>
        /// Stops the connection.
        /// </summary>
        /// <param name="reason">The reason for disconnecting.</param>
        /// <returns>Returns a task, which completes when the disconnection did.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<bool> Stop(string reason)
        {
            return await this.DecoratedService.Stop(reason).ConfigureAwait(false);
        }

        /// <summary>
        /// Handles the connection state changed.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The connection state.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleConnectionStateChanged(object sender, ValueEventArgs<ConnectionState> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0} - {1}: {2}", "[195399008]", "Value", e.Value);
            // The state is forwarded with this instance as the sender, so subscribers see the
            // wrapper and not the inner service.
            m_stateChanged.SafeEmit(this, e.Value);
        }

        /// <summary>
        /// Handles the bandwidth limit state changed.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The new bandwidth state.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void HandleBandwidthLimitStateChanged(object sender, ValueEventArgs<BandwidthLimitState> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0} - {1}: {2}", "[195399392]", "Value", e.Value);
            // Only an active or starting connection is stopped. Any other state is left alone when
            // the limit is reached.
            if (e.Value == BandwidthLimitState.Reached100Limit &&
                (this.State == ConnectionState.Connected ||
                 this.State == ConnectionState.Connecting))
            {
                try
                {
                    Logger.Info(CultureInfo.InvariantCulture, "{0} - Disconnecting VPN because of reaching bandwidth limit.", "[195399392]");
                    // This goes through this.Stop, so the call is routed the same way as a stop
                    // requested from outside.
                    await this.Stop("OvuData").ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // A failed stop is only logged, so the bandwidth event source never sees the
                    // exception.
                    Logger.Error(ex, CultureInfo.InvariantCulture, "[195399412]", new object[] { "[195399392]" });
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the decorated services.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Dispose only detaches the handlers. It does not call Dispose on either service.
            this.DecoratedService.StateChanged -= this.HandleConnectionStateChanged;
            this.BandwidthService.BandwidthLimitStateChanged -= this.HandleBandwidthLimitStateChanged;
        }
    }
}
