using System.Threading.Tasks;
using Foundation.Vpn.Common;

namespace Velbelor.Windows.Services.Connection
{
    /// <summary>
    /// Drives the VPN connection and reports state transitions through StateChanged.
    /// </summary>
    public interface IConnectionService
    {
        // A state change has occurred.
        event Foundation.Common.ValueEventHandler<ConnectionState> StateChanged;

        ConnectionState State { get; }

        // Starts VPN connection attempt.
        Task<ConnectionAttemptResult> Start(VpnLocation location, string reason = "m_ui");

        // Stops VPN connection attempt.
        Task<bool> Stop(string reason = "m_ui");
    }
}
