using System;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// A package of a subscription and until when it runs.
    /// </summary>
    [DataContract]
    public sealed class Package
    {
        [DataMember]
        public PackageId Id { get; set; }

        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        public bool IsLifetime { get; set; }

        [DataMember]
        public int DataContractVersion { get; set; }

        /// <summary>
        /// A lifetime package never expires; any other expires at its expiration date.
        /// </summary>
        public bool HasExpired => !IsLifetime && ExpirationDate <= DateTime.UtcNow;
    }
}
