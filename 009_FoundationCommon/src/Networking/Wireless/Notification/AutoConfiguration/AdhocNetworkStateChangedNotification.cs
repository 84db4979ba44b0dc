using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration
{
    /// <summary>
    /// Provides information about the <see cref="MediaSpecificNotification.DesignatedSourceCode"/>
    ///  <see cref="WlanNotificationCode.AdhocNetworkStateChange"/> notification.
    /// </summary>
    /// <remarks>
    /// This record is populated by the WLAN AutoConfig service when the state of the
    /// ad hoc network has changed.
    /// </remarks>
    public sealed record AdhocNetworkStateChangedNotification
        : AutoConfigurationNotification, IEquatable<AdhocNetworkStateChangedNotification>
    {
        /// <summary>
        /// Gets the state of an ad hoc network.
        /// </summary>
        public WlanAdhocNetworkState AdhocNetworkState { get; internal init; }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Gives "AdhocNetworkStateChangedNotification { ... / AdhocNetworkState = X }" for
            // logging.
            var builder = new StringBuilder();
            _ = builder.Append("AdhocNetworkStateChangedNotification { ");
            // Adds the separator space only if members were printed.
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
            // The label is placed after the base's member text only when the base wrote some.
            if (base.PrintMembers(builder))
            {
                _ = builder.Append("DesignatedSourceCode = ");
            }
            // Only the ad hoc state is added. Hashing and equality use the same single field.
            _ = builder
                .Append(" / AdhocNetworkState = ")
                .Append(this.AdhocNetworkState.ToString())
                ;
            // True lets ToString add the space before the brace.
            return true;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
            => base.GetHashCode() * -1521134295
                + EqualityComparer<WlanAdhocNetworkState>.Default.GetHashCode(
                    this.AdhocNetworkState);

        /// <inheritdoc/>
        public bool Equals(AdhocNetworkStateChangedNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other)
                && EqualityComparer<WlanAdhocNetworkState>.Default.Equals(
                    x: this.AdhocNetworkState,
                    y: other.AdhocNetworkState);

        #region copy and dispose semantics

        /// <summary>
        /// Used by with-expressions. The ad hoc state must be copied, or a copy would compare
        /// unequal to its source.
        /// </summary>
        private AdhocNetworkStateChangedNotification(AdhocNetworkStateChangedNotification original)
            : base(original)
        {
            // This is the only field beyond the base, and it also decides equality.
            this.AdhocNetworkState = original.AdhocNetworkState;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdhocNetworkStateChangedNotification"/> class.
        /// This member is not supposed to be used by the user code.
        /// </summary>
        /// <remarks>
        /// This member is not supposed to be used by the user code.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AdhocNetworkStateChangedNotification()
        {
        }

        #endregion
    }
}
