using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The app store's side of a store purchase.
    /// </summary>
    [DataContract]
    public sealed class StoreConfig
    {
        [DataMember]
        public string CollectionToken { get; set; }
    }
}
