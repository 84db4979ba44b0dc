namespace Foundation.Vpn.Reporting
{
    /// <summary>
    /// States of one server address in the engine's connection log (VpnConnectionLogEntry.State),
    /// in the order a connection goes through them.
    /// </summary>
    internal enum VpnConnectionState
    {
        TcpHandshakeCompleted = 1,
        TlsHandshakeStarted = 2,
        TlsHandshakeCompleted = 3,
        TransportReady = 4,
        TransportReading = 5,
        ClosedSuccessfully = 6,
    }
}
