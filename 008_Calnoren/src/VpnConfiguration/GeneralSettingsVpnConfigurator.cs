using System.Linq;
using Foundation.Common.Data;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using Calnoren.Common.Rpc;
using Foundation.Vpn.Sdk.IoC;
// ReSharper disable InconsistentNaming

namespace VpnConfiguration
{
    internal sealed class GeneralSettingsVpnConfigurator : IVpnConnectionConfigurator
    {
        public GeneralSettingsVpnConfigurator()
        {
            RuntimeInitializer.Instance.Initialize();
        }

        [Key("GeneralSettingsData")]
        internal IValueProvider<GeneralSettingsData> GeneralSettings { get; [Externally] set; }

        public void ConfigureOptions(VpnOptionsBuilder o)
        {
            // The fixed extra option is applied before the general settings, so it is in place
            // even when no settings value exists.
            OptionsInvoker.Instance.Invoke<VpnOptionsBuilder>(o, StringDecryptor.Instance.Get(4882));
            // A missing provider or a null value skips every settings-based option, leaving the
            // builder's defaults.
            GeneralSettingsData generalSettings = GeneralSettings?.Value;
            if (generalSettings != null)
            {
                o.PreventIPLeaks(generalSettings.PreventIPLeak);
                o.BypassDomains(generalSettings.BypassDomains);
                // Only active entries are passed; a null list becomes an empty array, so the
                // builder never receives null.
                var bypassDomainsList = generalSettings.BypassDomainsList?
                                                       .Where(d => d.IsActive)
                                                       .Select(d => d.Domain);
                o.BypassDomainsList(bypassDomainsList ?? new string[0]);
            }
        }
    }
}
