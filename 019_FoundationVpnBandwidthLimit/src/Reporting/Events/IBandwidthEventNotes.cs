using Foundation.Common.Data.Declarative;

namespace Foundation.Vpn.BandwidthLimit.Reporting.Events
{
  /// <summary>
  /// Used to specify bandwidth reporting notes (event-specific bundled data about the event).
  /// </summary>
  public interface IBandwidthEventNotes
  {
    /// <summary>
    /// Gets or sets the consumed bytes.
    /// </summary>
    /// <value>The consumed.</value>
    [PropertyMetadata("consumed_bytes")]
    long Consumed { get; set; }

    /// <summary>
    /// Gets or sets the limit bytes.
    /// </summary>
    /// <value>The limit.</value>
    [PropertyMetadata("limit_bytes")]
    long Limit { get; set; }

    /// <summary>
    /// Gets or sets the bandwidth usage.
    /// </summary>
    /// <value>The usage.</value>
    [PropertyMetadata("bandwidth_usage")]
    int Usage { get; set; }

    /// <summary>
    /// Gets or sets the last 24 bytes.
    /// </summary>
    /// <value>The last24.</value>
    [PropertyMetadata("last_24h_bytes")]
    long Last24 { get; set; }
  }
}
