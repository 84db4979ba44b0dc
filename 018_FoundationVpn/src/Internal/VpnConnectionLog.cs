/*
 * Collects connection log entries in a set that drops duplicates. Callers read them as an
 * immediate snapshot, or through GetFinalLog once Complete has been called. Complete fixes the
 * final list from the entries present at that moment, and later entries show only in ImmediateLog.
 */
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Vpn.Common;
using Foundation.Vpn.Reporting;

namespace Foundation.Vpn.Internal;

internal sealed class VpnConnectionLog : IVpnConnectionLogConsumer, IConnectionLog {
    private readonly TaskCompletionSource<IReadOnlyList<VpnConnectionLogEntry>> logCompletionSource;
    private readonly HashSet<VpnConnectionLogEntry> log;

    public VpnConnectionLog() {
        // Awaiting callers resume asynchronously rather than inline on the thread that calls
        // Complete.
        logCompletionSource = new TaskCompletionSource<IReadOnlyList<VpnConnectionLogEntry>>(TaskCreationOptions.RunContinuationsAsynchronously);
        log = new HashSet<VpnConnectionLogEntry>();
    }

    public IReadOnlyList<VpnConnectionLogEntry> ImmediateLog =>
        log.ToReadOnlyList();

    public async Task<IReadOnlyList<VpnConnectionLogEntry>> GetFinalLog(CancellationToken token) {
        // Cancelling the token cancels the shared completion source, so every pending and later
        // GetFinalLog call sees cancellation unless Complete ran first.
        using var _ = token.Register(() => logCompletionSource.TrySetCanceled(token));

        return await logCompletionSource.Task.ConfigureAwait(false);
    }

    public void AddEntry(VpnConnectionLogEntry entry) {
        log.Add(entry);
    }

    public void Complete() {
        logCompletionSource.TrySetResult(log.ToReadOnlyList());
    }
}
