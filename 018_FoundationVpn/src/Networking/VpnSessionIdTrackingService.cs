/*
 * Keeps a shared session-id value in step with the VPN session lifecycle. Initialize subscribes to
 * the session events and Dispose removes the same handlers. A start or restart writes the
 * connection's session id, while an ended session or a broken connection clears it to null.
 */
using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Common;
using Foundation.Composition;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.Sdk.IoC;

namespace Foundation.Vpn.Networking;

internal sealed class VpnSessionIdTrackingService :
    IModuleScopeService
{
    private readonly IVpnSessionEvents _vpnSessionEvents;
    private readonly IValuable<GuidObject> _sessionId;

    public VpnSessionIdTrackingService(
        [NotNull] IVpnSessionEvents vpnSessionEvents,
        [NotNull] [Key("SessionId")] IValueProvider<GuidObject> sessionIdProvider)
    {
        Check.NotNull(vpnSessionEvents, nameof(vpnSessionEvents));
        Check.NotNull(sessionIdProvider, nameof(sessionIdProvider));

        _vpnSessionEvents = vpnSessionEvents;
        // Fetched once here, so every handler writes to the same holder.
        _sessionId = sessionIdProvider.GetValuableOrDefault(null, "KEY_NOT_FOUND");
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
        // A restart uses the start handler, so the new session's id replaces the previous one.
        _vpnSessionEvents.SessionRestarted += OnSessionStarted;
        _vpnSessionEvents.SessionEnded += OnSessionEnded;
        _vpnSessionEvents.ConnectionBroken += OnConnectionBroken;
    }

    private void OnSessionStarted(object _, ValueEventArgs<IVpnConnectionInfo> e)
    {
        _sessionId.Value = e.Value.SessionId;
    }

    private void OnConnectionBroken(object _, EventArgs e)
    {
        // A broken connection clears the id just as an ended session does.
        _sessionId.Value = null;
    }

    private void OnSessionEnded(object _, ValueEventArgs<IVpnConnectionInfo> e)
    {
        _sessionId.Value = null;
    }
}
