using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.HostedNetwork
{
    /// <summary>
    /// Provides information about the <see cref="MediaSpecificNotification.DesignatedSourceCode"/>
    ///  <see cref="WlanNotificationCode.HostedNetworkPeerStateChange"/>
    /// notification.
    /// </summary>
    /// <remarks>
    /// This record is populated by the WLAN AutoConfig service when there is a change in the state
    /// of a peer node of the hosted network.
    /// </remarks>
    /// <related type="Other" href="WLAN_HOSTED_NETWORK_NOTIFICATION_DATA">WLAN_HOSTED_NETWORK_NOTIFICATION_DATA</related>
    public sealed record HostedNetworkPeerStateChangedNotification
        : HostedNetworkNotification, IEquatable<HostedNetworkPeerStateChangedNotification>
    {
        /// <summary>
        /// Informs about the previous state of the peer node of the hosted network.
        /// </summary>
        public HostedNetworkPeerState OldState { get; internal init; }

        /// <summary>
        /// Informs about the current state of the peer node of the hosted network.
        /// </summary>
        public HostedNetworkPeerState NewState { get; internal init; }

        /// <summary>
        /// Informs about the reason of the state change.
        /// </summary>
        public HostedNetworkReason StateChangeReason { get; internal init; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Both states and the reason are printed, so a log line shows the transition together
            // with its cause.
            var builder = new StringBuilder();
            _ = builder.Append("HostedNetworkPeerStateChangedNotification { ");
            // The separator space depends on PrintMembers returning true, which this record always
            // does.
            if (this.PrintMembers(builder))
            {
                _ = builder.Append(' ');
            }
            _ = builder.Append('}');
            return builder.ToString();
        }

        /// <inheritdoc/>
        protected override bool PrintMembers(StringBuilder builder)
        {
            // The label follows the base's member text only when the base reports that it wrote
            // any.
            if (base.PrintMembers(builder))
            {
                _ = builder.Append("DesignatedSourceCode = ");
            }
            // OldState and NewState are appended as objects, using their own ToString, while the
            // reason is converted explicitly. Both paths give the enum text.
            _ = builder
                .Append(" / OldState = ")
                .Append(this.OldState)
                .Append(" / NewState = ")
                .Append(this.NewState)
                .Append(" / StateChangeReason = ")
                .Append(this.StateChangeReason.ToString())
                ;
            // True makes ToString insert the space before the closing brace.
            return true;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
            => (( base.GetHashCode() * -1521134295
            + EqualityComparer<HostedNetworkPeerState>.Default.GetHashCode(this.OldState)
            ) * -1521134295
            + EqualityComparer<HostedNetworkPeerState>.Default.GetHashCode(this.NewState)
            ) * -1521134295
            + EqualityComparer<HostedNetworkReason>.Default.GetHashCode(this.StateChangeReason);

        /// <inheritdoc/>
        public bool Equals(HostedNetworkPeerStateChangedNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other)
                && EqualityComparer<HostedNetworkPeerState>.Default.Equals(
                    x: this.OldState,
                    y: other.OldState)
                && EqualityComparer<HostedNetworkPeerState>.Default.Equals(
                    x: this.NewState,
                    y: other.NewState)
                && EqualityComparer<HostedNetworkReason>.Default.Equals(
                    x: this.StateChangeReason,
                    y: other.StateChangeReason);

        #region copy and dispose semantics

        /// <summary>
        /// Used by with-expressions. All three values must be copied, because equality and hashing
        /// compare each of them, and a missed one would make a copy unequal.
        /// </summary>
        private HostedNetworkPeerStateChangedNotification(HostedNetworkPeerStateChangedNotification original)
            : base(original)
        {
            // Order does not matter, since the properties are independent init-only values.
            this.OldState = original.OldState;
            this.NewState = original.NewState;
            this.StateChangeReason = original.StateChangeReason;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostedNetworkPeerStateChangedNotification"/> class.
        /// This member is not supposed to be used by the user code.
        /// </summary>
        /// <remarks>
        /// This member is not supposed to be used by the user code.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public HostedNetworkPeerStateChangedNotification()
        {
        }

        #endregion
    }
}
