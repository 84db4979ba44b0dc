namespace Foundation.Vpn;

/// <summary>
/// Connected and other settled states return false, so callers treat only these three as in
/// progress.
/// </summary>
public static class VpnStateExtensions
{
    /// <summary>
    /// Indicates if a state is a transit state.
    /// </summary>
    public static bool IsTransit(this VpnState state) => state is VpnState.Disconnecting or VpnState.Connecting or VpnState.Canceling;
}
