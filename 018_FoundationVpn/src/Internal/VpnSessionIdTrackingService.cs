/*
 * Keeps a session-id value in step with VPN session events. It writes the current session's id
 * when a session starts or restarts, and sets it to null when the session ends or the connection
 * breaks. Initialize must run first to attach the handlers, and Dispose detaches the same four.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Composition;

namespace Foundation.Vpn.Internal
{
    internal sealed class VpnSessionIdTrackingService : IContainerScopeService
    {
        public VpnSessionIdTrackingService(IVpnSessionEvents vpnSessionEvents, IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

            _vpnSessionEvents = vpnSessionEvents;

            // The id is read and written through the valuable that the catalog returns for
            // TrackedSessionId.
            _trackedSessionId = valueProviderCatalog.Get<GuidObject>(ValueCatalog.TrackedSessionId)
                .GetValuableOrDefault(null, ValueCatalog.TrackedSessionId);
        }

        public void Dispose()
        {
            // Each handler attached in Initialize is removed here, so events are not delivered
            // after disposal.
            _vpnSessionEvents.SessionStarted -= HandleSessionStarted;
            _vpnSessionEvents.SessionRestarted -= HandleSessionStarted;
            _vpnSessionEvents.SessionEnded -= HandleSessionEnded;
            _vpnSessionEvents.ConnectionBroken -= HandleConnectionBroken;
        }

        public void Initialize()
        {
            _vpnSessionEvents.SessionStarted += HandleSessionStarted;
            // A restart reuses the start handler, so the stored id is replaced with the restarted
            // session's id.
            _vpnSessionEvents.SessionRestarted += HandleSessionStarted;
            _vpnSessionEvents.SessionEnded += HandleSessionEnded;
            _vpnSessionEvents.ConnectionBroken += HandleConnectionBroken;
        }

        private void HandleSessionStarted(object sender, ValueEventArgs<IVpnConnectionInfo> c)
        {
            _trackedSessionId.Value = c.Value.SessionId;
        }

        private void HandleConnectionBroken(object sender, System.EventArgs c)
        {
            // A broken connection clears the id, the same as a normal session end.
            _trackedSessionId.Value = null;
        }

        private void HandleSessionEnded(object sender, ValueEventArgs<IVpnConnectionInfo> c)
        {
            _trackedSessionId.Value = null;
        }

        private readonly IVpnSessionEvents _vpnSessionEvents;

        private readonly IValuable<GuidObject> _trackedSessionId;
    }
}
