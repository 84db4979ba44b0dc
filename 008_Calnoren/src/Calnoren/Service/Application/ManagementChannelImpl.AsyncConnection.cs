/*
 * Connects and disconnects the VPN for the management channel and remembers whether a connection
 * was up so it can be restored later. ConnectToAsync may refuse based on a registry flag and
 * premium status, then passes UnsafeConnectToAsync to the connection queue and awaits its result.
 * UnsafeConnectToAsync stores the resolved location and reason, starts a session and writes the
 * outcome to _wasConnected. SafeDisconnectAsync clears that flag, and RestoreConnectionAsync reads
 * it to decide whether to reconnect to the stored location.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Common;
using GNLMOCJGBDCGBMDKABJLMLFNKDHCIPNFPHFN;
using Calnoren.Common.Rpc;
using NLog;

namespace Calnoren.Service.Application
{
	public partial class ManagementChannelImpl : IManagementChannel, IAsyncDisposable
	{
		/// <summary>
		/// Any failure is logged and swallowed, and the result is null on every path, including
		/// success.
		/// </summary>
		public async ValueTask<object> SafeConnectToAsync(string location, string reason)
		{
			try
			{
				await ConnectToAsync(location, reason);
			}
			catch (Exception exception)
			{
				Logger.Error(exception);
			}
			return null;
		}

		public async ValueTask<VpnSession> ConnectToAsync(string location, string reason)
		{
			// The connection is refused only when the registry value exists, is true, and the user
			// is not premium; nothing is queued in that case.
			if (_registryDataContainer.TryRead(KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(2738), out bool value) && value && !_userStatus.IsPremium)
			{
				Logger.Info(KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(7384));
				return null;
			}
			// The work goes through the connection queue instead of being called directly.
			return await _connectionQueue.ScheduleAndWait<string, string, VpnSession>(UnsafeConnectToAsync, location, reason);
		}

		public async Task<VpnSession> UnsafeConnectToAsync(string location, string reason)
		{
			Logger.Trace<string, string>(CultureInfo.InvariantCulture, KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(7554), location, reason);
			bool connected = false;
			try
			{
				VpnLocation properLocation = GetProperLocation(location);
				// GetProperLocation can return a different location than requested; the mismatch
				// is only traced, and the resolved code is used from here on.
				if (location != properLocation.Code)
				{
					Logger.Trace<string, string>(KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(7658), location, properLocation.Code);
				}
				// The resolved code is stored before connecting, so RestoreConnectionAsync later
				// reconnects to it rather than to the raw input.
				_virtualLocation.Value = properLocation.Code;
				_connectionReportPropertiesProvider.Reason = reason;
				VpnSession vpnSession = await _vpnConnectionManager.BeginSession(properLocation);
				// The session is returned even when ConnectionConcluded is false; only the
				// connected flag reflects the outcome.
				connected = await vpnSession.ConnectionConcluded;
				Logger.Trace(connected ? KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(7774) : KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(6304));
				return vpnSession;
			}
			catch (OperationCanceledException)
			{
				// Cancellation is logged only, so no ConnectAttemptFailed event is raised.
				Logger.Info(KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(7824));
			}
			catch (VpnAdapterException adapterException)
			{
				Logger.Error((Exception)adapterException, KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(6304));
				// Adapter failures report a state mapped from the adapter status, while any other
				// exception reports Unknown.
				ConnectionFailedState arg = Map(adapterException.AdapterStatus);
				HandleNetworkEvent(NetworkEvent.ConnectAttemptFailed, arg);
			}
			catch (Exception ex)
			{
				Logger.Error(ex, KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(6304));
				ConnectionFailedState arg2 = ConnectionFailedState.Unknown;
				HandleNetworkEvent(NetworkEvent.ConnectAttemptFailed, arg2);
			}
			finally
			{
				// This runs on every path, so a failure, a cancellation or a refusal to conclude
				// records false.
				_wasConnected.Value = connected;
			}
			return null;
		}

		public async ValueTask DisconnectAsync(string reason)
		{
			Logger.Trace(CultureInfo.InvariantCulture, KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(7922), (object)reason);
			_connectionReportPropertiesProvider.Reason = reason;
			await _vpnConnectionManager.EndSession();
			Logger.Trace(KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(7992));
		}

		public async ValueTask<string[]> GetVirtualLocationsAsync()
		{
			try
			{
				// Each location contributes three strings in the order code, name, call sign, so
				// two locations yield a six-element array.
				return (await _serviceDiscoverer.QueryVirtualLocations()).SelectMany((VpnLocation s) => new string[3] { s.Code, s.LocationName, s.CallSign }).ToArray();
			}
			catch (Exception ex)
			{
				Logger.Error(ex, KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8022));
				// On a query failure, only the default location's code is returned.
				return new string[1] { VpnLocation.Default.Code };
			}
		}

		public async Task SafeDisconnectAsync()
		{
			try
			{
				await DisconnectAsync(KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(6820));
			}
			catch (Exception exception)
			{
				Logger.Error(exception, KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8114));
			}
			// The flag is cleared even if the disconnect threw, so a later restore will not
			// reconnect.
			_wasConnected.Value = false;
		}

		private async Task RestoreConnectionAsync()
		{
			using (await _uiConnectedLock.LockAsync())
			{
				// A reconnect happens only if a connection was recorded, persisted or from before
				// suspend, and the VPN is currently disconnected.
				if (((bool)_wasConnected.Value || _wasConnectedBeforeSuspend) && IsDisconnected())
				{
					// If no UI client connects within the timeout, the restore is skipped.
					if (await WaitForUiClientConnected(UiClientConnectTimeout))
					{
						await ConnectToAsync(_virtualLocation.Value, KDCBGDCBCAPMLPPKAJEJHDAMKOBGHJMHFHOJ.IPKPDNAAIIMNGNAIJCBMICEIOHNCJBCNFEJN(8174));
					}
				}
			}
		}
	}
}
