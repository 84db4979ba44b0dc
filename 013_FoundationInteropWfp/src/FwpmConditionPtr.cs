/*
 * Owns an unmanaged block sized for a given number of native filter-condition structures, keeps
 * that number as Count and frees the block when the handle is released; Session.AddFilter hands
 * Count and Address to the native filter.
 */
namespace Foundation.Interop.Wfp
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Foundation.Interop.Memory;
    using System.Runtime.CompilerServices;

    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    internal sealed class FwpmConditionPtr : MemoryReference
    {
        private readonly int count;

        public int Count { [MethodImpl(MethodImplOptions.NoInlining)] get { return this.count; } }

        public FwpmConditionPtr(int conditions)
        {
            this.count = conditions;
            // The size is count times the marshaled struct size, so 1 condition gives room for
            // exactly one struct; AllocHGlobal does not zero the memory, so every slot must be
            // written before use.
            SetHandle(Marshal.AllocHGlobal(conditions * Marshal.SizeOf(typeof(UnsafeNativeMethods.FWPM_FILTER_CONDITION0))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool ReleaseHandle()
        {
            Marshal.FreeHGlobal(Address);

            return true;
        }
    }
}
