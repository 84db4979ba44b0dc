namespace Foundation.Interop.Wfp
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a port field of the packet data. This is an read-only object.
    /// </summary>
    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    public sealed class PortField : Field
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal PortField(System.Guid key)
            : base(key)
        {
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Condition operator ==(PortField field, ushort value)
        {
            // Ports are matched as 16-bit values, 0 to 65535.
            return new MatchCondition(field, MatchType.Equal, WfpValue.Create(value));
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Condition operator !=(PortField field, ushort value)
        {
            return new MatchCondition(field, MatchType.NotEqual, WfpValue.Create(value));
        }
    }
}
