using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// How the card payment form is shown.
    /// </summary>
    [DataContract]
    public sealed class CardPaymentHint
    {
        [DataMember]
        public int FormType { get; set; }
    }
}
