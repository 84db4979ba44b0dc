/*
 * Keeps the application's stored settings as six Valuable objects, each created once in the
 * constructor from the opened configuration container, with a key derived from a settings constant
 * and a default value. Callers read and write settings through the Valuable instances the
 * properties return. The service itself only hands them out. The constructor also resets a stored
 * linking status that is not a defined DeviceLinkingStatus member back to NotLinked.
 */
using System;

using Foundation.Common.Data;
using Foundation.Common.Security;

using Velbelor.Windows.Services.Linking;

namespace Velbelor.Windows.Services.ApplicationSettings
{
    internal sealed class ApplicationSettingsService : IApplicationSettingsService
    {
        private readonly IDataContainer _dataContainer;

        private readonly Valuable<bool>                 _firstTimeConnection;
        private readonly Valuable<bool>                 _isPremium;
        private readonly Valuable<DeviceLinkingStatus>  _linkingStatus;
        private readonly Valuable<string>               _purchaseScreen;
        private readonly Valuable<string>               _userEmailAddress;
        private readonly Valuable<bool>                 _onboardingShown;

        public ApplicationSettingsService(IDataContainer dataContainer)
        {
            // The null check runs before Open, which would otherwise fail with a
            // NullReferenceException instead of naming the argument.
            if (dataContainer == null)
                throw new ArgumentNullException("dataContainer");

            // Every Valuable below is created through the DataContainer property, which reads this
            // field, so this assignment must come first.
            _dataContainer = dataContainer.Open(ApplicationSettingsConstants.ConfigurationFile);

            // Each key is its constant passed through DeriveSecureString with 16, and the second
            // argument is the default. FirstTimeConnection is the only flag that defaults to true.
            _firstTimeConnection = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(ApplicationSettingsConstants.FirstTimeConnection, 16), true);
            _isPremium = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(ApplicationSettingsConstants.IsPremium, 16), false);
            _purchaseScreen = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(ApplicationSettingsConstants.PurchaseScreen, 16), string.Empty);
            _userEmailAddress = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(ApplicationSettingsConstants.UserEmailAddress, 16), string.Empty);
            _onboardingShown = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(ApplicationSettingsConstants.OnboardingShown, 16), false);
            _linkingStatus = DataContainer.CreateSecureValuable(ObjectProtector.DeriveSecureString(ApplicationSettingsConstants.LinkingStatus, 16), DeviceLinkingStatus.NotLinked);
            
            // A stored number that no enum member has, such as 99, is replaced with NotLinked.
            // This must run after _linkingStatus is assigned, because LinkingStatus reads that
            // field.
            if (!Enum.IsDefined(typeof(DeviceLinkingStatus), LinkingStatus.Value))
                LinkingStatus.Value = DeviceLinkingStatus.NotLinked;
        }

        private IDataContainer DataContainer
        {
            get { return _dataContainer; }
        }

        /// <summary>
        /// Each getter returns the same readonly instance on every call, so a change made through
        /// it is seen by every caller.
        /// </summary>
        public Valuable<bool> FirstTimeConnection
        {
            get { return _firstTimeConnection; }
        }

        public Valuable<bool> IsPremium
        {
            get { return _isPremium; }
        }

        public Valuable<DeviceLinkingStatus> LinkingStatus
        {
            get { return _linkingStatus; }
        }

        public Valuable<string> PurchaseScreen
        {
            get { return _purchaseScreen; }
        }

        public Valuable<string> UserEmailAddress
        {
            get { return _userEmailAddress; }
        }

        public Valuable<bool> OnboardingShown
        {
            get { return _onboardingShown; }
        }
    }
}
