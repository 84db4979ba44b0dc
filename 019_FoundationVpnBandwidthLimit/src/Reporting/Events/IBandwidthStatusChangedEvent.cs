using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;
using System.Runtime.Serialization;

namespace Foundation.Vpn.BandwidthLimit.Reporting.Events
{
  /// <summary>
  /// Meta event reporting the last 24 hours temporary bandwidth usage change.
  /// </summary>
  [EventMetadata("last24h_changed")]
  public interface IBandwidthStatusChangedEvent : IMetaEvent<IBandwidthStatusChangedEvent>, ICloneable<IBandwidthStatusChangedEvent>, ISerializable
  {
    /// <summary>
    /// Gets or sets the notes.
    /// </summary>
    /// <value>The notes.</value>
    IBandwidthStatusNotes Notes { get; set; }
  }
}
