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
    ///  <see cref="WlanNotificationCode.HostedNetworkRadioStateChange"/>
    /// notification.
    /// </summary>
    /// <remarks>
    /// This record is populated by the WLAN AutoConfig service when there is a change in the radio state
    /// of the hosted network.
    /// </remarks>
    /// <related type="Other" href="WLAN_HOSTED_NETWORK_NOTIFICATION_DATA">WLAN_HOSTED_NETWORK_NOTIFICATION_DATA</related>
    public sealed record HostedNetworkRadioStateChangedNotification
        : HostedNetworkNotification, IEquatable<HostedNetworkRadioStateChangedNotification>
    {
        /// <summary>
        /// Indicates whether the wireless adapter is enabled.
        /// </summary>
        public Dot11RadioState SoftwareRadioState { get; internal init; }

        /// <summary>
        /// Indicates whether the wireless adapter hardware switch is on or off.
        /// </summary>
        public Dot11RadioState HardwareRadioState { get; internal init; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // The type name is fixed text here, so renaming the record requires updating this
            // string.
            var builder = new StringBuilder();
            _ = builder.Append("HostedNetworkRadioStateChangedNotification { ");
            // The result of PrintMembers decides whether a space precedes the closing brace.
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
            // The label is written after the base text only when the base wrote members.
            if (base.PrintMembers(builder))
            {
                _ = builder.Append("DesignatedSourceCode = ");
            }
            // Software and hardware radio states are printed side by side. Either one being off is
            // visible in the log.
            _ = builder
                .Append(" / SoftwareRadioState = ")
                .Append(this.SoftwareRadioState.ToString())
                .Append(" / HardwareRadioState = ")
                .Append(this.HardwareRadioState.ToString())
                ;
            // Always true, because this record always writes its two fields.
            return true;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
            => ( base.GetHashCode() * -1521134295
            + EqualityComparer<Dot11RadioState>.Default.GetHashCode(this.SoftwareRadioState)
            ) * -1521134295
            + EqualityComparer<Dot11RadioState>.Default.GetHashCode(this.HardwareRadioState);

        /// <inheritdoc/>
        public bool Equals(HostedNetworkRadioStateChangedNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other)
                && EqualityComparer<Dot11RadioState>.Default.Equals(
                    x: this.SoftwareRadioState,
                    y: other.SoftwareRadioState)
                && EqualityComparer<Dot11RadioState>.Default.Equals(
                    x: this.HardwareRadioState,
                    y: other.HardwareRadioState);

        #region copy and dispose semantics

        /// <summary>
        /// Used by with-expressions. Both radio states must be copied, since equality compares
        /// them.
        /// </summary>
        private HostedNetworkRadioStateChangedNotification(HostedNetworkRadioStateChangedNotification original)
            : base(original)
        {
            // Software state is copied first. The order is free, since neither value depends on
            // the other.
            this.SoftwareRadioState = original.SoftwareRadioState;
            this.HardwareRadioState = original.HardwareRadioState;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HostedNetworkRadioStateChangedNotification"/> class.
        /// This member is not supposed to be used by the user code.
        /// </summary>
        /// <remarks>
        /// This member is not supposed to be used by the user code.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public HostedNetworkRadioStateChangedNotification()
        {
        }

        #endregion
    }
}
