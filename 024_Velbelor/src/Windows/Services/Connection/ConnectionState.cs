namespace Velbelor.Windows.Services.Connection
{
    // States of the service.
    //
    public enum ConnectionState
    {
        Disconnected,  // Disconnected and ready to connect or disconnect.
        Connecting,    // Connecting.
        Connected,     // Connected.
        Disconnecting, // Disconnecting.
        /// <summary>
        /// Distinct from Disconnecting: a connection was established and is now being torn down
        /// because of cancellation.
        /// </summary>
        Canceling      // Established connection, but disconnecting due to cancellation or logical {reason}.
    }

    // Possible outcomes of VPN connection attempt.
    //
    public enum ConnectionAttemptResult
    {
        Success,           // Connection succeeded.
        NotConnected,      // Connection attempt wasn't successfull.
        VpnFailure,        // OpenVPN failure.
        AdapterFailure,    // Failure while preparing network adapter for VPN connection.
        UnexpectedFailure, // Unexpected failure, possibly of CLR kind.
        ServiceFailure,    // Internal connection module failure.
        Canceled           // Canceled by user.
    }
}
