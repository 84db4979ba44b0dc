/*
 * Contract for one VPN protocol: it has a name and a connection protocol name, and it reports
 * whether it is available. It builds attempt info from an attempt id, options and a reason, then
 * connects using that info, a log consumer, a duration tracker and a cancellation token.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Vpn.Common;
using Foundation.Vpn.Reporting;
using JetBrains.Annotations;
using NLog;
using System.Threading.Tasks;

namespace Foundation.Vpn
{
    using System;
    using System.Threading;
    public interface IVpnProtocol {
        string Name { get; }
        string ConnectionProtocolName { get; }
        [NotNull]
        Task<bool> IsAvailable();

        [NotNull]
        Task<IVpnConnection> ConnectAsync(
            [NotNull] IVpnConnectionAttemptInfo connectionAttemptInfo, IVpnConnectionLogConsumer connectionLogConsumer,
            IVpnOperationDurationTracker durationMeter, CancellationToken cancellationToken);

        /// <summary>
        /// The attempt info this returns has the type that ConnectAsync takes as its non-null first
        /// argument.
        /// </summary>
        [NotNull]
        Task<IVpnConnectionAttemptInfo> CreateConnectionAttemptAsync(Guid attemptID, VpnOptions options,
                                                                     Reason reason);
    }
}
