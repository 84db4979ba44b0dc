using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace Foundation.Common.Networking.Wireless
{
    /// <summary>
    /// Client connection notification data.
    /// </summary>
    public sealed record WlanMsmNotificationData
    {
        /// <summary>
        /// Connection mode of the association.
        /// </summary>
        public WlanConnectionMode ConnectionMode { get; internal init; }

        /// <summary>
        /// Name of the profile used for the association.
        /// </summary>
        public string ProfileName { get; internal init; }

        /// <summary>
        /// SSID of the association.
        /// </summary>
        public string Ssid { get; internal init; }

        /// <summary>
        /// BSS network type of the association.
        /// </summary>
        public Dot11BssType BssType { get; internal init; }

        /// <summary>
        /// MAC Address of the ad hoc network peer.
        /// </summary>
        public PhysicalAddress MacAddress { get; internal init; }

        /// <summary>
        /// Flag containing the security enabled state of the network.
        /// </summary>
        public bool SecurityEnabled { get; internal init; }

        /// <summary>
        /// Flag containing the first peer state of the network.
        /// </summary>
        public bool FirstPeer { get; internal init; }

        /// <summary>
        /// Flag containing the last peer state of the network.
        /// </summary>
        public bool LastPeer { get; internal init; }

        /// <summary>
        /// Reason code for the notification.
        /// </summary>
        public WlanReasonCode ReasonCode { get; internal init; }
    }
}
