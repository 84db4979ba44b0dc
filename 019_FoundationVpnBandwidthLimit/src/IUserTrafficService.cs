using Foundation.Common;
using Foundation.Common.Rpc;

namespace Foundation.Vpn.BandwidthLimit
{
  /// <summary>
  /// Service to provide information about total user traffic.  This call was systematized to support multi-hop traffic counting.
  /// </summary>
  public interface IUserTrafficService
  {
    /// <summary>
    /// Called immediately before user's traffic consumption changes.
    /// </summary>
    event ValueEventHandler<UserTrafficStatistics[]> TrafficStatisticsChanged;

    /// <summary>
    /// Called immediately before the current speed of the traffic changes.
    /// </summary>
    event ValueEventHandler<double> SpeedChanged;

    /// <summary>
    /// Gets the traffic statistics for all entry and exit VPN nodes by other words it will group all the dual IP traffic under the one entry.
    /// </summary>
    /// <returns>An array containing all aggregated user traffic statistics.</returns>
    UserTrafficStatistics[] GetGroupedTrafficStatistics();
  }
}
