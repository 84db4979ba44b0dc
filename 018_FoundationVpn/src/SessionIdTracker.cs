/*
 * Keeps a shared session id value in step with a VPN connection: while the connection is
 * Established, the value holds the connection's SessionId, and in any other state it is set to
 * null. If TryGetValuable fails on the injected provider, attaching and detaching do nothing.
 */
using System.ServiceModel;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Common;
using Foundation.Vpn.Sdk.IoC;

namespace Foundation.Vpn
{
    /// <summary>
    /// Extension which keeps the session identifier value in sync with the connection state.
    /// </summary>
    internal sealed class SessionIdTracker : IExtension<IVpnConnection>
    {
        private readonly IValuable<GuidObject> _sessionId;
        private readonly bool _valuable;

        public SessionIdTracker([Key("SessionId")]IValueProvider<GuidObject> sessionIdProvider)
        {
            _valuable = sessionIdProvider.TryGetValuable(out _sessionId);
        }

        public void Attach(IVpnConnection owner)
        {
            if (_valuable)
            {
                owner.StateChanged += OnStateChanged;
                // Syncs at once with the current state, because a connection that is already
                // established may raise no further StateChanged event.
                OnStateChanged(owner, owner.State);
            }
        }

        public void Detach(IVpnConnection owner)
        {
            if (_valuable)
            {
                owner.StateChanged -= OnStateChanged;
            }
        }

        private void OnStateChanged(object e, VpnConnectionStateEventArgs i)
        {
            // The sender is cast directly, so only an IVpnConnection may raise this handler.
            OnStateChanged((IVpnConnection)e, i.State);
        }

        private void OnStateChanged(IVpnConnection e, VpnConnectionState i)
        {
            if (i == VpnConnectionState.Established)
            {
                _sessionId.Value = e.Info.SessionId;
            }
            else
            {
                _sessionId.Value = null;
            }
        }
    }
}
