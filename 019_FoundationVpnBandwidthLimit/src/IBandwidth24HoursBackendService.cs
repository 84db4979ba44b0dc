using Foundation.Common.Rpc.Subscription;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.BandwidthLimit
{
  /// <summary>
  /// Defines essential delegate to be implemented to communicate with the 24 hours bandwidth limit service backend.
  /// </summary>
  public interface IBandwidth24HoursBackendService
  {
    /// <summary>
    /// Gets the current VPN backend mode.
    /// </summary>
    /// <value>The <see cref="P:Foundation.Vpn.BandwidthLimit.IBandwidth24HoursBackendService.VpnBackendMode" /> enumeration value identifying the current VPN mode.</value>
    VpnBackendMode VpnBackendMode { get; }

    /// <summary>
    /// Queries for bandwidth bandwidth status to be updated.
    /// </summary>
    /// <param name="token">The cancellation token to cancel the operation.</param>
    /// <returns>The bandwidth Status.</returns>
    Task<BandwidthStatus> QueryBandwidthFor24Hours(CancellationToken token = default);

    /// <summary>
    /// Submits the bandwidth limit reached input asynchronously.
    /// </summary>
    /// <param name="token">The cancellation token that could be use to cancel the operation.</param>
    /// <returns>Bandwidth Status.</returns>
    Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken token = default);
  }
}
