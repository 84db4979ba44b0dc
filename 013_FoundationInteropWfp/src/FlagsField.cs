namespace Foundation.Interop.Wfp
{
    using System.Diagnostics.CodeAnalysis;
    using Foundation.Interop.Memory;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a flag field of the packet data. This is an read-only object.
    /// </summary>
    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    public sealed class FlagsField : Field
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal FlagsField(System.Guid key)
            : base(key)
        {
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        /// <param name="value">The flag value.</param>
        /// <returns>A <see cref="Condition"/> representing field matching condition.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Condition HasFlag(ConditionFlag value)
        {
            // Matches when any bit of the given value is set in the field; the enum is widened to
            // a 32-bit unsigned value for the engine.
            return new MatchCondition(this, MatchType.AnyFlag, WfpValue.Create((uint)value));
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Condition AllFlags(ConditionFlag value)
        {
            // Matches only when every bit of the given value is set in the field.
            return new MatchCondition(this, MatchType.AllFlags, WfpValue.Create((uint)value));
        }

        /// <summary>
        /// Convert to a <see cref="Condition"/> object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Condition NoFlags(ConditionFlag value)
        {
            // Matches only when none of the bits of the given value are set in the field.
            return new MatchCondition(this, MatchType.NoFlags, WfpValue.Create((uint)value));
        }
    }
}
