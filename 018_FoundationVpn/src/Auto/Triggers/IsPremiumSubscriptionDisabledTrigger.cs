namespace Foundation.Vpn.Auto.Triggers
{
    public sealed class IsPremiumSubscriptionDisabledTrigger : BoolValuableChangedTrigger
    {
        /// <summary>
        /// Reports the premium-subscription-disabled source whenever this trigger fires.
        /// </summary>
        protected override VpnAutoConnectDisconnectTriggerSource TriggerSource =>
            VpnAutoConnectDisconnectTriggerSource.IsPremiumSubscriptionValuableDisabled;
    }
}
