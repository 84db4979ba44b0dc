namespace Foundation.Vpn.ServiceDiscovery.Internal.Embedded
{
    using System;
    using System.Collections.Generic;
    using Foundation.Vpn.Common;

    /// <summary>
    /// Container for the resource.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.TextTemplating.Sdk.Host.15.0", "16.0.0.0")]
    internal static partial class ServiceDiscoveryResource
    {
        /// <summary>
        /// Raw content for each section. Indexed by the section virtual path and named section.
        /// </summary>
        public static IDictionary<string, IDictionary<string, RawSection>> SectionsByVirtualLocation;

        /// <summary>
        /// Raw content for each section. Indexed by the section name.
        /// </summary>
        public static IDictionary<string, RawSection> Sections;

        /// <summary>
        /// List of endpoints to discover the service.
        /// </summary>
        public static readonly Uri[] ServiceDiscoveryEndpoints;

        /// <summary>
        /// List of endpoints to access the API, if the connection is available.
        /// </summary>
        public static readonly Uri[] UnifiedApiDirectEndpoints;

        /// <summary>
        /// List of endpoints to access the API, if no connection is available (bypass mode).
        /// </summary>
        public static readonly Uri[] UnifiedApiBypassEndpoints;

        /// <summary>
        /// List of endpoints to access the GPR, if the connection is available.
        /// </summary>
        public static readonly Uri[] GprDirectEndpoints;

        /// <summary>
        /// List of endpoints to access the GPR, if no connection is available (bypass mode).
        /// </summary>
        public static readonly Uri[] GprBypassEndpoints;

        /// <summary>
        /// Known virtual locations.
        /// </summary>
        public static readonly VpnLocation[] VirtualLocations;
    }
}
