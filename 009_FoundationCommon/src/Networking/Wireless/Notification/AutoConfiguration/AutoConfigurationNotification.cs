using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.AutoConfiguration
{
    /// <summary>
    /// Serves as a base class for classes that provide information about notifications
    /// coming from the auto-configuration branch of the WLAN AutoConfig service.
    /// This is the immutable record.
    /// </summary>
    /// <remarks>
    /// <para><strong><em>ctor</em></strong> initializes a new instance based on another instance of the same class.</para>
    /// </remarks>
    public abstract record AutoConfigurationNotification
        : WlanNotification, IEquatable<AutoConfigurationNotification>
    {
        /// <inheritdoc/>
        public override string ToString()
        {
            // Derived records override ToString with their own name, so this text appears only
            // when the override resolves here.
            var builder = new StringBuilder();
            _ = builder.Append("AutoConfigurationNotification { ");
            // This level adds no members, so the outcome depends only on the base's PrintMembers.
            if (this.PrintMembers(builder))
            {
                // The space is written only if the base reported output.
                _ = builder.Append(' ');
            }
            // The brace is written unconditionally, so empty records print as "{}".
            _ = builder.Append('}');
            // The builder is local, so every call produces a new string.
            return builder.ToString();
        }

        /// <inheritdoc/>
        protected override bool PrintMembers(StringBuilder builder)
            => base.PrintMembers(builder);

        /// <inheritdoc/>
        public override int GetHashCode()
            => base.GetHashCode()
            ;

        /// <inheritdoc/>
        public virtual bool Equals(AutoConfigurationNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other)
            ;

        #region copy and dispose semantics

        /// <inheritdoc/>
        protected AutoConfigurationNotification(AutoConfigurationNotification original)
            : base(original)
        {
        }

        /// <inheritdoc/>
        protected AutoConfigurationNotification() : base()
        {
        }

        #endregion
    }
}
