using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration
{
    /// <summary>
    /// Provides information about the <see cref="MediaSpecificNotification.DesignatedSourceCode"/>
    ///  <see cref="WlanNotificationCode.AutoConfigurationEnabled"/> notification.
    /// </summary>
    /// <remarks>
    /// This record is populated by the WLAN AutoConfig service when
    /// at least one network interface is unblocked and available for auto-configuration.
    /// </remarks>
    public sealed record AutoConfigurationEnabledNotification
        : AutoConfigurationNotification, IEquatable<AutoConfigurationEnabledNotification>
    {
        /// <inheritdoc/>
        public override string ToString()
        {
            // There are no fields of its own. The text is the type name followed by the base's
            // output.
            var builder = new StringBuilder();
            _ = builder.Append("AutoConfigurationEnabledNotification { ");
            // If the base writes nothing, the result is "AutoConfigurationEnabledNotification {}".
            if (this.PrintMembers(builder))
            {
                // Added only when member text exists, which keeps spacing consistent with the
                // other records.
                _ = builder.Append(' ');
            }
            // Always closes the brace, whatever the base wrote.
            _ = builder.Append('}');
            return builder.ToString();
        }

        /// <inheritdoc/>
        protected override bool PrintMembers(StringBuilder builder)
            => base.PrintMembers(builder);

        /// <inheritdoc/>
        public override int GetHashCode()
            => base.GetHashCode();

        /// <inheritdoc/>
        public bool Equals(AutoConfigurationEnabledNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other);

        #region copy and dispose semantics

        /// <summary>
        /// Used by with-expressions. The base copy is all that is needed, because this record adds
        /// no state.
        /// </summary>
        private AutoConfigurationEnabledNotification(AutoConfigurationEnabledNotification original)
            : base(original)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoConfigurationEnabledNotification"/> class.
        /// This member is not supposed to be used by the user code.
        /// </summary>
        /// <remarks>
        /// This member is not supposed to be used by the user code.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AutoConfigurationEnabledNotification()
        {
        }

        #endregion
    }
}
