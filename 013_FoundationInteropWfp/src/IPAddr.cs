namespace Foundation.Interop.Wfp
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net;
    using System.Net.Sockets;
    using Foundation.Annotations;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a layer IP address:port field. This is an read-only object.
    /// </summary>
    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    public sealed class IPAddr : Field
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal IPAddr(System.Guid key)
            : base(key)
        {
        }

        /// <summary>
        /// Convert to a <see cref="MatchCondition"/> object.
        /// </summary>
        /// <param name="field">The IP address field.</param>
        /// <param name="address">The address to equal or not equal to.</param>
        /// <returns>A <see cref="MatchCondition"/> representing field matching condition.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Condition operator ==(IPAddr field, IPAddress address)
        {
            // An IPv4 or IPv6 address is matched exactly; the operators build conditions and do
            // not compare objects.
            return new MatchCondition(field, MatchType.Equal, WfpValue.Create(address));
        }

        /// <summary>
        /// Convert to a <see cref="MatchCondition"/> object.
        /// </summary>
        /// <param name="field">The IP address field.</param>
        /// <param name="address">The address to equal or not equal to.</param>
        /// <returns>A <see cref="MatchCondition"/> representing field matching condition.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Condition operator !=(IPAddr field, IPAddress address)
        {
            return new MatchCondition(field, MatchType.NotEqual, WfpValue.Create(address));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Condition In(IPAddress address, byte prefix)
        {
            Check.NotNull(address, nameof(address));

            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                // A range value with Equal matching means the field lies within the range.
                return new MatchCondition(this, MatchType.Equal, WfpValue.CreateIPRangeV4(address, prefix));
            }

            if (address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return new MatchCondition(this, MatchType.Equal, WfpValue.CreateIPRangeV6(address, prefix));
            }

            // Only IPv4 and IPv6 are supported; any other family is rejected here rather than by
            // the engine.
            throw new ArgumentOutOfRangeException(nameof(address), address, "Unsupported address family");
        }
    }
}
