using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// Who opens the support chat.
    /// </summary>
    [DataContract]
    public sealed class SupportChatParameters
    {
        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Language { get; set; }
    }
}
