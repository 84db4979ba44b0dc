namespace Foundation.Networking.AutoConnect.Preferences
{
    /// <summary>
    /// Keys of the local settings that the automatic connection conditions read.
    /// </summary>
    public static class LocalSettingsPreferences
    {
        /// <summary>
        /// The same value provider key that IsNotPremiumSubscriptionCondition reads.
        /// </summary>
        public const string IS_PREMIUM_SUBSCRIPTION_ACTIVE = "IsPremiumSubscription";
    }
}

namespace Foundation.Vpn.Auto
{
    internal static class FoundationErrorResources
    {
        public const string ValueProviderValueNotRegistered = "Please register default value provider for {0}";
    }
}
