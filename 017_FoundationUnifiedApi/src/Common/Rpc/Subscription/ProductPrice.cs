using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The displayed prices of a product.
    /// </summary>
    [DataContract]
    public sealed class ProductPrice
    {
        [DataMember]
        public string Total { get; set; }

        [DataMember]
        public string PerMonth { get; set; }
    }
}
