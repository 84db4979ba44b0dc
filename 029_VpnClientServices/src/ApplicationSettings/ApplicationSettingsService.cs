/*
 * Persists the client's application settings as secure valuables inside a child container named by
 * ContainerName, opened from the supplied root container. Each setting's storage key is derived
 * from its plain key name by ObjectProtector.DeriveSecureString at SecureKeyLength. Each setting
 * is created with a default: FirstTimeConnection true, IsPremium and OnboardingShown false,
 * PurchaseScreen and UserEmailAddress empty, and LinkingStatus NotLinked. All setup happens in the
 * constructor, so every property is ready once it returns.
 */
using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Security;
using Velbelor.Windows.Services.Linking;

namespace Velbelor.Windows.Services.ApplicationSettings
{
	internal sealed class ApplicationSettingsService : IApplicationSettingsService
	{
		/// <summary>
		/// Length passed to DeriveSecureString for every settings key in this class.
		/// </summary>
		private const int SecureKeyLength = 16;
		private const string ContainerName = "ApplicationSettings";
		private const string FirstTimeConnectionKey = "FirstTimeConnection";
		private const string IsPremiumKey = "IsPremium";
		private const string LinkingStatusKey = "LinkingStatus";
		private const string PurchaseScreenKey = "PurchaseScreen";
		private const string UserEmailAddressKey = "UserEmailAddress";
		private const string OnboardingShownKey = "OnboardingShown";
		private const DeviceLinkingStatus DefaultDeviceLinkingStatus = DeviceLinkingStatus.NotLinked;


		public ApplicationSettingsService(IDataContainer rootDataContainer)
		{
			Check.NotNull(rootDataContainer, nameof(rootDataContainer));

			// Create container and open storage.
			DataContainer = rootDataContainer.Open(ContainerName);

			// Start using storage.
			FirstTimeConnection = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(FirstTimeConnectionKey, SecureKeyLength), true);
			IsPremium = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(IsPremiumKey, SecureKeyLength), false);
			PurchaseScreen = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(PurchaseScreenKey, SecureKeyLength), string.Empty);
			UserEmailAddress = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(UserEmailAddressKey, SecureKeyLength), string.Empty);
			OnboardingShown = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(OnboardingShownKey, SecureKeyLength), false);
			LinkingStatus = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(LinkingStatusKey, SecureKeyLength), DefaultDeviceLinkingStatus);

			// A stored linking status that is not a declared DeviceLinkingStatus member, such as
			// the integer 7, is overwritten with NotLinked. Readers therefore only see declared
			// states.
			if (!Enum.IsDefined(typeof(DeviceLinkingStatus), LinkingStatus.Value))
			{
				LinkingStatus.Value = DefaultDeviceLinkingStatus;
			}
		}

		private IDataContainer DataContainer { get; }

		public Valuable<bool> FirstTimeConnection { get; }

		public Valuable<bool> IsPremium { get; }

		public Valuable<DeviceLinkingStatus> LinkingStatus { get; }

		public Valuable<string> PurchaseScreen { get; }

		public Valuable<string> UserEmailAddress { get; }

		public Valuable<bool> OnboardingShown { get; }
	}
}
