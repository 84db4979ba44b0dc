using System;

namespace Foundation.Vpn
{
    /// <summary>
    /// The bytes a VPN connection received and transmitted.
    /// </summary>
    public sealed class VpnConnectionCounters : IEquatable<VpnConnectionCounters>
    {
        public static readonly VpnConnectionCounters Zero = new VpnConnectionCounters(0, 0);

        public VpnConnectionCounters(long receivedBytes, long transmittedBytes)
        {
            ReceivedBytes = receivedBytes;
            TransmittedBytes = transmittedBytes;
        }

        public long ReceivedBytes { get; }

        public long TransmittedBytes { get; }

        public long TotalBytes => ReceivedBytes + TransmittedBytes;

        /// <summary>
        /// The bytes counted since <paramref name="right" /> was taken; none taken yet (null) counts as zero.
        /// </summary>
        public static VpnConnectionCounters operator -(VpnConnectionCounters left, VpnConnectionCounters right) =>
            new VpnConnectionCounters(left.ReceivedBytes - (right?.ReceivedBytes ?? 0), left.TransmittedBytes - (right?.TransmittedBytes ?? 0));

        public void Deconstruct(out long receivedBytes, out long transmittedBytes)
        {
            receivedBytes = ReceivedBytes;
            transmittedBytes = TransmittedBytes;
        }

        public static bool operator ==(VpnConnectionCounters left, VpnConnectionCounters right) => Equals(left, right);

        public static bool operator !=(VpnConnectionCounters left, VpnConnectionCounters right) => !Equals(left, right);

        /// <summary>
        /// Lower when either count is lower, as after the engine reset its counters.
        /// </summary>
        public static bool operator <(VpnConnectionCounters left, VpnConnectionCounters right) =>
            left.ReceivedBytes < right.ReceivedBytes || left.TransmittedBytes < right.TransmittedBytes;

        public static bool operator >(VpnConnectionCounters left, VpnConnectionCounters right) => right < left;

        public bool Equals(VpnConnectionCounters other) =>
            other is not null && ReceivedBytes == other.ReceivedBytes && TransmittedBytes == other.TransmittedBytes;

        public override bool Equals(object obj) => Equals(obj as VpnConnectionCounters);

        public override int GetHashCode() => unchecked((ReceivedBytes.GetHashCode() * 397) ^ TransmittedBytes.GetHashCode());

        public override string ToString() => $"{ReceivedBytes} received, {TransmittedBytes} transmitted";
    }
}
