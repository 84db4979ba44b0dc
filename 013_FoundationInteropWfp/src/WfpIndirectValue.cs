/*
 * Wraps a value whose bytes sit in unmanaged memory held by a MemoryReference. GetValue hands the
 * native struct that memory's address along with the data type tag. Dispose releases the memory,
 * so the address in a filled FWP_VALUE0 is only usable until this object is disposed.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

using Foundation.Interop.Memory;

#endregion

namespace Foundation.Interop.Wfp
{
    internal sealed class WfpIndirectValue : WfpValue, IDisposable
    {
        #region Constructors & Destructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WfpIndirectValue(UnsafeNativeMethods.FWP_DATA_TYPE type, MemoryReference ptr)
        {
            this.type = type;
            this.ptr = ptr;
        }

        #endregion

        private readonly UnsafeNativeMethods.FWP_DATA_TYPE type;
        private readonly MemoryReference ptr;

        #region Methods/Operators

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void GetValue(ref UnsafeNativeMethods.FWP_VALUE0 value)
        {
            value.type = type;
            // A null reference yields a zero address with the given type tag.
            value.any = ptr?.Address ?? IntPtr.Zero;
        }

        #endregion

        #region Disposable Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            ptr?.Dispose();
        }

        #endregion
    }
}
