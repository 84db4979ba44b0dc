/*
 * Lists the three display states of the connect button in the interface.
 */
namespace Velbelor.Windows.Interface.ViewModels.Enums
{
    internal enum ConnectButtonState
    {
        Disconnected,
        Connecting,
        Connected
    }

}
