/*
 * Data contract with one required url member that locates server load data; Default supplies a
 * relative URI, which needs a base address before it can be requested.
 */
using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery
{
    [DataContract(Name = "server_load", Namespace = "urn:sd")]
    public sealed class ServerLoadSettings
    {
        public static readonly ServerLoadSettings Default = new ServerLoadSettings
        {
            Url = new Uri("/data/serverloadsv2/data/serverload_v2.json.gz", UriKind.Relative)
        };

        [DataMember(Name = "url", IsRequired = true)]
        public Uri Url { get; private set; }
    }
}
