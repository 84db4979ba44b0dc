using System;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Threading;
using Foundation.Common.Tracking;

namespace Foundation.Vpn.Reporting.Internal;

/// <summary>
/// Provides a default implementation of <see cref="IConnectionEndReport"/> for reporting VPN connection processing.
/// </summary>
internal sealed class ConnectionEndReport : IConnectionEndReport
{
    private readonly ConnectionEventsTracker _eventsTracker;
    private readonly ITaskQueue _taskQueue;
    private readonly VpnConnectionEventsBuilder _eventsBuilder;
    private bool _isReported;

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionEndReport" /> class.
    /// </summary>
    /// <param name="eventsTracker">The associated connection events tracker.</param>
    /// <param name="taskQueue">The task queue used for tracking the connection end events.</param>
    /// <param name="eventsBuilder">The VPN events builder to use for tracking VPN events.</param>
    public ConnectionEndReport(ConnectionEventsTracker eventsTracker, ITaskQueue taskQueue, VpnConnectionEventsBuilder eventsBuilder)
    {
        Check.NotNull(eventsTracker);
        Check.NotNull(taskQueue);
        Check.NotNull(eventsBuilder);

        _eventsTracker = eventsTracker;
        _taskQueue = taskQueue;
        _eventsBuilder = eventsBuilder;
    }

    /// <inheritdoc />
    public IConnectionEndReport WithReason(Reason reason)
    {
        Check.NotNull(reason);

        var (endReason, detail) = reason;

        _eventsBuilder.SetEndReason(endReason);
        _eventsBuilder.SetEndReasonDetail(detail);

        return this;
    }

    /// <inheritdoc />
    public void Ended(VpnConnectionCounters connectionCounters)
    {
        // Work runs on the task queue rather than the calling thread; both Ended and Broken go
        // through the same ReportEndedAsync.
        _taskQueue.Enqueue(_ => ReportEndedAsync(connectionCounters));
    }

    /// <inheritdoc />
    public void Broken(VpnConnectionCounters connectionCounters, bool isInternalError, string? failureDescription)
    {
        // A failure must carry a description; the null-forgiving operator below relies on this
        // check.
        Check.NotEmpty(failureDescription);

        // Internal errors and communication failures are reported as different network error
        // types.
        var errorType = isInternalError ? ConnectionErrorCategory.InternalError : ConnectionErrorCategory.ConnectionError;

        // The disconnect error goes on the shared builder before the report is queued, so the
        // queued report includes it.
        _eventsBuilder.SetDisconnectError(errorType, failureDescription!);

        _taskQueue.Enqueue(_ => ReportEndedAsync(connectionCounters));
    }

    private async Task ReportEndedAsync(VpnConnectionCounters connectionCounters)
    {
        // Only the first Ended or Broken call is reported, provided the queue runs these tasks one
        // after another.
        if (_isReported) // only report the first call
        {
            return;
        }

        _eventsTracker.TrackConnectionEndEvent(_eventsBuilder, connectionCounters);

        await _eventsTracker.TrackConnectionEndDetailedEvent(_eventsBuilder, connectionCounters).ConfigureAwait(false);

        // Set only after both events are tracked; if either call throws, a later Ended or Broken
        // call will report again.
        _isReported = true;
    }
}
