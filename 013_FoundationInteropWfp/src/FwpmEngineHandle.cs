/*
 * Owning safe handle for a filtering engine session, which closes the engine through
 * FwpmEngineClose0 when released; Session receives it as the out handle of FwpmEngineOpen0.
 */
namespace Foundation.Interop.Wfp
{
    using System.Diagnostics.CodeAnalysis;
    using System.Security;
    using Foundation.Common.Interop;
    using Microsoft.Win32.SafeHandles;
    using System.Runtime.CompilerServices;

    [SuppressMessage("Foundation.Analyzer.UnusedPrivateMemberAnalyzer", "F001:UnusedPrivateMemberAnalyzer", Justification = "Publish as API")]
    [SuppressMessage("Foundation.Analyzer.UnreadPrivateFieldAnalyzer", "F003:UnreadPrivateFieldAnalyzer", Justification = "Publish as API")]
    [SecurityCritical]
    internal sealed class FwpmEngineHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The parameterless constructor lets the interop marshaler create the instance when it
        /// fills an out handle, and base(true) makes this object own the engine it wraps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SecuritySafeCritical]
        FwpmEngineHandle()
            : base(true)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            // Release counts as successful only when the close call returns ERROR_SUCCESS.
            return UnsafeNativeMethods.FwpmEngineClose0(this.handle) == Win32Error.ERROR_SUCCESS;
        }
    }
}
