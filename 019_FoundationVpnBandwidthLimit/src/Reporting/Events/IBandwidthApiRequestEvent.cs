using Foundation.Common;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;
using System.Runtime.Serialization;

namespace Foundation.Vpn.BandwidthLimit.Reporting.Events
{
  /// <summary>
  /// Represents an API request event.
  /// </summary>
  [EventMetadata("api_request")]
  public interface IBandwidthApiRequestEvent : IMetaEvent<IBandwidthApiRequestEvent>, ICloneable<IBandwidthApiRequestEvent>, ISerializable
  {
    /// <summary>
    /// Gets or sets the request source.
    /// </summary>
    /// <value>The source.</value>
    string Source { get; set; }

    /// <summary>
    /// Gets or sets the request reason.
    /// </summary>
    /// <value>The reason.</value>
    string Reason { get; set; }

    /// <summary>
    /// Gets or sets event specific notes.
    /// </summary>
    /// <value>The notes.</value>
    IBandwidthEventNotes Notes { get; set; }
  }
}
