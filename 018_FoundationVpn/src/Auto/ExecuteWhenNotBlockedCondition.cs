/*
 * Answers both auto-connect and auto-reconnect checks with the premium-subscription setting. The
 * constructor looks the setting up once in the value-provider catalog and fails if it is missing.
 * Each later check reads the stored value's current state.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Networking.AutoConnect.Preferences;
using Foundation.Vpn.Auto.Connect;
using Foundation.Vpn.Auto.Reconnect;
using System;
using System.Globalization;

namespace Foundation.Vpn.Auto
{
    /// <summary>
    /// Every property has a default, so an omitted argument yields a non-innermost result with a
    /// null reason and false.
    /// </summary>
    public sealed record ConditionResult(bool IsInnermost = false, Reason Reason = null, bool Result = false);

    public sealed class IsPremiumSubscriptionCondition :
        IVpnAutoReconnectCondition,
        IVpnAutoConnectCondition
    {
        public IsPremiumSubscriptionCondition(IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

            // If the setting is not registered, construction throws, so no instance can exist
            // without a value source.
            if (valueProviderCatalog.Get<Bool>(LocalSettingsPreferences.IS_PREMIUM_SUBSCRIPTION_ACTIVE).TryGetValuable(out var result))
            {
                this._IsPremiumSubscriptionActive = result;
            }
            else
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, FoundationErrorResources.ValueProviderValueNotRegistered, nameof(IsPremiumSubscriptionCondition)));
            }
        }

        /// <summary>
        /// Holds the value holder rather than a copied flag, so `Value` is read again on each
        /// check.
        /// </summary>
        private readonly IValuable<Bool> _IsPremiumSubscriptionActive = default;


        public bool IsInnermost => false;

        public ConditionResult CanConnect(Triggers.VpnAutoConnectDisconnectTriggerSource source)
        {
            // The trigger source is ignored and Reason stays null.
            return new ConditionResult(
                this.IsInnermost,
                Result: this._IsPremiumSubscriptionActive.Value);
        }

        public ConditionResult CanReconnect(Triggers.VpnAutoConnectDisconnectTriggerSource source)
        {
            return new ConditionResult(
                this.IsInnermost,
                Result: this._IsPremiumSubscriptionActive.Value);
        }
    }
}
