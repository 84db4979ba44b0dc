/*
 * Byte-backed connection states whose numbers match Disconnected, Connecting and Connected in
 * IPCServerResponses.
 */
namespace Velbelor.Windows.Logic.VPN
{
    public enum VpnStatus : byte {
        Disconnected = 1,
        Connecting = 2, 
        Connected = 3
    }
}
