/*
 * Mirrors the current VPN session id into the "SessionId" value. A start or restart writes the
 * connection's id, and an end or a broken connection sets the value to null. Initialize attaches
 * four handlers and Dispose detaches the same four.
 */
using System;

using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Composition;

namespace Foundation.Vpn
{
    internal sealed class VpnSessionIdTrackingService : IContainerScopeService
    {
        private readonly IVpnSessionEvents _vpnSessionEvents;
        private readonly IValuable<GuidObject> _valuable;

        public VpnSessionIdTrackingService(IVpnSessionEvents vpnSessionEvents, IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

            _vpnSessionEvents = vpnSessionEvents;
            // Every handler writes to this one valuable, so the value always reflects the most
            // recent session event.
            _valuable = valueProviderCatalog.Get<GuidObject>("SessionId").GetValuableOrDefault<GuidObject>(null, "SessionId");
        }

        public void Dispose()
        {
            _vpnSessionEvents.SessionStarted -= OnSessionStarted;
            _vpnSessionEvents.SessionRestarted -= OnSessionStarted;
            _vpnSessionEvents.SessionEnded -= OnSessionEnded;
            _vpnSessionEvents.ConnectionBroken -= OnConnectionBroken;
        }

        public void Initialize()
        {
            _vpnSessionEvents.SessionStarted += OnSessionStarted;
            // A restart uses the start handler, so the stored id becomes the restarted session's
            // id.
            _vpnSessionEvents.SessionRestarted += OnSessionStarted;
            _vpnSessionEvents.SessionEnded += OnSessionEnded;
            _vpnSessionEvents.ConnectionBroken += OnConnectionBroken;
        }

        private void OnSessionStarted(object sender, ValueEventArgs<IVpnConnectionInfo> e)
        {
            _valuable.Value = (GuidObject)e.Value.SessionId;
        }

        private void OnConnectionBroken(object sender, EventArgs e)
        {
            // A broken connection clears the id just as an ended session does, so no id is kept
            // after the connection drops.
            _valuable.Value = null;
        }

        private void OnSessionEnded(object sender, ValueEventArgs<IVpnConnectionInfo> e)
        {
            _valuable.Value = null;
        }
    }
}
