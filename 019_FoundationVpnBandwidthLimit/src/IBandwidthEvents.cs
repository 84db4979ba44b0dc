using Foundation.Common;
using Foundation.Common.Rpc.Subscription;

namespace Foundation.Vpn.BandwidthLimit
{
  /// <summary>
  /// Defines events related to bandwidth limiting notifications.
  /// </summary>
  public interface IBandwidthEvents
  {
    /// <summary>
    /// Called when a bandwidth notification is issued.
    /// </summary>
    event ValueEventHandler<BandwidthNotificationData> BandwidthNotification;

    /// <summary>
    /// Called immediately before be bandwidth status is changed.
    /// </summary>
    event ValueEventHandler<BandwidthStatus> BandwidthStatusChanged;
  }
}
