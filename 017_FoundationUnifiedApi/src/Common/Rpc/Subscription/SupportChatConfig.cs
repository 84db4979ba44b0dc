using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// Where the support chat is.
    /// </summary>
    [DataContract]
    public sealed class SupportChatConfig
    {
        [DataMember]
        public Uri AccountChatURL { get; set; }
    }
}
