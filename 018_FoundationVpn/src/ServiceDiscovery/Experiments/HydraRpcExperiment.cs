/*
 * RPC experiment settings. The timeout travels as an integer number of milliseconds and is exposed
 * as a TimeSpan.
 */
using System;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.Experiments
{
    [DataContract]
    public class HydraRpcExperiment
    {
        public HydraRpcExperiment()
        {
            this.Timeout = TimeSpan.FromMilliseconds(2000);
        }

        [IgnoreDataMember]
        public TimeSpan Timeout { get; private set; }

        /// <summary>The timeout in ms</summary>
        [DataMember(Name = "timeout", IsRequired = true)]
        internal int TimeoutInternal
        {
            // Truncates any fractional part, so 2000.7 ms is written out as 2000.
            get { return (int)Timeout.TotalMilliseconds; }
            // Runs during deserialization. Because "timeout" is required, a section without it
            // fails instead of keeping the 2000 ms default.
            set { Timeout = TimeSpan.FromMilliseconds(value); }
        }
    }
}
