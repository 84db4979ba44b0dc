/*
 * Contract for requesting a VPN reconnect with a reason and detail, answered asynchronously with a
 * bool.
 */
namespace Foundation.Vpn {
    public interface IVpnReconnectCommand {
        System.Threading.Tasks.Task<bool> ReconnectAsync(string reason, string detail);
    }
}
