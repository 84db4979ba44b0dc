namespace Foundation.Interop.Wfp
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents an interface index field of the packet data. This is an read-only object.
    /// </summary>
    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    public sealed class ItfIxField : Field
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ItfIxField(System.Guid key)
            : base(key)
        {
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Condition operator ==(ItfIxField field, uint value)
        {
            // Interface indexes are compared as 32-bit unsigned values.
            return new MatchCondition(field, MatchType.Equal, WfpValue.Create(value));
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Condition operator !=(ItfIxField field, uint value)
        {
            return new MatchCondition(field, MatchType.NotEqual, WfpValue.Create(value));
        }
    }
}
