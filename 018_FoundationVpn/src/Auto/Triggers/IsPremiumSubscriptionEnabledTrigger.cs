/*
 * Fires the base trigger only when the premium subscription valuable changes to true, and reports
 * IsPremiumSubscriptionValuableEnabled as the source.
 */
using Foundation.Common;
using Foundation.Common.Data;

namespace Foundation.Vpn.Auto.Triggers
{
    public sealed class IsPremiumSubscriptionEnabledTrigger : BoolValuableChangedTrigger
    {
        public IsPremiumSubscriptionEnabledTrigger(IValuable<Bool> isPremiumSubscriptionActive)
            : base(isPremiumSubscriptionActive, TriggerMode.Enabled)
        {
        }

        protected override VpnAutoConnectDisconnectTriggerSource TriggerSource =>
            VpnAutoConnectDisconnectTriggerSource.IsPremiumSubscriptionValuableEnabled;
    }
}
