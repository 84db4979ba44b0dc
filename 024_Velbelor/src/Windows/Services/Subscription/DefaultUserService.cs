/*
 * Tracks whether the user is signed in and which account type they have, raising an event only
 * when either value changes. Both start from stored settings: the premium flag gives the type, and
 * a non-blank stored email means signed in. The constructor then subscribes to subscription
 * updates and starts a background refresh. Each update overwrites both values, and Dispose
 * detaches the handler.
 */
using System.Globalization;
using JetBrains.Annotations;
using Velbelor.Windows.Services.ApplicationSettings;
using Foundation.Common;
using NLog;

namespace Velbelor.Windows.Services.Subscription
{
    /// <summary>
    /// User service that delegates implementation to the subscription service.
    /// </summary>
    [UsedImplicitly]
    internal sealed class DefaultUserService : IUserService
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private UserType _userType;
        private bool _isSignedIn;

        public event ValueEventHandler<bool> SignedInChanged;

        public event ValueEventHandler<UserType> UserTypeChanged;

        private readonly ISubscriptionService _service;

        public DefaultUserService(ISubscriptionService service, IApplicationSettingsService applicationSettingsService)
        {
            _service = service.CheckNotNull("service");
            applicationSettingsService.CheckNotNull("applicationSettingsService");

            // Goes through the setter, but no listener can exist during construction, so in
            // practice only the field changes.
            UserType = applicationSettingsService.IsPremium.Value ? UserType.Premium : UserType.Free;
            _isSignedIn = CheckEmailAddressIsSet(applicationSettingsService.UserEmailAddress.Value);

            // Subscribed before the refresh starts, so an update produced by that refresh reaches
            // the handler.
            SubscriptionService.SubscriptionInfoChanged += HandleSubscriptionInfoChanged;
            // The refresh runs on a thread-pool task and is not awaited. Its result arrives later
            // through HandleSubscriptionInfoChanged, possibly on another thread.
            System.Threading.Tasks.Task.Run(() => SubscriptionService.UpdateSubscriptionInfo());
        }

        private ISubscriptionService SubscriptionService
        {
            get { return _service; }
        }

        public bool SignedIn
        {
            get { return _isSignedIn; }

            private set
            {
                // An unchanged value returns early, so SignedInChanged fires only on a real
                // transition.
                if (_isSignedIn == value) return;

                _isSignedIn = value;
                SignedInChanged.SafeEmit(this, value);
            }
        }

        public UserType UserType
        {
            get { return _userType; }

            private set
            {
                if (_userType == value) return;

                _userType = value;
                UserTypeChanged.SafeEmit(this, value);
            }
        }

        public void Dispose()
        {
            SubscriptionService.SubscriptionInfoChanged -= HandleSubscriptionInfoChanged;
        }

        private static bool CheckEmailAddressIsSet([CanBeNull] string emailAddress)
        {
            // Null, empty and whitespace-only values such as "  " all count as not signed in.
            return !string.IsNullOrWhiteSpace(emailAddress);
        }

        private void HandleSubscriptionInfoChanged(object sender, ValueEventArgs<SubscriptionInfo> e)
        {
            SubscriptionInfo info = e.Value;

            Logger.Trace(CultureInfo.InvariantCulture, "{0}: {1}", GetType().Name, info.UserType);
            // The type is applied before the sign-in state, so when both change, UserTypeChanged
            // fires before SignedInChanged.
            UserType = info.UserType;
            SignedIn = CheckEmailAddressIsSet(info.Email);
        }

    }
}
