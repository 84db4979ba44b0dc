/*
 * Data contract for the experiments section of service discovery data, with two members under
 * fixed keys; a deserialization callback puts back a default HydraRpcExperiment when the payload
 * leaves it null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery
{
    [DataContract(Name = "experiments", Namespace = "urn:sd")]
    public class Experiments
    {
        public const string HydraRpcExperimentKey = "hydra-rpc-experiment";
        public const string Win5593NewOnBoardingKey = "WIN-5593-new-onboarding";

        [DataMember(Name = HydraRpcExperimentKey, IsRequired = false, EmitDefaultValue = false)]
        [SuppressMessage("Usage", "JsonSerializationUsage")]
        public HydraRpcExperiment HydraRpcExperiment { get; internal set; } = new HydraRpcExperiment();

        [DataMember(Name = Win5593NewOnBoardingKey)]
        public bool Win5593NewOnBoarding { get; internal set; }

        /// <summary>
        /// Data contract deserialization skips constructors and property initializers, so an absent
        /// key would leave this null; the callback restores the 2000 ms default instead.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext e)
        {
            HydraRpcExperiment = HydraRpcExperiment ?? new HydraRpcExperiment();
        }

        internal static Experiments Default => new Experiments();
    }
}
