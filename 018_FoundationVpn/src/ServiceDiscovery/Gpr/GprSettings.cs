/*
 * Holds the endpoint set for the gpr service-discovery section, serialized as the "gpr" contract
 * in the urn:sd namespace. The shared Default instance is built from embedded direct and bypass
 * endpoint resources. A deserialized payload must contain "endpoints", and only code inside this
 * assembly can replace the value afterwards.
 */
using System.Runtime.Serialization;

using Foundation.Vpn.ServiceDiscovery.Internal.Embedded;

namespace Foundation.Vpn.ServiceDiscovery.Gpr
{
    [DataContract(
        Name = "gpr",
        Namespace = "urn:sd"
    )]
    public sealed class GprSettings
    {
        /// <summary>
        /// A single shared instance: every caller that reads Default gets this same object, so
        /// changing its Endpoints inside the assembly changes what all of them see.
        /// </summary>
        public static readonly GprSettings Default = new GprSettings
        {
            Endpoints = new WebServiceEndpoints
            (
                ServiceDiscoveryResource.GprDirectEndpoints,
                ServiceDiscoveryResource.GprBypassEndpoints
            )
        };

        private WebServiceEndpoints endpoints;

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
}
