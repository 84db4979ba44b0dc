/*
 * Gives the log entries available now through ImmediateLog, and a final list asynchronously, with
 * a cancellation token.
 */
namespace Foundation.Vpn.Reporting
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    internal interface IConnectionLog
    {
        IReadOnlyList<VpnConnectionLogEntry> ImmediateLog { get; }
        Task<IReadOnlyList<VpnConnectionLogEntry>> GetFinalLog(CancellationToken token);
    }
}
