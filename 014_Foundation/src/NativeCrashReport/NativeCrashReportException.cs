using System;

namespace Foundation.NativeCrashReport
{
    /// <summary>
    /// A native crash report could not be built or sent.
    /// </summary>
    [Serializable]
    public sealed class NativeCrashReportException : Exception
    {
        public NativeCrashReportException()
        {
        }

        public NativeCrashReportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
