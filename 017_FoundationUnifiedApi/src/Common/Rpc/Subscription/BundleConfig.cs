using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// The bundle of applications offered with the subscription and its display text.
    /// </summary>
    [DataContract]
    public sealed class BundleConfig
    {
        public const int CurrentDataContractVersion = 1;

        [DataMember]
        public BundleApplication[] Apps { get; set; }

        [DataMember]
        public string BannerText { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Subtitle { get; set; }

        [DataMember]
        public int DataContractVersion { get; set; }
    }
}
