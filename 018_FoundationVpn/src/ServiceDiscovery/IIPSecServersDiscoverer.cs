/*
 * Contract for asynchronously looking up IPSec servers for a virtual VPN location, returned as a
 * read-only list of strings.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common.Networking;
using Foundation.Vpn.Common;
using Newtonsoft.Json;
using NLog;

namespace Foundation.Vpn.ServiceDiscovery {
    public interface IIPSecServersDiscoverer {
        /// <summary>
        /// The token lets callers cancel a pending lookup.
        /// </summary>
        Task<IReadOnlyList<string>> QueryIPSecServers(VpnLocation virtualLocation, CancellationToken cancellationToken);
    }
}
