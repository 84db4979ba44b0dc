namespace Foundation.Common.Debugging
{
    /// <summary>
    /// Names of the quirk values the code reads from the top level of the quirks file.
    /// </summary>
    public static class KnownQuirks
    {
        /// <summary>
        /// An IP address that replaces the default DNS address used to find the primary interface.
        /// </summary>
        public const string FactoryDnsAddress = nameof(FactoryDnsAddress);
    }
}
