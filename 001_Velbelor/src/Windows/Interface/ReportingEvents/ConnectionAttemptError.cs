using Foundation.Vpn;

namespace Velbelor.Windows.Interface.ReportingEvents
{
    /// <summary>
    /// Numbering has gaps: NoNetwork is 4 and Canceled is 6, so 3 and 5 are unused; keep values
    /// fixed when reporting.
    /// </summary>
    public enum ConnectionAttemptError
    {
        /// <summary>
        /// The connection attempt succeeded
        /// </summary>
        Success = 0,

        /// <summary>
        /// An internal error occurred (inspect logs for details)
        /// </summary>
        Internal,

        /// <summary>
        /// An error that occurred while trying to connect to the network
        /// </summary>
        Connection,

        /// <summary>
        /// Unable to reach any server from bootstrap list
        /// </summary>
        NoNetwork = 4,

        /// <summary>
        /// The connection attempt canceled
        /// </summary>
        Canceled = 6
    }
}
