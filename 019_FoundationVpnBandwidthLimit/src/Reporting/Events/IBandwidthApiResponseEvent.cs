using Foundation.Common;
using Foundation.Common.Data.Declarative;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Declarative;
using System.Runtime.Serialization;

namespace Foundation.Vpn.BandwidthLimit.Reporting.Events
{
  /// <summary>
  /// Represents an API response event.
  /// </summary>
  [EventMetadata("api_response")]
  public interface IBandwidthApiResponseEvent : IMetaEvent<IBandwidthApiResponseEvent>, ICloneable<IBandwidthApiResponseEvent>, ISerializable
  {
    /// <summary>
    /// Gets or sets the response source.
    /// </summary>
    /// <value>The source.</value>
    string Source { get; set; }

    /// <summary>
    /// Gets or sets the response reason.
    /// </summary>
    /// <value>The reason.</value>
    string Reason { get; set; }

    /// <summary>
    /// Gets or sets the error code.
    /// </summary>
    /// <value>The error code.</value>
    [PropertyMetadata("error_code")]
    int ErrorCode { get; set; }

    /// <summary>
    /// Gets or sets the error description.
    /// </summary>
    /// <value>The description.</value>
    [PropertyMetadata("error")]
    string ErrorDescription { get; set; }

    /// <summary>
    /// Gets or sets event specific notes.
    /// </summary>
    /// <value>The notes.</value>
    IBandwidthStatusNotes Notes { get; set; }
  }
}
