/*
 * One protocol entry in a data contract: "name" is required when deserializing, and only this
 * assembly can set it.
 */
using Foundation.Annotations;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery
{
    [DataContract]
    public sealed class VpnProtocolConfiguration
    {
        /// <summary>
        /// Gets or sets protocol name
        /// </summary>
        [NotNull]
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; internal set; }
    }
}
