using System.Runtime.Serialization;

namespace Foundation.Common.Rpc.Subscription
{
    /// <summary>
    /// A remote experiment: its key and its value, often JSON.
    /// </summary>
    [DataContract]
    public sealed class Experiment
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
