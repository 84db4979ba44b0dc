/*
 * Describes one prepared connection attempt, the value IVpnProtocol.CreateConnectionAttemptAsync
 * returns and ConnectAsync takes back; every member is read-only.
 */
using Foundation.Common.Data;
using Foundation.Common.Networking;
using System.Collections.Generic;

namespace Foundation.Vpn.Common
{
    public interface IVpnConnectionAttemptInfo
    {
        VpnOptions Options { get; }
        string Protocol { get; }
        VpnConnectionProperties Properties { get; }
        DynamicBag Configuration { get; }
        bool UnifiedSd { get; }
        IReadOnlyCollection<NetworkAdapter> NetworkAdapters { get; }
    }
}
