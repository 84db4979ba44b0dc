using System;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.Common;

public interface IVpnConnectionInfo
{
    /// <summary>
    /// Version information reported for this connection's session.
    /// </summary>
    Version VersionInfo { get; }

    Guid SessionId { get; }

    IConnectionConfiguration Configuration { get; }

    /// <summary>
    /// A value indicates whether to use unified SD mechanism of magellan, not the hydra's. 
    /// This allows us to implement and test the unified SD mechanism without affecting 
    /// the release.
    /// </summary>
    bool UnifiedSd { get; }

    VpnOptions Options { get; }

    /// <summary>
    /// Held as a string here, unlike the Protocol enum, so names match as text.
    /// </summary>
    string Protocol { get; }

    VpnConnectionProperties Properties { get; }

    /// <summary>
    /// The log available at connection time, before GatherFinalConnectionLog can complete.
    /// </summary>
    VpnConnectionLog InitialConnectionLog { get; }

    /// <summary>
    /// Completes after the connection is terminated.
    /// </summary>
    Task<VpnConnectionLog> GatherFinalConnectionLog(CancellationToken token);
}
