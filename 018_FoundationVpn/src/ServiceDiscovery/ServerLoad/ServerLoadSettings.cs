/*
 * Holds the server-load URL, which the contract marks as required. Default builds its Url once, in
 * the static constructor, from a string resource.
 */
using System;
using System.Runtime.Serialization;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.ServiceDiscovery.ServerLoad
{
    [DataContract(Namespace = "urn:sd", Name = "server_load")]
    public sealed class ServerLoadSettings
    {
        public static readonly ServerLoadSettings Default;

        [DataMember(Name = "url", IsRequired = true)]
        public Uri Url { get; private set; }

        static ServerLoadSettings() { Default = new ServerLoadSettings {Url = new Uri(Strings.GetString(Strings.VpnServiceDiscoveryConfigurationSection.SERVER_LOAD_URL))}; }
    }
}
