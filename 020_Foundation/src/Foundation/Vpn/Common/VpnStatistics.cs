/*
 * Immutable snapshot of the received and sent byte counters, as exposed by IVpnManager.Statistics
 * and StatisticsChanged. Each update needs a new instance.
 */
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.Common
{
    public sealed class VpnStatistics
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VpnStatistics(long bytesReceived, long bytesSent)
        {
            Obfuscation.Instance.PerformStarIncarnation();
            BytesReceived = bytesReceived;
            BytesSent = bytesSent;
        }

        /// <summary>
        /// Both counters are set only by the constructor and are never checked, so any long, even a
        /// negative one, is kept as given.
        /// </summary>
        public long BytesReceived { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        public long BytesSent { [MethodImpl(MethodImplOptions.NoInlining)] get; }
    }
}
