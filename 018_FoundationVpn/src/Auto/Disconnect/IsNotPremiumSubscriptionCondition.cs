/*
 * Requests automatic disconnect whenever the IsPremiumSubscription value is false, whatever the
 * trigger source or VPN state. The value is resolved from the catalog once in the constructor,
 * which throws if no provider is registered, and its current Value is read on each check.
 */
using System;
using System.Globalization;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Auto.Triggers;

namespace Foundation.Vpn.Auto.Disconnect
{
    public sealed class IsNotPremiumSubscriptionCondition : IVpnAutoDisconnectCondition
    {
        private readonly IValuable<Bool> isPremiumSubscription;

        public IsNotPremiumSubscriptionCondition(IValueProviderCatalog valueProviderCatalog)
        {
            valueProviderCatalog.NotNull("valueProviderCatalog");
            if (!valueProviderCatalog.Get<Bool>("IsPremiumSubscription").TryGetValuable(out var result))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Please register default value provider for {0}", "IsPremiumSubscription"));
            }

            isPremiumSubscription = result;
        }

        public bool IsInnermost => true;

        public ConditionResult CanDisconnect(VpnAutoConnectDisconnectTriggerSource source)
        {
            ConditionResult result = new ConditionResult(IsInnermost, null, Result: false);
            if (!(bool)isPremiumSubscription.Value)
            {
                // The reason is a copy of AutomaticOther with a detail added; a premium
                // subscription keeps the default negative result with no reason.
                result = result with
                {
                    Reason = VpnConnectionReason.AutomaticOther with
                    {
                        Detail = "Not a paid subscription"
                    },
                    Result = true
                };
            }

            return result;
        }
    }
}
