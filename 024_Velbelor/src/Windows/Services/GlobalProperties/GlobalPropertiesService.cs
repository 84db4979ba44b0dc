/*
 * Registers the global properties that the tracking event builder attaches to events. Initialize
 * seeds device, version, platform and pay-type values, plus several keys with empty values. It
 * then subscribes to premium-status changes so the pay type follows the current setting.
 * AddGlobalProperty is a pass-through that other code can use to set further keys on the same
 * builder.
 */
using Foundation.Vpn.Sdk;
using Velbelor.Windows.Services.ApplicationSettings;
using Foundation.Common.Tracking.Distribution.Events;
using System;

namespace Velbelor.Windows.Services.GlobalProperties
{
    internal sealed class GlobalPropertiesService : IGlobalPropertiesService
    {
        private readonly GlobalPropertiesEventBuilder _globalPropertiesEventBuilder;
        private readonly IProductInstance _productInstance;
        private readonly IApplicationSettingsService _settingsService;

        public GlobalPropertiesService(GlobalPropertiesEventBuilder globalPropertiesEventBuilder,
            IProductInstance productInstance, IApplicationSettingsService settingsService)
        {
            _globalPropertiesEventBuilder = globalPropertiesEventBuilder;
            _productInstance = productInstance;
            _settingsService = settingsService;
        }

        #region Properties

        private GlobalPropertiesEventBuilder GlobalPropertiesEventBuilder { get { return _globalPropertiesEventBuilder; } }
        private IProductInstance ProductInstance { get { return _productInstance; } }
        private IApplicationSettingsService SettingsService { get { return _settingsService; } }

        #endregion

        #region IGlobalPropertiesService Members

        public void Initialize()
        {
            // Uses the device hash as the user identifier.
            AddGlobalProperty(GlobalPropertiesKeys.UserIdKey, ProductInstance.DeviceHash.Value);
            AddGlobalProperty(GlobalPropertiesKeys.VersionKey, ProductInstance.Version.ToString(3));
            AddGlobalProperty(GlobalPropertiesKeys.PlatformKey, GlobalPropertiesValues.PlatformKeyValue);
            AddGlobalProperty(GlobalPropertiesKeys.DeviceTypeKey, GlobalPropertiesValues.DeviceTypeKeyValue);
            // Pay type is taken from the premium flag at the moment of initialization. Later
            // changes arrive through the handler subscribed below.
            AddGlobalProperty(GlobalPropertiesKeys.PayTypeKey, SettingsService.IsPremium.Value ? GlobalPropertiesValues.PayTypeKeyValuePremium : GlobalPropertiesValues.PayTypeKeyValueFree);
            // These keys are registered with empty strings, so they exist on the builder even
            // though this service supplies no values for them.
            AddGlobalProperty(GlobalPropertiesKeys.EmailKey, string.Empty);
            AddGlobalProperty(GlobalPropertiesKeys.SubscriptionIdKey, string.Empty);
            AddGlobalProperty(GlobalPropertiesKeys.EnterprisePaymentTypeKey, string.Empty);
            AddGlobalProperty(GlobalPropertiesKeys.StudioAppBuildKey, string.Empty);
            AddGlobalProperty(GlobalPropertiesKeys.StudioAppVersionKey, string.Empty);
            AddGlobalProperty(GlobalPropertiesKeys.StudioAppBrandKey, string.Empty);

            // Subscribing after the initial pay type is set means the handler only covers later
            // changes. Each call to Initialize adds another subscription.
            SettingsService.IsPremium.ValueChanged += OnIsPremiumValueChanged;
        }

        public void AddGlobalProperty(string key, object value)
        {
            GlobalPropertiesEventBuilder.AddGlobalProperty(key, value);
        }

        #endregion

        #region Handle Events

        private void OnIsPremiumValueChanged(object sender, Foundation.Common.ValueEventArgs<bool> e)
        {
            // Re-adds the pay-type key with the value carried by the change event, not by
            // re-reading the setting.
            GlobalPropertiesEventBuilder.AddGlobalProperty(GlobalPropertiesKeys.PayTypeKey, e.Value ? GlobalPropertiesValues.PayTypeKeyValuePremium : GlobalPropertiesValues.PayTypeKeyValueFree);
        }

        #endregion
    }
}
