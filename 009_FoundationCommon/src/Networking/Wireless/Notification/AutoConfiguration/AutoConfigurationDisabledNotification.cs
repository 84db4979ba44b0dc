using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration
{
    /// <summary>
    /// Provides information about the <see cref="MediaSpecificNotification.DesignatedSourceCode"/>
    ///  <see cref="WlanNotificationCode.AutoConfigurationDisabled"/> notification.
    /// </summary>
    /// <remarks>
    /// This record is populated by the WLAN AutoConfig service when
    /// all network interfaces are restricted by the group policy.
    /// </remarks>
    public sealed record AutoConfigurationDisabledNotification
        : AutoConfigurationNotification, IEquatable<AutoConfigurationDisabledNotification>
    {
        /// <inheritdoc/>
        public override string ToString()
        {
            // This record carries no fields of its own, so its text is the type name plus whatever
            // the base prints.
            var builder = new StringBuilder();
            _ = builder.Append("AutoConfigurationDisabledNotification { ");
            // If the base prints nothing, the result is "AutoConfigurationDisabledNotification {}"
            // with no inner space.
            if (this.PrintMembers(builder))
            {
                // Added only when the base reports written members.
                _ = builder.Append(' ');
            }
            // The brace is always written, so the text stays balanced even with no members.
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
        public bool Equals(AutoConfigurationDisabledNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other);

        #region copy and dispose semantics

        /// <summary>
        /// Used by with-expressions. There is nothing to copy beyond the base, so equality rests
        /// entirely on the base's values.
        /// </summary>
        private AutoConfigurationDisabledNotification(AutoConfigurationDisabledNotification original)
            : base(original)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoConfigurationDisabledNotification"/> class.
        /// This member is not supposed to be used by the user code.
        /// </summary>
        /// <remarks>
        /// This member is not supposed to be used by the user code.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AutoConfigurationDisabledNotification()
        {
        }

        #endregion
    }
}
