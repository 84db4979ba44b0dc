/*
 * Holds the latency-check options read from a data contract: an on/off flag, a ping count, a
 * warm-up ping count and a check interval. The interval arrives as a millisecond count in
 * CheckIntervalInternal and becomes the public CheckInterval only once deserialization finishes.
 * Default supplies both the initial settings and the interval used when the received value is
 * unusable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Foundation.Vpn.ServiceDiscovery.LatencyChecker
{
    [DataContract(Namespace = "urn:sd", Name = "latency")]
    public sealed class LatencyCheckerSettings
    {
        public static readonly LatencyCheckerSettings Default;

        [DataMember(Name = "enabled", IsRequired = true)]
        public bool IsEnabled { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [DataMember(Name = "pings", IsRequired = true)]
        public int Pings { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [DataMember(Name = "warmup_pings", IsRequired = true)]
        public int WarmupPings { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        [IgnoreDataMember]
        public TimeSpan CheckInterval { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Raw milliseconds from the contract. Default leaves this at 0 and sets only
        /// CheckInterval.
        /// </summary>
        [DataMember(Name = "check_interval", IsRequired = true)]
        private long CheckIntervalInternal { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Example: 60000 gives one minute, while 0 or a negative value falls back to Default's 30
        /// minutes. Default exists by this point because the static constructor runs before the
        /// type is first used.
        /// </summary>
        [OnDeserialized]
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDeserialized(StreamingContext context) { CheckInterval = CheckIntervalInternal > 0 ? TimeSpan.FromMilliseconds(CheckIntervalInternal) : Default.CheckInterval; }

        static LatencyCheckerSettings() { Default = new LatencyCheckerSettings {IsEnabled = true, Pings = 3, WarmupPings = 1, CheckInterval = TimeSpan.FromMinutes(30)}; }
    }
}
