/*
 * Contract for executor settings: a connect attempt count, a connect delay and a connect break
 * timeout.
 */
using System;

namespace Foundation.Vpn.Auto
{
    internal interface IVpnAutoConnectDisconnectExecutorSettings
    {
        int ConnectAttempts { get; }
        
        TimeSpan ConnectDelay { get; }

        TimeSpan ConnectBreakTimeout { get; }
    }
}
