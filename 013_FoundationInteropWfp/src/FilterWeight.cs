namespace Foundation.Interop.Wfp
{
    using System;
    using Foundation.Annotations;

    /// <summary>
    /// Contains filter weight helpers.
    /// </summary>
    public static class FilterWeight
    {
        /// <summary>
        /// Gets a wieght relative to the other filters in the sub-layer.
        /// </summary>
        public static WfpValue Automatic()
        {
            // Verify recognizes this shared instance by reference, so only this exact object
            // counts as automatic.
            return WfpValue.Empty;
        }

        /// <summary>
        /// Gets a weight that is a fixed-point decimal.
        /// </summary>
        /// <param name="value">Value the weight is based on.</param>
        public static WfpValue Range(byte value)
        {
            // A byte is never below zero, so only the upper bound of 0xF can fail.
            if (value < 0x0 || value > 0xF)
            {
                throw new ArgumentOutOfRangeException("value", "The filter weight range value must be between 0x0 and 0xF, inclusive.");
            }

            return WfpValue.Create(value);
        }

        /// <summary>
        /// Gets a weight that uses the same value for filter placement and priority.
        /// </summary>
        /// <param name="value">Value the weight is based on.</param>
        public static WfpValue Effective(long value)
        {
            // Negative inputs wrap to large unsigned values, e.g. -1 becomes 18446744073709551615.
            return WfpValue.Create((ulong)value);
        }

        /// <summary>
        /// Verifies the specified weight.
        /// </summary>
        internal static void Verify(WfpValue value)
        {
            // auto
            if (object.ReferenceEquals(value, WfpValue.Empty))
            {
                return;
            }

            UnsafeNativeMethods.FWP_VALUE0 v = new UnsafeNativeMethods.FWP_VALUE0();
            value.GetValue(ref v);

            // range
            if (v.type == UnsafeNativeMethods.FWP_DATA_TYPE.FWP_UINT8)
            {
                // For an 8-bit value the number is carried in the pointer-sized field itself, so
                // it is read as an integer rather than followed.
                byte weight = (byte)((IntPtr)v.any).ToInt32();

                if (weight < 0x0 || weight > 0xF)
                {
                    throw new ArgumentOutOfRangeException("value", "The filter weight range value must be between 0x0 and 0xF, inclusive.");
                }

                return;
            }

            // effective
            if (v.type == UnsafeNativeMethods.FWP_DATA_TYPE.FWP_UINT64)
            {
                // Any 64-bit value passes, since Effective takes the whole unsigned range.
                return;
            }

            // Weights of any other data type are rejected, so only empty, 8-bit or 64-bit weights
            // are accepted.
            throw new ArgumentOutOfRangeException("value", "The filter weight field contains an invalid type.");
        }
    }
}
