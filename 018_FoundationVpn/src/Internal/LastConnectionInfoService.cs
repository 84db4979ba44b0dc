/*
 * Remembers the info from the most recent VPN session start and exposes its fields, which stay
 * after the session ends because only SessionStarted is handled. Before any start, the properties
 * fall back to Guid.Empty, VpnLocation.Any, IPAddress.None or null. Initialize subscribes and
 * Dispose unsubscribes.
 */
using System.Net;
using Foundation.Annotations;
using Foundation.Common;

namespace Foundation.Vpn.Internal;

internal sealed class LastConnectionInfoService : ILastConnectionInfoService, Foundation.Composition.IContainerScopeService {
    private readonly IVpnSessionEvents vpnSessionEvents;

    private IVpnConnectionInfo? vpnConnectionInfo;

    public LastConnectionInfoService(IVpnSessionEvents sessionEvents) {
        Check.NotNull(sessionEvents);

        vpnSessionEvents = sessionEvents;
    }

    public Guid LastConnectionAttemptId => vpnConnectionInfo?.AttemptId ?? Guid.Empty;

    public VpnLocation LastConnectionLocation => vpnConnectionInfo?.VirtualLocation ?? VpnLocation.Any;

    public IPAddress LastConnectionLocationAddress => vpnConnectionInfo?.ServerEndPoint.Address ?? IPAddress.None;

    public string? LastConnectionServerName => vpnConnectionInfo?.ServerName;

    public VpnBackendMode? LastConnectionBackendMode => vpnConnectionInfo?.BackendMode;

    public string? LastConnectionProtocol => vpnConnectionInfo?.Protocol;

    public void Initialize() {
        vpnSessionEvents.SessionStarted += OnSessionStarted;
    }

    public void Dispose() {
        vpnSessionEvents.SessionStarted -= OnSessionStarted;
    }

    /// <summary>
    /// Each start overwrites the previous info. Restarts are not subscribed here, so a restarted
    /// session leaves the earlier value in place.
    /// </summary>
    private void OnSessionStarted(object? c, ValueEventArgs<IVpnConnectionInfo> e) {
        vpnConnectionInfo = e.Value;
    }
}
