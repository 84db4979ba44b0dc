/*
 * Copies the Hydra host's per-domain connection results into a VPN connection log. Domains it
 * connected to and domains that failed are written the same way: one entry per resolved address,
 * or one placeholder entry when a domain has no addresses. Errors from the external process or a
 * released COM object while querying end the fill silently, so entries already added stay and the
 * caller sees no exception.
 */
using System.Net;
using System.Runtime.InteropServices;

using Foundation.Annotations;
using Foundation.Common.Interop;
using Foundation.ExtProc.Hydra;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.Hydra {
	internal static class HydraConnectionLogHelper {
		/// <summary>
		/// Every entry is recorded against port 443, whatever the address.
		/// </summary>
		private const int HttpsPort = 443;

		public static void FillConnectionLog(MelraDor host, IVpnConnectionLogConsumer connectionLogConsumer) {
			Check.NotNull(host, "host");
			Check.NotNull(connectionLogConsumer, "connectionLogConsumer");

			try {
				var connectionInfo = host.QueryConnectionInfo();

				foreach (var domain in connectionInfo.Connected) {
					if (domain.Addresses != null && domain.Addresses.Count != 0) {
						foreach (var address in domain.Addresses) {
							connectionLogConsumer.AddEntry(new VpnConnectionLogEntry(
								domain.HostName, (int)domain.Error, address.Address, HttpsPort, (int)address.State, address.ErrorDetail));
						}
						continue;
					}

					connectionLogConsumer.AddEntry(new VpnConnectionLogEntry(
						domain.HostName, (int)domain.Error, IPAddress.Any, HttpsPort, (int)domain.Error, 0));
				}

				foreach (var domain in connectionInfo.Failed) {
					if (domain.Addresses != null && domain.Addresses.Count != 0) {
						foreach (var address in domain.Addresses) {
							connectionLogConsumer.AddEntry(new VpnConnectionLogEntry(
								domain.HostName, (int)domain.Error, address.Address, HttpsPort, (int)address.State, address.ErrorDetail));
						}
						continue;
					}

					connectionLogConsumer.AddEntry(new VpnConnectionLogEntry(
						domain.HostName, (int)domain.Error, IPAddress.Any, HttpsPort, (int)domain.Error, 0));
				}
			}
			catch (ExtProcException) {
			}
			catch (InvalidComObjectException) {
			}
		}
	}
}
