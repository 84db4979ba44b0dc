using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Data.Coding;
using Foundation.Common.Data.Declarative;

namespace Foundation.Vpn.BandwidthLimit.Reporting.Events
{
  /// <summary>
  /// Used to specify bandwidth reporting notes (event-specific bundled data about the event).
  /// </summary>
  public interface IBandwidthStatusNotes
  {
    /// <summary>
    /// Gets or sets the limit bytes.
    /// </summary>
    /// <value>The limit.</value>
    [PropertyMetadata("limit_bytes")]
    long Limit { get; set; }

    /// <summary>
    /// Gets or sets the consumed bytes.
    /// </summary>
    /// <value>The consumed.</value>
    [PropertyMetadata("consumed_bytes")]
    long Consumed { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is limit reached.
    /// </summary>
    /// <value><c>true</c> if this instance is limit reached; otherwise, <c>false</c>.</value>
    [PropertyMetadata("is_limit_reached")]
    bool IsLimitReached { get; set; }

    /// <summary>
    /// Gets or sets the time remaining until the limit is reset.
    /// </summary>
    /// <value>The time remaining until the limit is reset.</value>
    [PropertyMetadata("reset_time_remaining")]
    [ToUnixTime(Kind = UnixTimeKind.Milliseconds)]
    TimeDuration ResetTimeRemaining { get; set; }
  }
}
