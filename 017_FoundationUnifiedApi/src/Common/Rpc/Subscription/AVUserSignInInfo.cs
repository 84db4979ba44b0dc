using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// A sign-in by a partner product's device.
    /// </summary>
    [DataContract]
    public sealed class AVUserSignInInfo
    {
        [DataMember]
        public string DeviceHash { get; set; }

        [DataMember]
        public string Token { get; set; }
    }
}
