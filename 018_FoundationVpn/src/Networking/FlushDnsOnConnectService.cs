/*
 * Clears the DNS cache each time traffic starts being diverted, as reported by the network state
 * source. Initialize subscribes to the change event and Dispose unsubscribes, so nothing is
 * flushed before Initialize or after Dispose.
 */
namespace Foundation.Vpn.Networking
{
    using System;
    using Foundation.Annotations;
    using Foundation.Composition;
    using Foundation.Common.Networking.DomainName;

    internal sealed class FlushDnsOnConnectService : IContainerScopeService, IDisposable
    {
        private readonly INetworkStateAwareness networkStateAwareness;
        private readonly IDnsCacheService dnsCacheService;

        public FlushDnsOnConnectService(
            INetworkStateAwareness networkStateAwareness,
            IDnsCacheService dnsCacheService)
        {
            Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
            Check.NotNull(dnsCacheService, nameof(dnsCacheService));

            this.networkStateAwareness = networkStateAwareness;
            this.dnsCacheService = dnsCacheService;
        }

        public void Dispose()
        {
            this.networkStateAwareness.IsTrafficDivertedChanged -= this.OnIsTrafficDivertedChanged;
        }

        public void Initialize()
        {
            this.networkStateAwareness.IsTrafficDivertedChanged += this.OnIsTrafficDivertedChanged;
        }

        private void OnIsTrafficDivertedChanged(object sender, Foundation.Common.ValueEventArgs<bool> args)
        {
            // Only the switch to diverted (true) flushes, so entries resolved before diversion are
            // dropped; switching back (false) leaves the cache alone.
            if (args.Value)
            {
                this.dnsCacheService.ClearCache();
            }
        }
    }
}
