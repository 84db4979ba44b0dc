/*
 * Builds Equal and NotEqual match conditions on the IP protocol field from a ProtocolType, storing
 * the protocol number as a single byte. Both operators first reject values that are not named
 * ProtocolType members.
 */
namespace Foundation.Interop.Wfp
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents an IP protocol field of the packet data. This is an read-only object.
    /// </summary>
    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    public sealed class IPProtocolField : Field
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal IPProtocolField(System.Guid key)
            : base(key)
        {
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Condition operator ==(IPProtocolField field, ProtocolType value)
        {
            // Undefined numbers are rejected before any condition is built, e.g. (ProtocolType)200
            // throws ArgumentOutOfRangeException.
            ThrowIfNotDefined(value);

            // ProtocolType.Tcp has the value 6, so the condition value is the byte 6.
            return new MatchCondition(field, MatchType.Equal, WfpValue.Create((byte)value));
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Condition operator !=(IPProtocolField field, ProtocolType value)
        {
            ThrowIfNotDefined(value);

            return new MatchCondition(field, MatchType.NotEqual, WfpValue.Create((byte)value));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ThrowIfNotDefined(ProtocolType o)
        {
            // IsDefined accepts only named members, so arbitrary integers and combinations fail;
            // the exception names "value" to match the operators' parameter.
            if (!Enum.IsDefined(typeof(ProtocolType), o))
            {
                throw new ArgumentOutOfRangeException("value", "Unsupported protocol");
            }
        }
    }
}
