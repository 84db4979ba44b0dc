/*
 * Fixed executor settings: three connect attempts, a two-second connect delay and a five-minute
 * connect break timeout, all hard-coded with no configuration source.
 */
using System;

namespace Foundation.Vpn.Auto
{
    internal class VpnAutoConnectDisconnectExecutorSettings : IVpnAutoConnectDisconnectExecutorSettings
    {
        public int ConnectAttempts => 3;
        
        public TimeSpan ConnectDelay
        {
            get => TimeSpan.FromSeconds(2);
        }

        public TimeSpan ConnectBreakTimeout
        {
            get => TimeSpan.FromMinutes(5);
        }
    }
}
