/*
 * Represents a value with no content: GetValue writes the FWP_EMPTY tag and a zero payload, and
 * WfpValue.Empty holds one shared instance.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

#endregion

namespace Foundation.Interop.Wfp
{
    internal sealed class WfpEmptyValue : WfpValue
    {
        #region Methods/Operators

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void GetValue(ref UnsafeNativeMethods.FWP_VALUE0 value)
        {
            value.type = UnsafeNativeMethods.FWP_DATA_TYPE.FWP_EMPTY;
            value.any = IntPtr.Zero;
        }

        #endregion
    }
}
