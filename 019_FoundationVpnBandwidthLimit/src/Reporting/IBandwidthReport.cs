using global::Foundation.Common.Rpc.Subscription;
using System;

namespace Foundation.Vpn.BandwidthLimit.Reporting
{
  /// <summary>
  /// Service to report standardized bandwidth 24 hours service information.
  /// </summary>
  internal interface IBandwidthReport
  {
    /// <summary>
    /// Statuses the changed.
    /// </summary>
    /// <param name="bandwidthStatus">The bandwidth status.</param>
    void StatusChanged(BandwidthStatus bandwidthStatus);

    /// <summary>
    /// Unblockeds the specified consumed.
    /// </summary>
    /// <param name="consumed">The consumed.</param>
    void Unblocked(long consumed);

    /// <summary>
    /// Blockeds the specified consumed.
    /// </summary>
    /// <param name="consumed">The consumed.</param>
    void Blocked(long consumed);

    /// <summary>
    /// Limits the reached.
    /// </summary>
    /// <param name="consumed">The consumed.</param>
    /// <param name="usage">The usage.</param>
    void LimitReached(long consumed, int usage);

    /// <summary>
    /// Apis the request.
    /// </summary>
    /// <param name="reason">The reason.</param>
    void ApiRequest(string reason);

    /// <summary>
    /// Apis the response.
    /// </summary>
    /// <param name="reason">The reason.</param>
    /// <param name="bandwidthStatus">The bandwidth status.</param>
    void ApiResponse(string reason, BandwidthStatus bandwidthStatus);

    /// <summary>
    /// Apis the error.
    /// </summary>
    /// <param name="reason">The reason.</param>
    /// <param name="exception">The exception.</param>
    void ApiError(string reason, Exception exception);
  }
}
