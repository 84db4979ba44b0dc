/*
 * Keeps an RPC timeout as a TimeSpan, serialized through TimeoutInternal as integer milliseconds;
 * it starts at 2000 ms.
 */
using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery
{
    [DataContract]
    public class HydraRpcExperiment
    {
        [IgnoreDataMember]
        public TimeSpan Timeout { get; private set; } = TimeSpan.FromMilliseconds(2000);

        [DataMember(Name = "timeout", IsRequired = true)]
        internal int TimeoutInternal
        {
            // The cast truncates fractions, so 1500.7 ms is written as 1500.
            get => (int)Timeout.TotalMilliseconds;
            set => Timeout = TimeSpan.FromMilliseconds(value);
        }
    }
}
