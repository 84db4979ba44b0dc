using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// Remote hints to the product's features.
    /// </summary>
    [DataContract]
    public sealed class FeatureHint
    {
        [DataMember]
        public Experiment[] Experiments { get; set; }
    }
}
