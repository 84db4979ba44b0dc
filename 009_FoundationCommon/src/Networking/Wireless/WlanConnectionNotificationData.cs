using System;
using Foundation.Common.Networking.Wireless.Notification;
using Newtonsoft.Json;

namespace Foundation.Common.Networking.Wireless
{
    /// <summary>
    /// Data sent with a connection notification.
    /// </summary>
    public sealed record WlanConnectionNotificationData
    {
        /// <summary>
        /// Connection mode.
        /// </summary>
        public WlanConnectionMode ConnectionMode { get; internal init; }

        /// <summary>
        /// Gets the name of the profile used for the connection.
        /// </summary>
        public string ProfileName { get; internal init; }

        /// <summary>
        /// The SSID of the association.
        /// </summary>
        public string Ssid { get; internal init; }

        /// <summary>
        /// The BSS network type of the association.
        /// </summary>
        public Dot11BssType BssType { get; internal init; }

        /// <summary>
        /// Flag containing the security enabled state of the network.
        /// </summary>
        public bool SecurityEnabled { get; internal init; }

        /// <summary>
        /// Reason code for the notification.
        /// </summary>
        public WlanReasonCode ReasonCode { get; internal init; }

        /// <summary>
        /// Connection notification flags.
        /// </summary>
        public WlanConnectionNotificationDataFlags Flags { get; internal init; }

        /// <summary>
        /// An XML document that specifies a profile.
        /// </summary>
        public string ProfileXml { get; internal init; }
    }
}
