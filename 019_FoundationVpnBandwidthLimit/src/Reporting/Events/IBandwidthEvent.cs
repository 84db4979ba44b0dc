using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;
using System.Runtime.Serialization;

namespace Foundation.Vpn.BandwidthLimit.Reporting.Events
{
  /// <summary>
  /// Represents the 24 hour bandwidth limit report event.
  /// </summary>
  [EventMetadata("other_report")]
  public interface IBandwidthEvent : IMetaEvent<IBandwidthEvent>, ICloneable<IBandwidthEvent>, ISerializable
  {
    /// <summary>
    /// Gets or sets the reported action.
    /// </summary>
    /// <value>The action.</value>
    string Action { get; set; }

    /// <summary>
    /// Gets or sets event specific notes.
    /// </summary>
    /// <value>The notes.</value>
    IBandwidthEventNotes Notes { get; set; }
  }
}
