namespace Foundation.Vpn.Auto.Triggers
{
    public sealed class IsPremiumSubscriptionEnabledTrigger : BoolValuableChangedTrigger
    {
        /// <summary>
        /// Reports the premium-subscription-enabled source whenever this trigger fires.
        /// </summary>
        protected override VpnAutoConnectDisconnectTriggerSource TriggerSource =>
            VpnAutoConnectDisconnectTriggerSource.IsPremiumSubscriptionValuableEnabled;
    }
}
