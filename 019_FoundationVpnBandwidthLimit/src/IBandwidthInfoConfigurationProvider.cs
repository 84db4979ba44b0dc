using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;

namespace Foundation.Vpn.BandwidthLimit
{
  /// <summary>
  /// Service passed to bandwidth 24 hours service to get bandwidth info configuration.
  /// </summary>
  public interface IBandwidthInfoConfigurationProvider
  {
    /// <summary>
    /// Creates the configuration value provider assigned to bandwidth info config.
    /// </summary>
    /// <returns>An instance implementing <see cref="T:Foundation.Common.Data.IValueProvider`1" />.</returns>
    IValueProvider<BandwidthInfoConfig> CreateBandwidthInfoConfigValueProvider();

    /// <summary>
    /// Querieses the current <see cref="T:Foundation.Common.Rpc.Subscription.BandwidthInfoConfig" />.
    /// </summary>
    /// <returns>An instance of <see cref="T:Foundation.Common.Rpc.Subscription.BandwidthInfoConfig" /> if available, or <c>null</c> otherwise.</returns>
    BandwidthInfoConfig QueryBandwidthInfoConfig();
  }
}
