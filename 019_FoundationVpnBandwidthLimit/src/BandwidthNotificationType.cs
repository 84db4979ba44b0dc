namespace Foundation.Vpn.BandwidthLimit
{
  /// <summary>
  /// Represents the notification type issued by <see cref="T:Foundation.Vpn.BandwidthLimit.IBandwidthEvents" /> implementations.
  /// </summary>
  public enum BandwidthNotificationType
  {
    /// <summary>
    /// The default unknown type.
    /// </summary>
    Unknown,
    /// <summary>
    /// Bandwidth update notification with speed and updated limit consumed.
    /// </summary>
    Bandwidth,
    /// <summary>
    /// The limit was reached, the current VPN mode should be changed in order to block 
    /// the traffic.
    /// </summary>
    BandwidthBlocked,
    /// <summary>
    /// The limit has been reset awaiting VPN mode reconnection.
    /// </summary>
    BandwidthAvailable,
    /// <summary>
    /// Signifies progress update request in scenarios where user authentication is required 
    /// against limit progress status.
    /// </summary>
    BandwidthProgress,
  }
}
