/*
 * Decides whether public traffic leaves through the VPN tunnel by checking internet availability
 * and then fetching the current public IP information, mapping the outcome to InsideTunnel,
 * OutsideTunnel or Unknown. Both calls share one 10-second time limit.
 */
namespace Foundation.Vpn.Diagnostics
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using Foundation.Annotations;
	using Foundation.Networking.Internet;
	using Foundation.Networking.Web;

	/// <inheritdoc />
	internal sealed partial class ConnectionTrafficChecker : IConnectionTrafficChecker
	{
		private static readonly TimeSpan MaxProcessingTime = TimeSpan.FromSeconds(10);

		private readonly IIPInformationService _ipInformationService;
		private readonly IInternetAvailabilityChecker _internetAvailabilityChecker;

		public ConnectionTrafficChecker(
			IIPInformationService ipInformationService,
			IInternetAvailabilityChecker internetAvailabilityChecker)
		{
			Check.NotNull(ipInformationService, nameof(ipInformationService));
			Check.NotNull(internetAvailabilityChecker, nameof(internetAvailabilityChecker));

			_ipInformationService = ipInformationService;
			_internetAvailabilityChecker = internetAvailabilityChecker;
		}

		/// <inheritdoc />
		public async Task<ConnectionTrafficState> CheckTrafficGoesInsideTunnelAsync()
		{
			// One token bounds both awaits together: if the availability check takes 7 seconds,
			// the IP lookup has only the remaining 3.
			using var cts = new CancellationTokenSource(MaxProcessingTime);

			try
			{
				var hasInternet = await _internetAvailabilityChecker.IsInternetAvailableAsync(cts.Token).ConfigureAwait(false);

				if (!hasInternet)
				{
					// cannot check real IP address without an internet access
					return ConnectionTrafficState.Unknown;
				}

				var ipInformation = await _ipInformationService.GetCurrentIpInformation(cts.Token).ConfigureAwait(false);

				// A null lookup result gives Unknown; otherwise IPAddressIsInLocalTunnelSubnet
				// picks InsideTunnel or OutsideTunnel.
				return ipInformation != null
					? IPAddressIsInLocalTunnelSubnet(ipInformation)
						? ConnectionTrafficState.InsideTunnel
						: ConnectionTrafficState.OutsideTunnel
					: ConnectionTrafficState.Unknown;
			}
			catch (Exception)
			{
				// Any failure, including cancellation when the 10-second limit runs out, is
				// reported as Unknown instead of reaching the caller.
				return ConnectionTrafficState.Unknown;
			}
		}
	}
}
