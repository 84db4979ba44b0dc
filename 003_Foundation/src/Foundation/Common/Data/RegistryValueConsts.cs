namespace Foundation.Common.Data
{
    /// <summary>
    /// Texts and formats that <see cref="RegistryDataStorage"/> writes and reads values with.
    /// </summary>
    internal static class RegistryValueConsts
    {
        /// <summary>
        /// Round-trip format, read back with DateTimeStyles.RoundtripKind.
        /// </summary>
        internal const string InvariantDateTimeFormat = "o";

        internal const string InvalidObjectNameMessage = "The value name must not be empty or white space.";

        internal const string DataContractNotSupported = "Data contract types cannot be stored in the registry.";
    }
}
