/*
 * Tracks the connection info of the VPN session that is up right now by listening to session
 * events. A start or restart stores the info carried by the event, and a broken connection or
 * session end clears it to null. Initialize must run before any value is tracked, and Dispose
 * removes the same four handlers.
 */
using Foundation.Annotations;
using Foundation.Common;

namespace Foundation.Vpn.Internal;

internal sealed class CurrentConnectionInfoService : ICurrentConnectionInfoService, Foundation.Composition.IContainerScopeService {
    private readonly IVpnSessionEvents events;

    private IVpnConnectionInfo? connectionInfo;

    public CurrentConnectionInfoService(IVpnSessionEvents vpnSessionEvents) {
        Check.NotNull(vpnSessionEvents);

        events = vpnSessionEvents;
    }

    public IVpnConnectionInfo? CurrentConnectionInfo => connectionInfo;

    public void Initialize() {
        events.SessionStarted += OnSessionStarted;
        // A restart reuses the start handler, so the restarted session's info replaces the stored
        // one.
        events.SessionRestarted += OnSessionStarted;
        events.ConnectionBroken += OnConnectionBroken;
        events.SessionEnded += OnSessionEnded;
    }

    public void Dispose() {
        events.SessionStarted -= OnSessionStarted;
        events.SessionRestarted -= OnSessionStarted;
        events.ConnectionBroken -= OnConnectionBroken;
        events.SessionEnded -= OnSessionEnded;
    }

    private void OnSessionStarted(object? sender, ValueEventArgs<IVpnConnectionInfo> c) {
        connectionInfo = c.Value;
    }

    private void OnSessionEnded(object? sender, ValueEventArgs<IVpnConnectionInfo> c) {
        connectionInfo = null;
    }

    /// <summary>
    /// A broken connection carries no info, so the stored value is dropped just as on session end.
    /// </summary>
    private void OnConnectionBroken(object? sender, EventArgs c) {
        connectionInfo = null;
    }
}
