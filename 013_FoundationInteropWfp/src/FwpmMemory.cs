/*
 * Wraps memory handed out by the filtering engine and gives it back through FwpmFreeMemory0, not a
 * managed allocator, when the handle is released.
 */
namespace Foundation.Interop.Wfp
{
    using System;
    using System.Security;
    using System.Diagnostics.CodeAnalysis;
    using Foundation.Interop.Memory;
    using System.Runtime.CompilerServices;

    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    [SecurityCritical]
    internal sealed class FwpmMemory : MemoryReference
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            UnsafeNativeMethods.FwpmFreeMemory0(ref this.handle);

            // The handle is zeroed after the free so it never keeps the released address.
            this.handle = IntPtr.Zero;

            return true;
        }
    }
}
