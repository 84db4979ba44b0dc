/*
 * Relays VPN session lifecycle callbacks as events and tracks whether traffic is currently
 * diverted through the tunnel. The constructor looks up a shared Reason value in a provider
 * catalog, and the session-ended and connection-broken callbacks write into it. Each callback
 * raises its own event first and only then updates IsTrafficDiverted. So IsTrafficDivertedChanged
 * follows the session event and fires only when the flag actually flips: true on start or restart,
 * false on end or break.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;

namespace Foundation.Vpn.Networking
{
    /// <summary>Provides tunnel state management.</summary>
    internal sealed class TunnelStateManager : INetworkStateAwareness, IVpnSessionEvents, INotifyVpnSessionEvents
    {
        #region Instance Fields

        /// <summary>
        /// Shared termination-reason slot filled by the constructor; it can be null, in which case
        /// the SessionTerminationReason setter drops every write.
        /// </summary>
        private readonly IValuable<Reason> sessionTerminationReason;

        private bool isTrafficDiverted;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="TunnelStateManager"/> class.</summary>
        /// <param name="valueProviderCatalog">The value provider catalog.</param>
        public TunnelStateManager(IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(valueProviderCatalog);

            // The lookup key is built from the open TunnelSession<> type and this field's name;
            // the out parameter leaves the field with whatever TryGetValuable assigns.
            valueProviderCatalog
                .Get<Reason>(typeof(TunnelSession<>).GetKeyName(nameof(sessionTerminationReason)))
                .TryGetValuable(out sessionTerminationReason);
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        public event ValueEventHandler<bool>? IsTrafficDivertedChanged;

        /// <inheritdoc />
        public event EventHandler<ValueEventArgs<IVpnConnectionInfo>>? SessionStarted;

        /// <inheritdoc />
        public event EventHandler<ValueEventArgs<IVpnConnectionInfo>>? SessionRestarted;

        /// <inheritdoc />
        public event EventHandler<ValueEventArgs<IVpnConnectionInfo>>? SessionEnded;

        /// <inheritdoc />
        public event EventHandler<ValueEventArgs<IVpnConnectionInfo>>? ConnectionBroken;

        /// <inheritdoc />
        public event EventHandler<ValueEventArgs<Reason>>? SessionAutoTerminated;

        /// <inheritdoc />
        public event EventHandler<FailedToConnectEventArgs>? FailedToConnect;

        /// <inheritdoc />
        public bool IsTrafficDiverted
        {
            get => isTrafficDiverted;
            private set
            {
                // Guards against redundant notifications: a start followed by a restart raises
                // IsTrafficDivertedChanged only once, on the first call.
                if (value == isTrafficDiverted)
                {
                    return;
                }

                // The field is updated before invoking, so handlers that read IsTrafficDiverted
                // see the new value.
                isTrafficDiverted = value;
                IsTrafficDivertedChanged?.Invoke(this, new ValueEventArgs<bool>(value));
            }
        }

        private Reason SessionTerminationReason
        {
            set
            {
                // Without a resolved shared value, the reason is discarded silently rather than
                // throwing.
                if (sessionTerminationReason == null)
                {
                    return;
                }

                sessionTerminationReason.Value = value;
            }
        }

        #endregion

        #region Instance Methods

        /// <summary>Called when the session started.</summary>
        /// <param name="connectionInfo">The connection info.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public void OnSessionStarted(IVpnConnectionInfo connectionInfo)
        {
            Check.NotNull(connectionInfo);

            SessionStarted?.SafeInvoke(this, new ValueEventArgs<IVpnConnectionInfo>(connectionInfo));
            // Set after SessionStarted, so its handlers still observe the previous diverted state.
            IsTrafficDiverted = true;
        }

        /// <summary>Called when the session restarted.</summary>
        /// <param name="connectionInfo">The connection info.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public void OnSessionRestarted(IVpnConnectionInfo connectionInfo)
        {
            Check.NotNull(connectionInfo);

            SessionRestarted?.SafeInvoke(this, new ValueEventArgs<IVpnConnectionInfo>(connectionInfo));
            IsTrafficDiverted = true;
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public void OnSessionEnded(Reason reason, IVpnConnectionInfo connectionInfo)
        {
            Check.NotNull(connectionInfo);

            // The reason is stored before any event, so SessionAutoTerminated and SessionEnded
            // handlers can read it from the shared value; the auto-terminated event, when raised,
            // comes before SessionEnded.
            SessionTerminationReason = reason;
            if (reason.IsAutomatic())
            {
                SessionAutoTerminated?.SafeInvoke(this, new ValueEventArgs<Reason>(reason));
            }

            SessionEnded?.SafeInvoke(this, new ValueEventArgs<IVpnConnectionInfo>(connectionInfo));
            IsTrafficDiverted = false;
        }

        /// <summary>Called when the connection broken.</summary>
        /// <param name="connectionInfo">The connection info.</param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public void OnConnectionBroken(IVpnConnectionInfo connectionInfo)
        {
            Check.NotNull(connectionInfo);

            // A broken connection overwrites any earlier reason with Reason.Empty instead of
            // keeping it.
            SessionTerminationReason = Reason.Empty;
            ConnectionBroken?.SafeInvoke(this, new ValueEventArgs<IVpnConnectionInfo>(connectionInfo));
            IsTrafficDiverted = false;
        }

        /// <summary>
        /// Only raises FailedToConnect; neither IsTrafficDiverted nor the stored reason changes,
        /// and neither argument is checked.
        /// </summary>
        public void OnFailedToConnect(Reason reason, Exception exception)
        {
            FailedToConnect?.SafeInvoke(this, new FailedToConnectEventArgs(reason, exception));
        }

        #endregion
    }
}
