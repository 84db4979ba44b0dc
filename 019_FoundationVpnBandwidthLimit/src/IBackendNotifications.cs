using System;

namespace Foundation.Vpn.BandwidthLimit
{
  /// <summary>
  /// Represents backend notifications of a particular event type.
  /// </summary>
  public interface IBackendNotifications
  {
    /// <summary>
    /// Event fired when the bandwidth limit is reached.
    /// </summary>
    event EventHandler LimitReachedNotification;
  }
}
