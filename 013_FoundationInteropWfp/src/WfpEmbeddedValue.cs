/*
 * Holds a signed or unsigned integer of 8, 16 or 32 bits directly in a pointer-sized field,
 * together with the native data type tag that matches the constructor's parameter type. GetValue
 * copies both into an FWP_VALUE0, so no unmanaged memory is allocated or released. The
 * WfpValue.Create overloads decide which constructor is used.
 */
#region Using Directives

using System;
using System.Runtime.CompilerServices;

using Foundation.Interop.Wfp;

#endregion

namespace Foundation.Interop.Wfp
{
    internal sealed class WfpEmbeddedValue : WfpValue
    {
        #region Constructors & Destructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WfpEmbeddedValue(byte value)
        {
            type = UnsafeNativeMethods.FWP_DATA_TYPE.FWP_UINT8;
            any = (IntPtr)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WfpEmbeddedValue(sbyte value)
        {
            type = UnsafeNativeMethods.FWP_DATA_TYPE.FWP_INT8;
            any = (IntPtr)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WfpEmbeddedValue(ushort value)
        {
            type = UnsafeNativeMethods.FWP_DATA_TYPE.FWP_UINT16;
            any = (IntPtr)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WfpEmbeddedValue(short value)
        {
            type = UnsafeNativeMethods.FWP_DATA_TYPE.FWP_INT16;
            any = (IntPtr)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WfpEmbeddedValue(uint value)
        {
            type = UnsafeNativeMethods.FWP_DATA_TYPE.FWP_UINT32;
            // The uint goes through an unchecked int cast so its bit pattern is kept: 4294967295
            // becomes -1, whose low 32 bits are the same.
            any = (IntPtr)unchecked((int)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WfpEmbeddedValue(int value)
        {
            type = UnsafeNativeMethods.FWP_DATA_TYPE.FWP_INT32;
            any = (IntPtr)value;
        }

        #endregion

        /// <summary>
        /// Type tag chosen by the constructor; it must agree with how the integer was widened into
        /// the payload field.
        /// </summary>
        private readonly UnsafeNativeMethods.FWP_DATA_TYPE type;
        private readonly IntPtr any;

        #region Methods/Operators

        /// <summary>
        /// Writes the tag and the integer itself into the union slot of the native struct, with no
        /// pointer indirection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void GetValue(ref UnsafeNativeMethods.FWP_VALUE0 value)
        {
            value.type = type;
            value.any = any;
        }

        #endregion
    }
}
