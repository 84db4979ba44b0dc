using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Foundation.Common.Networking.Wireless.Notification.HostedNetwork
{
    /// <summary>
    /// Serves as a base class for classes that provide information about notifications
    /// coming from the hosted networking subsystem of the WLAN AutoConfig service.
    /// This is the immutable record.
    /// </summary>
    /// <remarks>
    /// <para><strong><em>ctor</em></strong> initializes a new instance based on another instance of the same class.</para>
    /// </remarks>
    public abstract record HostedNetworkNotification
        : WlanNotification, IEquatable<HostedNetworkNotification>
    {
        /// <inheritdoc/>
        public override string ToString()
        {
            // Each derived record writes its own type name in ToString, so this text appears only
            // when the override resolves here.
            var builder = new StringBuilder();
            _ = builder.Append("HostedNetworkNotification { ");
            // PrintMembers is virtual. The result depends on what the base writes, because this
            // level adds no members of its own.
            if (this.PrintMembers(builder))
            {
                // The space is added only if some member text was written, which keeps "{ }"
                // spacing consistent.
                _ = builder.Append(' ');
            }
            _ = builder.Append('}');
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
        public virtual bool Equals(HostedNetworkNotification? other)
            => ReferenceEquals(this, other) || base.Equals(other)
            ;

        #region copy and dispose semantics

        /// <inheritdoc/>
        protected HostedNetworkNotification(HostedNetworkNotification original)
            : base(original)
        {
        }

        /// <inheritdoc/>
        protected HostedNetworkNotification() : base()
        {
        }

        #endregion
    }
}
