using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// A code to redeem.
    /// </summary>
    [DataContract]
    public sealed class RedeemInfo
    {
        [DataMember]
        public string Code { get; set; }
    }
}
