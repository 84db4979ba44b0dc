namespace Foundation.Diagnostics
{
    /// <summary>
    /// Log message templates naming where they are written.
    /// </summary>
    public static class Trace
    {
        /// <summary>
        /// A template for a failure in <paramref name="member"/> of <paramref name="type"/>; {0} takes what failed.
        /// </summary>
        public static string Message(string type, string member)
        {
            return type + "." + member + ": {0} failed";
        }
    }
}
