namespace Velbelor.Windows.Sdk
{
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Common.Data;
    using Foundation.Common.Rpc.Subscription;
    using Foundation.Vpn.Sdk.IoC;

    /// <summary>
    /// Provides value providers for injection.
    /// </summary>
    public class ValueProviderAggregator
    {
        /// <summary>
        /// Every dependency is resolved by its string key. ReconnectAutomatically is not registered
        /// by SdkBootstrapper, so it must come from RegisterKnownValueProviders or one of the
        /// modules.
        /// </summary>
        public ValueProviderAggregator(
            [Key("WasConnected")] IValueProvider<Bool> wasConnected,
            [Key("VirtualLocation")] IValueProvider<string> virtualLocation,
            [Key("SubscriptionStatus")] IValueProvider<SubscriptionStatus> subscriptionProvider,
            [Key("SubscriptionConfiguration")] IValueProvider<SubscriptionConfiguration> subscriptionConfigurationProvider,
            [Key("ReconnectAutomatically")] IValueProvider<Bool> reconnectAutomaticallyProvider,
            [Key("KillSwitchEnabled")] IValueProvider<Bool> killSwitchEnabledProvider)
        {
            // Uses "as", not a cast. A provider that is not also IValuable passes the null check
            // but leaves the property null, so callers that write values must allow for null.
            WasConnected = Check.NotNull(wasConnected, nameof(wasConnected)) as IValuable<Bool>;
            VirtualLocation = Check.NotNull(virtualLocation, nameof(virtualLocation)) as IValuable<string>;
            SubscriptionStatus = Check.NotNull(subscriptionProvider, nameof(subscriptionProvider)) as IValuable<SubscriptionStatus>;
            SubscriptionConfiguration = Check.NotNull(subscriptionConfigurationProvider, nameof(subscriptionConfigurationProvider)) as IValuable<SubscriptionConfiguration>;
            ReconnectAutomatically = Check.NotNull(reconnectAutomaticallyProvider, nameof(reconnectAutomaticallyProvider)) as IValuable<Bool>;
            KillSwitchEnabled = Check.NotNull(killSwitchEnabledProvider, nameof(killSwitchEnabledProvider)) as IValuable<Bool>;
        }

        /// <summary>
        /// Provides whether the application has been connected.
        /// </summary>
        public IValuable<Bool> WasConnected { get; }

        /// <summary>
        /// Provides virtual location of the application.
        /// </summary>
        public IValuable<string> VirtualLocation { get; }

        /// <summary>
        /// Provides subscription status of the application.
        /// </summary>
        public IValuable<SubscriptionStatus> SubscriptionStatus { get; }

        /// <summary>
        /// Provides subscription configuration of the application.
        /// </summary>
        public IValuable<SubscriptionConfiguration> SubscriptionConfiguration { get; }

        /// <summary>
        /// Provides automatically reconnect setting value.
        /// </summary>
        public IValuable<Bool> ReconnectAutomatically { get; }

        /// <summary>
        /// Provides the kill switch value the VPN commands read.
        /// </summary>
        public IValuable<Bool> KillSwitchEnabled { get; }
    }
}
