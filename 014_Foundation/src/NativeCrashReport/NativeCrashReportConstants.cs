namespace Foundation.NativeCrashReport
{
    internal static class NativeCrashReportConstants
    {
        /// <summary>
        /// Appended to the report name to name its archive.
        /// </summary>
        public const string ArchiveFileNamePattern = ".zip";

        /// <summary>
        /// The folder of the application's common data that holds its logs.
        /// </summary>
        public const string LogsDirectoryName = "Logs";

        public const string TextFileSearchPattern = "*.txt";

        public const string LogFileSearchPattern = "*.log";
    }
}
