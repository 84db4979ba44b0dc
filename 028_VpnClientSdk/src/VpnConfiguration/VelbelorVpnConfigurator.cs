/*
 * Fills the VPN options builder from the configured option providers and then passes the builder
 * to the next configurator in the chain. Each missing setting is logged as a warning and replaced
 * by a default: IP-leak prevention on, domain bypassing off, and an empty bypass list.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using NLog;

namespace Velbelor.Windows.Sdk.VpnConfiguration
{
    internal sealed class VelbelorVpnConfigurator : IVpnConnectionConfigurator
    {
        public VelbelorVpnConfigurator([NotNull]IVpnConnectionConfigurator nextConfigurator,
            [NotNull]IVelbelorVpnOptions options)
        {
            Check.NotNull(nextConfigurator, nameof(nextConfigurator));
            Check.NotNull(options, nameof(options));

            _nextConfigurator = nextConfigurator;
            _options = options;
        }

        public async ValueTask ConfigureOptions(VpnOptionsBuilder builder, CancellationToken token)
        {
            Check.NotNull(builder, nameof(builder));

            // A null provider makes each of these null through the null-conditional, which the
            // HasValue checks below detect.
            var preventIPLeaksValue = _options.PreventIPLeaks?.Value;
            var bypassDomainsValue = _options.ExcludeDomains?.Value;

            if (!preventIPLeaksValue.HasValue)
            {
                Logger.Warn($"Prevent IP leaks value provider is not initialized, going to use default value.");
                preventIPLeaksValue = DefaultPreventIPLeaks;
            }

            if (!bypassDomainsValue.HasValue)
            {
                Logger.Warn($"Bypass domains value provider is not initialized, going to use default value.");
                bypassDomainsValue = DefaultBypassDomains;
            }

            builder.PreventIPLeaks(preventIPLeaksValue.Value);
            builder.BypassDomains(bypassDomainsValue.Value);

            // Only entries flagged Excluded contribute their domain; for example [{a, true}, {b,
            // false}] yields [a]. An empty array is passed on as is rather than replaced by the
            // default, and duplicates are not removed.
            if (_options.ExcludedDomainsList?.Value != null)
            {
                builder.BypassDomainsList(_options.ExcludedDomainsList.Value
                    .Where(x => x.Excluded)
                    .Select(x => x.Domain)
                    .ToArray());
            }
            else
            {
                Logger.Warn($"Bypass domains list value provider is not initialized, going to use default value.");
                builder.BypassDomainsList(DefaultBypassDomainsList);
            }

            // The next configurator runs only after all three settings are applied, and it
            // receives the same builder and token.
            await _nextConfigurator.ConfigureOptions(builder, token).ConfigureAwait(false);
        }

        private const bool DefaultPreventIPLeaks = true;
        private const bool DefaultBypassDomains = false;

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        private static readonly string[] DefaultBypassDomainsList = new string[0];

        private readonly IVpnConnectionConfigurator _nextConfigurator;
        private readonly IVelbelorVpnOptions _options;
    }
}
