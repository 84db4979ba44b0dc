using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.Common;

/// <summary>
/// Provides access to protocol specific information about a connection.
/// </summary>
public interface IVpnProfile
{
    string Protocol { get; }

    /// <summary>
    /// Asynchronous and cancellable; the options and report properties apply to the new connection.
    /// </summary>
    Task<VpnConnection> CreateConnection(VpnOptions options, ConnectionReportProperties reportProperties, CancellationToken cancellationToken);
}
