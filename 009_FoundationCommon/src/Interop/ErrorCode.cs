namespace Foundation.Common.Interop
{
    public static class ErrorCode
    {
        /// <summary>
        /// Returns the raw Win32 code, so callers can compare codes as plain ints.
        /// </summary>
        public static int Get(Win32Error error) => error.Value;

        /// <summary>
        /// The cast keeps the HRESULT bit pattern, so failure codes come out as negative ints.
        /// </summary>
        public static int Get(HRESULT error) => (int)error.Value;

        public static Facility MakeFacility(short code)
        {
            // Only the low 11 bits of code are kept, ORed into 0x2000. For example, code 0x0801
            // gives 0x2001.
            return (Facility)(0x2000 | (code & 0x7FF));
        }

    }
}
