using Foundation.Common;
using Foundation.Common.Rpc.Subscription;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.BandwidthLimit
{
  /// <summary>
  /// Provides a service for determining and reporting current status of user's bandwidth.
  /// </summary>
  public interface IBandwidth24HoursService
  {
    /// <summary>
    /// Called immediately before be bandwidth status is changed.
    /// </summary>
    event ValueEventHandler<BandwidthStatus> BandwidthStatusChanged;

    /// <summary>
    /// Called immediately after the <see cref="P:Foundation.Vpn.BandwidthLimit.IBandwidth24HoursService.IsEnabled" /> flag is changed.
    /// </summary>
    event ValueEventHandler<bool> IsEnabledChanged;

    /// <summary>
    /// Gets an active flag indicating that this service is enabled/active and ready to process requests.
    /// </summary>
    bool IsEnabled { get; }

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
