/*
 * Fills a VPN options builder from the stored Velbelor settings and then hands the builder on to
 * the wrapped configurator. Where a setting is missing, a default is used instead: leak prevention
 * is on, domain bypassing is off and the bypass list is empty. Each of these fallbacks logs a
 * warning.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Foundation.Common.Data;
using Foundation.Vpn;
using Foundation.Vpn.Common;

namespace Velbelor.Windows.Sdk.VpnConfiguration
{
	internal sealed class VelbelorVpnOptions: IVpnConnectionConfigurator
	{
		private static readonly ILogger Logger;
		private static readonly string[] EmptyDomains;
		static VelbelorVpnOptions() {
			Logger = LogManager.GetCurrentClassLogger();
			EmptyDomains = new string[0];
		}

		private readonly IVpnConnectionConfigurator _vpnConnectionConfigurator;
		private readonly IVelbelorVpnOptions _options;

		public VelbelorVpnOptions(IVpnConnectionConfigurator configurator, IVelbelorVpnOptions options)
		{
			_ = configurator ?? throw new ArgumentNullException(nameof(configurator));
			_ = options ?? throw new ArgumentNullException(nameof(options));

			_vpnConnectionConfigurator = configurator;
			_options = options;
		}

		public async ValueTask ConfigureOptions(VpnOptionsBuilder builder, CancellationToken token)
		{
			var _ = builder ?? throw new ArgumentNullException(nameof(builder));

			// The result is null only when the setting object itself is absent.
			var preventIPLeaks = _options.PreventIPLeaks?.Value;
			var excludeDomains = _options.ExcludeDomains?.Value;
			if(!preventIPLeaks.HasValue) {
				Logger.Warn($"IP address leak prevention is not configured");
				preventIPLeaks = true;
			}
			if(!excludeDomains.HasValue) {
				Logger.Warn($"No excluded IP setting. Default is false");
				excludeDomains = false;
			}
			builder.PreventIPLeaks(preventIPLeaks.Value);
			builder.BypassDomains(excludeDomains.Value);
			if(_options.ExcludedDomainsList?.Value != null) {
				// Only entries flagged Excluded pass through, so [{a, true}, {b, false}] yields
				// ["a"].
				builder.BypassDomainsList(_options.ExcludedDomainsList.Value.Where(x => x.Excluded).Select(x => x.Domain).ToArray());
			}
			else {
				Logger.Warn($"No excluded domain. All domains are eligible.");
				builder.BypassDomainsList(EmptyDomains);
			}
			// This call runs last, so the wrapped configurator sees the values set above and may
			// change them.
			await _vpnConnectionConfigurator.ConfigureOptions(builder, token).ConfigureAwait(false);
		}
	}
}
