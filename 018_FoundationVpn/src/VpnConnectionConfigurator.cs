/*
 * Applies a debug quirk override to the VPN options. If the LogVpn quirk container holds a value
 * for the IPv6-leak override, it logs a warning and passes that value to PreventIPLeaks. Otherwise
 * the builder is left untouched and the protocol's default applies.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Debugging;
using Foundation.Common.Threading;
using NLog;

namespace Foundation.Vpn;

internal sealed class VpnConnectionConfigurator : IVpnConnectionConfigurator
{
	private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
	private static readonly QuirkContainer Quirks = ((QuirkContainer)Foundation.Common.Debugging.Quirks.Instance)[QuirkFeatures.LogVpn];

	public async ValueTask ConfigureOptions(VpnOptionsBuilder builder, CancellationToken token)
	{
		var preventIPv6Leaks = Quirks.Get<Bool>(QuirkFeatures.LogVpnPreventIPv6LeaksOverride);
		// A null value means no override is set.
		if (preventIPv6Leaks.Value != null)
		{
			Logger.Warn(CultureInfo.InvariantCulture, "Fixation of IPv6 leaks forced by {PreventIPLeaks}. The VPN protocol's default will be overwritten with {PreventIPLeaks}", QuirkFeatures.LogVpnPreventIPv6LeaksOverride, preventIPv6Leaks.Value);
			builder.PreventIPLeaks((bool)preventIPv6Leaks.Value);
		}

		// No asynchronous work is done; this only satisfies the ValueTask signature.
		await TaskServices.CompletedTask;
	}
}
