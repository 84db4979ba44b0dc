/*
 * Tracks the user's type and signed-in flag, raising an event only when either changes. Both start
 * from the persisted application settings and then follow SubscriptionService's
 * SubscriptionInfoChanged. A subscription refresh is requested during construction.
 */
namespace Velbelor.Windows.Services.Subscription
{
    using System;
    using System.Globalization;
    using System.Threading.Tasks;
    using NLog;
    using Velbelor.Windows.Services.ApplicationSettings;
    using Foundation.Common;
    using Annotations = Foundation.Annotations;

    internal sealed class UserService : IUserService, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

	    private UserType _userType;
	    private bool _signedIn;

		public UserService(ISubscriptionService subscriptionService, IApplicationSettingsService applicationSettings)
		{
			SubscriptionService = Annotations.Check.NotNull(subscriptionService, "subscriptionService");

			Annotations.Check.NotNull(applicationSettings, "applicationSettings");

			// Assigned through the setter. Nothing can be subscribed yet, so any event raised here
			// reaches no listener.
			UserType = applicationSettings.IsPremium.Value ? UserType.Premium : UserType.Free;
			// The field is set directly, so no SignedInChanged fires for the starting value.
			_signedIn = IsSignedIn(applicationSettings.UserEmailAddress.Value);
			// Subscribing before requesting the refresh ensures the refreshed summary isn't
			// missed.
			SubscriptionService.SubscriptionInfoChanged += HandleSubscriptionInfoChanged;

			// If SubscriptionService's own startup refresh holds its guard, this call returns
			// without work. That refresh's event still arrives here because the handler is already
			// attached.
			Task.Run(SubscriptionService.UpdateSubscriptionInfo);
		}

		public event ValueEventHandler<bool> SignedInChanged;

		public event ValueEventHandler<UserType> UserTypeChanged;

		private ISubscriptionService SubscriptionService { get; }

        public bool SignedIn
        {
	        get => _signedIn;
	        private set
	        {
		        if (_signedIn == value)
		        {
			        return;
		        }

				_signedIn = value;
				SignedInChanged.SafeEmit(this, value);
			}
        }

        public UserType UserType
        {
			get => _userType;
	        private set
	        {
		        if (_userType == value)
		        {
			        return;
		        }

		        _userType = value;
		        UserTypeChanged.SafeEmit(this, value);
	        }
        }

        public void Dispose()
		{
			SubscriptionService.SubscriptionInfoChanged -= HandleSubscriptionInfoChanged;
		}

		private static bool IsSignedIn(string email)
		{
			// Null, empty or whitespace-only emails all count as signed out.
			return !string.IsNullOrWhiteSpace(email);
		}

		private void HandleSubscriptionInfoChanged(object sender, ValueEventArgs<SubscriptionInfo> e)
		{
			var subscriptionInfo = e.Value;
			Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleSubscriptionInfoChanged), nameof(SubscriptionInfo.UserType), subscriptionInfo.UserType);
			// UserType is updated before SignedIn, so UserTypeChanged handlers still see the old
			// SignedIn value. This handler runs on whichever thread raised the event.
			UserType = subscriptionInfo.UserType;
			SignedIn = IsSignedIn(subscriptionInfo.Email);
		}
	}
}
