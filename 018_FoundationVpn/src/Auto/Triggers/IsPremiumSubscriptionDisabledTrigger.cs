/*
 * Fires the base trigger only when the premium subscription valuable changes to false, and reports
 * IsPremiumSubscriptionValuableDisabled as the source.
 */
using Foundation.Common;
using Foundation.Common.Data;

namespace Foundation.Vpn.Auto.Triggers
{
    public sealed class IsPremiumSubscriptionDisabledTrigger : BoolValuableChangedTrigger
    {
        public IsPremiumSubscriptionDisabledTrigger(IValuable<Bool> isPremiumSubscriptionActive)
            : base(isPremiumSubscriptionActive, TriggerMode.Disabled)
        {
        }

        protected override VpnAutoConnectDisconnectTriggerSource TriggerSource =>
            VpnAutoConnectDisconnectTriggerSource.IsPremiumSubscriptionValuableDisabled;
    }
}
