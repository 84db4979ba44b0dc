using System;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Vpn;
using Foundation.Vpn.Common;

namespace Velbelor.Windows.Services.Connection
{
	/// <summary>
	/// Connection service state.
	/// </summary>
	public enum ConnectionState
	{
		/// <summary>
		/// Service is in the disconnected state.
		/// </summary>
		Disconnected,

		/// <summary>
		/// Service is in the connecting state.
		/// </summary>
		Connecting,

		/// <summary>
		/// Service is in the connected state.
		/// </summary>
		Connected,

		/// <summary>
		/// Service is in the disconnecting state.
		/// </summary>
		Disconnecting,

		/// <summary>
		/// Service is in the canceling state.
		/// </summary>
		Canceling
	}

	/// <summary>
	/// Connection request result.
	/// </summary>
	public enum ConnectionAttemptResult
	{
		/// <summary>
		/// VPN connection is established.
		/// </summary>
		Success,

		/// <summary>
		/// VPN connection doesn't exist.
		/// </summary>
		NotConnected,

		/// <summary>
		/// An VPN failure occurred during the connection attempt.
		/// </summary>
		VpnFailure,

		/// <summary>
		/// An WINTUN failure occurred during the connection attempt.
		/// </summary>
		AdapterFailure,

		/// <summary>
		/// An unexpected failure during the connection attempt.
		/// </summary>
		UnexpectedFailure,

		/// <summary>
		/// The failure was in the service.
		/// </summary>
		ServiceFailure,

		/// <summary>
		/// A connection attempt was canceled.
		/// </summary>
		Canceled
	}

	/// <summary>
	/// Represents a service for managing of VPN connections.
	/// </summary>
	public interface IConnectionService
	{
		/// <summary>
		/// Current service state.
		/// </summary>
		ConnectionState State { get; }

		/// <summary>
		/// Starts setup of a VPN connection.
		/// </summary>
		/// <param name="location">The location to connect to. Can't be <c>null</c>.</param>
		/// <param name="reason">Reason for connection - used for analytics/tracking.</param>
		/// <exception cref="ArgumentNullException"> Null parameter passed. </exception>
		/// <exception cref="InvalidOperationException"> The service is not in the disconnected state. </exception>
		/// <exception cref="System.Threading.OperationCanceledException"> The connection attempt was canceled. </exception>
		/// <exception cref="VpnLimitationException">The service denied setup of new tunnel according to boundary check.</exception>
		/// <returns>Corresponding <see cref="ConnectionAttemptResult"/>.</returns>
		Task<ConnectionAttemptResult> Start(VpnLocation location, string reason = "m_ui");

		/// <summary>
		/// Starts teardown of the VPN connection.
		/// </summary>
		/// <param name="reason">Reason for connection - used for analytics/tracking.</param>
		/// <exception cref="InvalidOperationException"> The service is not in the connected state. </exception>
		/// <exception cref="System.Threading.OperationCanceledException"> The connection attempt was canceled. </exception>
		/// <returns><c>true</c> if connection was successfully disconnected.</returns>
		Task<bool> Stop(string reason = "m_ui");

		/// <summary>
		/// Emits when <see cref="State" /> of service has changed.
		/// </summary>
		event ValueEventHandler<ConnectionState> StateChanged;
	}
}
