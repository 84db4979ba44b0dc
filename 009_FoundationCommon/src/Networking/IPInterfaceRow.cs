/*
 * A sealed data holder for one IP interface's settings, keyed by address family and interface
 * identifiers. Every property has a public getter and an internal setter, so only code in the same
 * assembly can fill a row in. The constructor's only step is giving ZoneIndices a default value.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Foundation.Common.Networking
{
    public sealed class IPInterfaceRow
    {
        /// <summary>
        /// This one array holds sixteen zeros, and every row whose ZoneIndices has not been
        /// reassigned shares it.
        /// </summary>
        private static readonly IReadOnlyCollection<int> DefaultZoneIndices = new int[16];

        public IPInterfaceRow()
        {
            // A new row never has a null ZoneIndices. Its Count is 16 and every entry reads as
            // zero until internal code assigns another collection.
            ZoneIndices = DefaultZoneIndices;
        }

        public AddressFamily Family { get; internal set; }

        public long InterfaceLuid { get; internal set; }

        public NetworkInterfaceIndex InterfaceIndex { get; internal set; }

        public int MaxReassemblySize { get; internal set; }

        public long InterfaceIdentifier { get; internal set; }

        public TimeSpan MinRouterAdvertisementInterval { get; internal set; }

        public TimeSpan MaxRouterAdvertisementInterval { get; internal set; }

        public bool AdvertisingEnabled { get; internal set; }

        public bool ForwardingEnabled { get; internal set; }

        public bool WeakHostSend { get; internal set; }

        public bool WeakHostReceive { get; internal set; }

        public bool UseAutomaticMetric { get; internal set; }

        public bool UseNeighborUnreachabilityDetection { get; internal set; }

        public bool ManagedAddressConfigurationSupported { get; internal set; }

        public bool OtherStatefulConfigurationSupported { get; internal set; }

        public bool AdvertiseDefaultRoute { get; internal set; }

        public RouterDiscoveryBehavior RouterDiscoveryBehavior { get; internal set; }

        public int DadTransmits { get; internal set; }

        public TimeSpan BaseReachableTime { get; internal set; }

        public TimeSpan RetransmitTime { get; internal set; }

        public TimeSpan PathMtuDiscoveryTimeout { get; internal set; }

        public LinkLocalAddressBehavior LinkLocalAddressBehavior { get; internal set; }

        public TimeSpan LinkLocalAddressTimeout { get; internal set; }

        /// <summary>
        /// Assigning a new collection replaces the shared default for this row only.
        /// </summary>
        public IReadOnlyCollection<int> ZoneIndices { get; internal set; }

        public int SitePrefixLength { get; internal set; }

        public int Metric { get; internal set; }

        public int NLMtu { get; internal set; }

        public bool Connected { get; internal set; }

        public bool SupportsWakeUpPatterns { get; internal set; }

        public bool SupportsNeighborDiscovery { get; internal set; }

        public bool SupportsRouterDiscovery { get; internal set; }

        public TimeSpan ReachableTime { get; internal set; }

        /// <summary>
        /// The same type describes both directions: this property covers transmit and
        /// ReceiveOffload covers receive.
        /// </summary>
        public InterfaceOffloadRod TransmitOffload { get; internal set; }

        public InterfaceOffloadRod ReceiveOffload { get; internal set; }

        public bool DisableDefaultRoutes { get; internal set; }
    }
}
