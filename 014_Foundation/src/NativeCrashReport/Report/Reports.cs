namespace Foundation.NativeCrashReport.Report
{
    /// <summary>
    /// Formats of the values a crash report carries.
    /// </summary>
    internal static class Reports
    {
        /// <summary>
        /// A report is named by its crash GUID in 32 digits, e.g. for its archive file.
        /// </summary>
        public const string NameFormat = "N";

        /// <summary>
        /// Addresses and codes are written in upper-case hexadecimal.
        /// </summary>
        public const string AddressFormat = "X";
    }
}
