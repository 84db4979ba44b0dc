/*
 * Connect button states; a default-initialised value is Disconnected.
 */
namespace Vpn.Client.Interface.ViewModels.Enums
{
	internal enum ConnectButtonState
	{
		Disconnected,
		Connecting,
		Connected
	}
}
