using System;

namespace Foundation.Vpn
{
    /// <summary>
    /// The bytes a VPN connection received and transmitted.
    /// </summary>
    public readonly struct VpnConnectionCounters : IEquatable<VpnConnectionCounters>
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
        /// The bytes counted since <paramref name="right" /> was taken; none taken yet (default) counts as zero.
        /// </summary>
        public static VpnConnectionCounters operator -(VpnConnectionCounters left, VpnConnectionCounters right) =>
            new VpnConnectionCounters(left.ReceivedBytes - right.ReceivedBytes, left.TransmittedBytes - right.TransmittedBytes);

        public void Deconstruct(out long receivedBytes, out long transmittedBytes)
        {
            receivedBytes = ReceivedBytes;
            transmittedBytes = TransmittedBytes;
        }

        public static bool operator ==(VpnConnectionCounters left, VpnConnectionCounters right) => left.Equals(right);

        public static bool operator !=(VpnConnectionCounters left, VpnConnectionCounters right) => !left.Equals(right);

        /// <summary>
        /// Lower when either count is lower, as after the engine reset its counters.
        /// </summary>
        public static bool operator <(VpnConnectionCounters left, VpnConnectionCounters right) =>
            left.ReceivedBytes < right.ReceivedBytes || left.TransmittedBytes < right.TransmittedBytes;

        public static bool operator >(VpnConnectionCounters left, VpnConnectionCounters right) => right < left;

        public bool Equals(VpnConnectionCounters other) =>
            ReceivedBytes == other.ReceivedBytes && TransmittedBytes == other.TransmittedBytes;

        public override bool Equals(object obj) => obj is VpnConnectionCounters other && Equals(other);

        public override int GetHashCode() => unchecked((ReceivedBytes.GetHashCode() * 397) ^ TransmittedBytes.GetHashCode());

        public override string ToString() => $"{ReceivedBytes} received, {TransmittedBytes} transmitted";
    }
}
