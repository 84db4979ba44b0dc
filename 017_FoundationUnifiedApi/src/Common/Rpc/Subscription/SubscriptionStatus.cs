using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The account of the device as the backend reports it: who is signed in, the packages held
    /// and the devices linked.
    /// </summary>
    [DataContract]
    public sealed class SubscriptionStatus
    {
        public const int CurrentDataContractVersion = 1;

        /// <summary>
        /// The status before the backend was asked: anonymous, with no package.
        /// </summary>
        public static readonly SubscriptionStatus Undefined = new SubscriptionStatus();

        public static readonly IEqualityComparer<SubscriptionStatus> DataContractComparer = new DataContractComparer<SubscriptionStatus>();

        public SubscriptionStatus()
        {
            IsAnonymous = true;
            Login = string.Empty;
            Packages = Array.Empty<Package>();
        }

        [DataMember]
        public int DataContractVersion { get; set; }

        [DataMember]
        public DateTime DataContractTimestamp { get; set; }

        [DataMember]
        public bool IsAnonymous { get; set; }

        [DataMember]
        public string Login { get; set; }

        [DataMember]
        public Package[] Packages { get; set; }

        [DataMember]
        public int DevicesUsed { get; set; }

        [DataMember]
        public int DevicesMax { get; set; }

        [DataMember]
        public string JWTToken { get; set; }

        [DataMember]
        public string JWTRefreshToken { get; set; }

        [DataMember]
        public Dictionary<string, string> Experiments { get; set; }

        [DataMember]
        public Dictionary<string, string> Flags { get; set; }

        /// <summary>
        /// The package of the given kind, or <c>null</c> if the subscription holds none.
        /// </summary>
        public Package FindPackage(PackageId id) => Packages?.FirstOrDefault(p => p.Id == id);
    }
}
