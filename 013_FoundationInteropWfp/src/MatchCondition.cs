/*
 * Pairs a field, a match type and a value and turns them into a native filter condition, either by
 * filling a caller's structure or by writing one structure into freshly allocated unmanaged
 * memory. Session.AddFilter calls CreateConditionPtr and disposes the returned pointer, while
 * Dispose hands the value to Disposable.TryDispose.
 */
namespace Foundation.Interop.Wfp
{
    using Globalization = System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Foundation.Common;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a layer field matching rule. This is an read-only object.
    /// </summary>
    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    public sealed class MatchCondition : Condition, System.IDisposable
    {
        private readonly Field field;
        private readonly MatchType matchType;
        private readonly WfpValue value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MatchCondition(Field field, MatchType matchType, WfpValue value)
        {
            this.field = field;
            this.matchType = matchType;
            this.value = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UnsafeNativeMethods.FWP_MATCH_TYPE GetMatchType(MatchType matchType)
        {
            // This is a direct cast, so each MatchType member must carry the same numeric value as
            // its FWP_MATCH_TYPE counterpart, or the native filter gets a different comparison.
            return (UnsafeNativeMethods.FWP_MATCH_TYPE)matchType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void CreateCondition(ref UnsafeNativeMethods.FWPM_FILTER_CONDITION0 condition0)
        {
            // Fills key, match type and value in the caller's structure; a null value is written
            // as WfpValue.Empty instead of throwing.
            condition0.fieldKey = this.field.FieldKey;
            condition0.matchType = GetMatchType(this.matchType);
            (this.value ?? WfpValue.Empty).GetValue(ref condition0.conditionValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override FwpmConditionPtr CreateConditionPtr()
        {
            // One slot, so Count is 1; the caller owns the returned pointer and must dispose it to
            // free the block.
            FwpmConditionPtr ptr = new FwpmConditionPtr(conditions: 1);

            UnsafeNativeMethods.FWPM_FILTER_CONDITION0 value = new UnsafeNativeMethods.FWPM_FILTER_CONDITION0();
            
            CreateCondition(ref value);
            
            // fDeleteOld is false because the fresh block holds no earlier structure whose
            // references would need releasing.
            Marshal.StructureToPtr(value, ptr.Address, false);

            return ptr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Disposable.TryDispose(this.value);
        }
    }
}
