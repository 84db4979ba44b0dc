namespace Foundation.Vpn.Diagnostics
{
    /// <summary>
    /// Diagnostic verdict on whether traffic uses the tunnel; Unknown is the default value.
    /// </summary>
    public enum ConnectionTrafficState
    {
        // we don't know anything about traffic state
        Unknown,

        // it seems traffic goes inside tunnel
        InsideTunnel,

        // it seems traffic goes outside tunnel
        OutsideTunnel,

        // it seems we lost internet connection
        NoInternet
    }
}
