namespace Foundation.Vpn.BandwidthLimit.Reporting
{
  /// <summary>
  /// Represents common well known events for bandwidth 24 hours service used by <see cref="T:Foundation.Vpn.BandwidthLimit.Reporting.IBandwidthReport" />.
  /// </summary>
  public static class BandwidthWellKnownEvents
  {
    /// <summary>
    /// The submit bandwidth limit reached event.
    /// </summary>
    public const string SubmitLimitReached = "submit_bw_limit_reached";

    /// <summary>
    /// The submit bandwidth limit response event.
    /// </summary>
    public const string ResponseLimitReached = "response_bw_limit_reached";

    /// <summary>
    /// The bandwidth hard limit reached event.
    /// </summary>
    public const string HardLimitReached = "bw_hard_limit_reached";

    /// <summary>
    /// The bandwidth hard limit reached event code.
    /// </summary>
    public const string LimitReached = "limit_reached";

    /// <summary>
    /// The last 24-hour consumption changed event.
    /// </summary>
    public const string Last24Changed = "last24h_changed";

    /// <summary>
    /// The bandwidth unblocked event.
    /// </summary>
    public const string BandwidthUnblocked = "bandwidth_unblocked";
  }
}
