/*
 * Registers properties that GlobalPropertiesEventBuilder attaches to tracking events. Initialize
 * registers the device hash, a three-part app version, fixed app and platform names, the current
 * user type and several keys with empty values. It then subscribes so that user_type follows later
 * changes of the premium setting. Until Initialize runs nothing is registered, and each further
 * call adds another subscription.
 */
namespace Velbelor.Windows.Services.GlobalProperties
{
    using Foundation.Common;
    using Foundation.Common.Tracking.Distribution.Events;
    using Foundation.Vpn.Sdk;
    using Velbelor.Windows.Services.ApplicationSettings;

    internal sealed class GlobalPropertiesService : IGlobalPropertiesService
    {
        public GlobalPropertiesService(
            GlobalPropertiesEventBuilder globalPropertiesEventBuilder,
            IProductInstance productInstance,
            IApplicationSettingsService settingsService)
        {
            GlobalPropertiesEventBuilder = globalPropertiesEventBuilder;
            ProductInstance = productInstance;
            SettingsService = settingsService;
        }

        private GlobalPropertiesEventBuilder GlobalPropertiesEventBuilder { get; }

        private IProductInstance ProductInstance { get; }

        private IApplicationSettingsService SettingsService { get; }

        public void Initialize()
        {
            AddGlobalProperty("af_hash", ProductInstance.DeviceHash.Value);
            AddGlobalProperty("app_version", ProductInstance.Version.ToString(3));
            AddGlobalProperty("app_name", "velbelor.windows");
            AddGlobalProperty("platform", "Windows");
            // Uses the same premium/free mapping as HandleIsPremiumChanged, so both writers
            // produce the same two strings.
            AddGlobalProperty("user_type", SettingsService.IsPremium.Value ? "premium" : "free");
            // These keys are registered with empty strings as their values.
            AddGlobalProperty("ucr_sd_source", string.Empty);
            AddGlobalProperty("sd_id", string.Empty);
            AddGlobalProperty("network_hash", string.Empty);
            AddGlobalProperty("sd_in_tunnel", string.Empty);
            AddGlobalProperty("parent_caid", string.Empty);
            AddGlobalProperty("is_ipv6_only", string.Empty);

            SettingsService.IsPremium.ValueChanged += HandleIsPremiumChanged;
        }

        /// <summary>
        /// Passes the key and value straight to the builder without checking them.
        /// </summary>
        public void AddGlobalProperty(string key, object value)
        {
            GlobalPropertiesEventBuilder.AddGlobalProperty(key, value);
        }

        private void HandleIsPremiumChanged(object sender, ValueEventArgs<bool> e)
        {
            // Re-registers user_type whenever IsPremium changes after Initialize.
            GlobalPropertiesEventBuilder.AddGlobalProperty("user_type", e.Value ? "premium" : "free");
        }
    }
}
