/*
 * Data contract for the typed experiments section. It holds an RPC timeout experiment and an
 * optional speed test config URL, and it keeps the experiment object non-null whether the object
 * was built in code or deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.Experiments
{
    [DataContract(Name = "experiments", Namespace = "urn:sd")]
    public class ExperimentsData
    {
        public ExperimentsData()
        {
            // Gives code-built instances the experiment's own defaults, such as its 2000 ms
            // timeout.
            this.HydraRpcExperiment = new HydraRpcExperiment();
        }

        [DataMember(Name = "hydra-rpc-experiment", IsRequired = false, EmitDefaultValue = false)]
        public HydraRpcExperiment HydraRpcExperiment { get; internal set; }

        [DataMember(Name = "ookla-speedtest", IsRequired = false, EmitDefaultValue = false)]
        public Uri OoklaSpeedTestConfigUrl { get; internal set; }

        [OnDeserialized]
        private void Init(StreamingContext context)
        {
            // Runs after deserialization. This covers a section that omits hydra-rpc-experiment,
            // or a serializer that skipped the constructor.
            this.HydraRpcExperiment = this.HydraRpcExperiment ?? new HydraRpcExperiment();
        }
    }
}
