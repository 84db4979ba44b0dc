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
    ///  <see cref="WlanNotificationCode.HostedNetworkStateChange"/>
    /// notification.
    /// </summary>
    /// <remarks>
    /// This record is populated by the WLAN AutoConfig service when there is a change in the state
    /// of the hosted network.
    /// </remarks>
    /// <related type="Other" href="WLAN_HOSTED_NETWORK_NOTIFICATION_DATA">WLAN_HOSTED_NETWORK_NOTIFICATION_DATA</related>
    public sealed record HostedNetworkStateChangedNotification
        : HostedNetworkNotification, IEquatable<HostedNetworkStateChangedNotification>
    {
        /// <summary>
        /// Informs about the previous state of the hosted network.
        /// </summary>
        public HostedNetworkState OldState { get; internal init; }

        /// <summary>
        /// Informs about the current state of the hosted network.
        /// </summary>
        public HostedNetworkState NewState { get; internal init; }

        /// <summary>
        /// Informs about the reason of the state change.
        /// </summary>
        public HostedNetworkReason StateChangeReason { get; internal init; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // The output names this concrete record, followed by the old state, new state and
            // reason.
            var builder = new StringBuilder();
            _ = builder.Append("HostedNetworkStateChangedNotification { ");
            // The space is conditional on PrintMembers, which here always returns true.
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
            // The label text follows the base member text only when the base reports output.
            if (base.PrintMembers(builder))
            {
                _ = builder.Append("DesignatedSourceCode = ");
            }
            // Every value is converted with ToString, giving enum names, or numbers for undefined
            // values.
            _ = builder
                .Append(" / OldState = ")
                .Append(this.OldState.ToString())
                .Append(" / NewState = ")
                .Append(this.NewState.ToString())
                .Append(" / StateChangeReason = ")
                .Append(this.StateChangeReason.ToString())
                ;
            // Signals ToString that member text exists.
            return true;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
            => (( base.GetHashCode() * -1521134295
            + EqualityComparer<HostedNetworkState>.Default.GetHashCode(this.OldState)
            ) * -1521134295
            + EqualityComparer<HostedNetworkState>.Default.GetHashCode(this.NewState)
            ) * -1521134295
            + EqualityComparer<HostedNetworkReason>.Default.GetHashCode(this.StateChangeReason);

        /// <inheritdoc/>
        public bool Equals(HostedNetworkStateChangedNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other)
                && EqualityComparer<HostedNetworkState>.Default.Equals(
                    x: this.OldState,
                    y: other.OldState)
                && EqualityComparer<HostedNetworkState>.Default.Equals(
                    x: this.NewState,
                    y: other.NewState)
                && EqualityComparer<HostedNetworkReason>.Default.Equals(
                    x: this.StateChangeReason,
                    y: other.StateChangeReason);

        #region copy and dispose semantics

        /// <summary>
        /// Used by with-expressions. Every property that takes part in equality must be copied
        /// here.
        /// </summary>
        private HostedNetworkStateChangedNotification(HostedNetworkStateChangedNotification original)
            : base(original)
        {
            // The copy keeps old state, new state and reason together, so a copy compares equal to
            // its original.
            this.OldState = original.OldState;
            this.NewState = original.NewState;
            this.StateChangeReason = original.StateChangeReason;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostedNetworkStateChangedNotification"/> class.
        /// This member is not supposed to be used by the user code.
        /// </summary>
        /// <remarks>
        /// This member is not supposed to be used by the user code.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public HostedNetworkStateChangedNotification()
        {
        }

        #endregion
    }
}
