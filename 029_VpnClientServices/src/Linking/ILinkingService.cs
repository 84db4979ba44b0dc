using System;
using System.Threading.Tasks;

namespace Velbelor.Windows.Services.Linking
{
	/// <summary>
	/// Device link status.
	/// </summary>
	public enum DeviceLinkingStatus
	{
		/// <summary>
		/// Device can link galaxy or gdrive account.
		/// </summary>
		NotLinked,

		/// <summary>
		/// Device linked galaxy or gdrive account, but the link is not yet accepted in gdrive.
		/// </summary>
		WaitingForConfirmation,

		/// <summary>
		/// Device is confimed in gdrive.
		/// </summary>
		Confirmed,
	}

	/// <summary>
	/// Handles device linking.
	/// </summary>
	public interface ILinkingService
	{
		/// <summary>
		/// Attempts to start linking of device with email address, must be called when linking state is <see cref="DeviceLinkingStatus.NotLinked"/>.
		/// In case of success we are switching to the state <see cref="DeviceLinkingStatus.WaitingForConfirmation"/>.
		/// </summary>
		/// <param name="email">Email address which will be used for link device.</param>
		/// <param name="trackingAction">Delegate which will be called with action name, which will be passed to analytics.</param>
		/// <returns>Async task which can produce <see cref="DeviceLinkResponseDataException"/>, <see cref="ApiUnavailableException"/> exceptions.</returns>
		Task LinkDevice(string email, Action<string> trackingAction);

		/// <summary>
		/// Attempts to unlink device, must be called only when linking state is <see cref="DeviceLinkingStatus.WaitingForConfirmation"/> or <see cref="DeviceLinkingStatus.Confirmed"/>.
		/// In case of success we are switching to the state <see cref="DeviceLinkingStatus.NotLinked"/>.
		/// </summary>
		/// <returns>Async task which can produce <see cref="DeviceLinkResponseDataException"/>, <see cref="ApiUnavailableException"/> exceptions.</returns>
		Task UnlinkDevice();
	}
}
