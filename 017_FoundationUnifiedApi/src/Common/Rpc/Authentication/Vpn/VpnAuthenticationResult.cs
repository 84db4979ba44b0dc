using System.Runtime.Serialization;
using Foundation.Common.Rpc.Subscription;

namespace Foundation.Common.Rpc.Authentication.Vpn
{
    /// <summary>
    /// What the backend gives to authenticate a VPN connection.
    /// </summary>
    [DataContract]
    public sealed class VpnAuthenticationResult
    {
        [DataMember]
        public VpnAuthenticationMethod AuthenticationMethod { get; set; }

        [DataMember]
        public string Jwt { get; set; }

        [DataMember]
        public SubscriptionStatus Subscription { get; set; }
    }
}
