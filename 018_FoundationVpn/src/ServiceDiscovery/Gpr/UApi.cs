/*
 * Pairs a data contract for the "uapi" discovery section with the discoverer that supplies it.
 * UApi carries one endpoint set, and its shared Default comes from the embedded unified API direct
 * and bypass endpoint resources. UapiDiscoverer gives the generic discoverer base the section key
 * "uapi" and that default, and the base works with the discovery source and event bus. The
 * contract sits in the urn:vpn/sd namespace, not in the urn:sd namespace used by the gpr and
 * if_config contracts.
 */
using System.Runtime.Serialization;

using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery.Internal.Embedded;

namespace Foundation.Vpn.ServiceDiscovery.Gpr
{
    [DataContract(
        Name = "uapi",
        Namespace = "urn:vpn/sd"
    )]
    public sealed class UApi
    {
        /// <summary>
        /// A static instance shared by every caller, so UapiDiscoverer's fallback always returns
        /// this same object.
        /// </summary>
        public static readonly UApi Default = new UApi
        {
            Endpoints = new WebServiceEndpoints
            (
                ServiceDiscoveryResource.UnifiedApiDirectEndpoints,
                ServiceDiscoveryResource.UnifiedApiBypassEndpoints
            )
        };

        private WebServiceEndpoints endpoints;

        /// <summary>
        /// Marked as required, so a payload for this contract that has no "endpoints" member fails
        /// to deserialize instead of leaving the field null.
        /// </summary>
        [DataMember(
            Name = "endpoints",
            IsRequired = true
        )]
        public WebServiceEndpoints Endpoints
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return endpoints;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal set
            {
                endpoints = value;
            }
        }
    }

    /// <summary>
    /// Supplies the "uapi" section from discovery data to the base discoverer. When the base needs
    /// a fallback, it gets the embedded endpoints.
    /// </summary>
    internal sealed class UapiDiscoverer : ServiceConfigurationDiscoverer<UApi>
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UapiDiscoverer(IServiceDiscoverySource serviceDiscoverySource, IEventBus eventBus)
            : base(serviceDiscoverySource, eventBus)
        {
        }

        public override UApi DefaultConfiguration
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return UApi.Default;
            }
        }

        protected override string SectionKey
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Matches the Name given in UApi's DataContract attribute.
                return "uapi";
            }
        }
    }
}
