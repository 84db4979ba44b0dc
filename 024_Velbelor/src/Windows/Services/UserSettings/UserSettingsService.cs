/*
 * Exposes user connection settings as Valuable objects held in a sub-container opened from the
 * injected container under the class name. Each flag comes from CreateSecureValuable with a fixed
 * default. The excluded-domain list uses CreateDataContractValuable with an empty array as its
 * default. The getters return the instances made in the constructor, so every caller shares the
 * same Valuable objects.
 */
using Velbelor.Windows.Sdk.VpnConfiguration;
using Foundation.Common.Data;

namespace Velbelor.Windows.Services.UserSettings
{
	sealed class UserSettingsService : IUserSettingsService
	{
		/// <summary>
		/// A single zero-length array serves as the default list, so an unset list reads as empty,
		/// not null.
		/// </summary>
		static readonly ExcludedDomain[] _defaultExcludedDomainsList = new ExcludedDomain[0];

		readonly IDataContainer _dataContainer;

		readonly Valuable<bool> _killSwitch;
		readonly Valuable<bool> _preventIpLeaks;
		readonly Valuable<bool> _reconnectAutomatically;
		readonly Valuable<bool> _turnOnForOtherNetworks;
		readonly Valuable<bool> _turnOnForSafeHotspots;
		readonly Valuable<bool> _turnOnForUnsafeHotspots;
		readonly Valuable<bool> _excludeDomains;
		readonly Valuable<ExcludedDomain[]> _excludedDomainsList;

		public UserSettingsService(IDataContainer e) {
			// Rejects a null container before Open is called on it.
			e.VerifyArgument(nameof(e)).IsNotNull();
			// The container name comes from nameof, so renaming the class changes the name passed
			// to Open. The same holds for each property name used as a key below.
			_dataContainer = e.Open(nameof(UserSettingsService));
			// These calls read the DataContainer property, which returns _dataContainer, so they
			// must run after it is assigned above.
			_killSwitch = DataContainer.CreateSecureValuable(nameof(KillSwitch), false);
			// PreventIPLeaks and ReconnectAutomatically default to true; every other flag defaults
			// to false.
			_preventIpLeaks = DataContainer.CreateSecureValuable(nameof(PreventIPLeaks), true);
			_reconnectAutomatically = DataContainer.CreateSecureValuable(nameof(ReconnectAutomatically), true);
			_turnOnForOtherNetworks = DataContainer.CreateSecureValuable(nameof(TurnOnForOtherNetworks), false);
			_turnOnForSafeHotspots = DataContainer.CreateSecureValuable(nameof(TurnOnForSafeHotspots), false);
			_turnOnForUnsafeHotspots = DataContainer.CreateSecureValuable(nameof(TurnOnForUnsafeHotspots), false);
			_excludeDomains = DataContainer.CreateSecureValuable(nameof(ExcludeDomains), false);
			// The array is not a single flag, so it goes through the data-contract variant rather
			// than the secure one used for the booleans.
			_excludedDomainsList = DataContainer.CreateDataContractValuable(nameof(ExcludedDomainsList), _defaultExcludedDomainsList);
		}

		IDataContainer DataContainer {
			get {
				return _dataContainer;
			}
		}

		public Valuable<bool> KillSwitch {
			get {
				return _killSwitch;
			}
		}

		public Valuable<bool> PreventIPLeaks {
			get {
				return _preventIpLeaks;
			}
		}

		public Valuable<bool> ReconnectAutomatically {
			get {
				return _reconnectAutomatically;
			}
		}

		public Valuable<bool> TurnOnForOtherNetworks {
			get {
				return _turnOnForOtherNetworks;
			}
		}

		public Valuable<bool> TurnOnForSafeHotspots {
			get {
				return _turnOnForSafeHotspots;
			}
		}

		public Valuable<bool> TurnOnForUnsafeHotspots {
			get {
				return _turnOnForUnsafeHotspots;
			}
		}

		public Valuable<bool> ExcludeDomains {
			get {
				return _excludeDomains;
			}
		}

		public Valuable<ExcludedDomain[]> ExcludedDomainsList {
			get {
				return _excludedDomainsList;
			}
		}
	}
}
