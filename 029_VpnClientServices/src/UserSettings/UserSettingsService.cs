/*
 * Exposes persisted user VPN preferences as Valuable objects kept in a sub-container named
 * "Settings" of the supplied data container. Each boolean preference is created as a secure
 * valuable with its own key and default. The excluded-domain list is stored through data-contract
 * serialization, with an empty array as its default. All valuables are created once in the
 * constructor and are exposed as read-only properties.
 */
namespace Velbelor.Windows.Services.UserSettings
{
    using Foundation.Annotations;
    using Foundation.Common.Data;
    using Sdk;
    using VpnConfiguration = Sdk.VpnConfiguration;

    internal sealed class UserSettingsService : IUserSettingsService
    {
        #region Constants

        private const string ContainerName = "Settings";

        /// <summary>
        /// These strings are the storage keys; changing one stops lookups from finding values
        /// already stored under the old key.
        /// </summary>
        private const string KillSwitchKey = "KillSwitch";
        private const string PreventIPLeaksKey = "PreventIPLeaks";
        private const string ReconnectAutomaticallyKey = "ReconnectAutomatically";
        private const string TurnOnForOtherNetworksKey = "TurnOnForOtherNetworks";
        private const string TurnOnForSafeHotspotsKey = "TurnOnForSafeHotspots";
        private const string TurnOnForUnsafeHotspotsKey = "TurnOnForUnsafeHotspots";
        private const string ExcludeDomainsKey = "ExcludeDomains";
        private const string ExcludeDomainsListKey = "ExcludedDomainsList";
        /// <summary>
        /// Read-only field holding a single empty array instance that serves as the default list.
        /// </summary>
        private static readonly Sdk.VpnConfiguration.ExcludedDomain[] ExcludedDomainsListDefaultValue =
            new Sdk.VpnConfiguration.ExcludedDomain[0];

        private const bool KillSwitchDefaultValue = false;
        /// <summary>
        /// Of the boolean preferences, only PreventIPLeaks and ReconnectAutomatically default to
        /// true.
        /// </summary>
        private const bool PreventIPLeaksDefaultValue = true;
        private const bool ReconnectAutomaticallyDefaultValue = true;
        private const bool TurnOnForOtherNetworksDefaultValue = false;
        private const bool TurnOnForSafeHotspotsDefaultValue = false;
        private const bool TurnOnForUnsafeHotspotsDefaultValue = false;
        private const bool ExcludeDomainsDefaultValue = false;

        #endregion

        #region Constructors

        public UserSettingsService(IDataContainer dataContainer)
        {
            Check.NotNull(dataContainer, "dataContainer");

            // Every valuable below reads and writes within this sub-container, not the container
            // that was passed in.
            DataContainer = dataContainer.Open(ContainerName);
            KillSwitch = DataContainer.CreateSecureValuable(KillSwitchKey, KillSwitchDefaultValue);
            PreventIPLeaks = DataContainer.CreateSecureValuable(PreventIPLeaksKey, PreventIPLeaksDefaultValue);
            ReconnectAutomatically = DataContainer.CreateSecureValuable(ReconnectAutomaticallyKey, ReconnectAutomaticallyDefaultValue);
            TurnOnForOtherNetworks = DataContainer.CreateSecureValuable(TurnOnForOtherNetworksKey, TurnOnForOtherNetworksDefaultValue);
            TurnOnForSafeHotspots = DataContainer.CreateSecureValuable(TurnOnForSafeHotspotsKey, TurnOnForSafeHotspotsDefaultValue);
            TurnOnForUnsafeHotspots = DataContainer.CreateSecureValuable(TurnOnForUnsafeHotspotsKey, TurnOnForUnsafeHotspotsDefaultValue);
            ExcludeDomains = DataContainer.CreateSecureValuable(ExcludeDomainsKey, ExcludeDomainsDefaultValue);
            // The array type uses data-contract serialization instead of the secure boolean
            // storage.
            ExcludedDomainsList = DataContainer.CreateDataContractValuable(ExcludeDomainsListKey, ExcludedDomainsListDefaultValue);
        }

        #endregion

        #region Properties

        private IDataContainer DataContainer { get; }

        #endregion

        #region IUserSettingsService implementation

        public Valuable<bool> KillSwitch { get; }
        public Valuable<bool> PreventIPLeaks { get; }
        public Valuable<bool> ReconnectAutomatically { get; }
        public Valuable<bool> TurnOnForOtherNetworks { get; }
        public Valuable<bool> TurnOnForSafeHotspots { get; }
        public Valuable<bool> TurnOnForUnsafeHotspots { get; }
        public Valuable<bool> ExcludeDomains { get; }
        public Valuable<Sdk.VpnConfiguration.ExcludedDomain[]> ExcludedDomainsList { get; }

        #endregion
    }
}
