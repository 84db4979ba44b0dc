using System;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using NLog;
using Vpn.Client.Infrastructure.Navigation;
using Vpn.Client.Interface.Extensions;
using Vpn.Client.Interface.Views;
using Vpn.Client.Services.ApplicationSettings;
using Vpn.Client.Services.Subscription;

namespace Vpn.Client.Interface.Trial
{
    /// <summary>
    /// Decides whether the trial offer is shown and remembers when it last was, at most once a day
    /// and only to free users.
    /// </summary>
    internal sealed class TrialController : ITrialController
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private const string FreeTrialContainer = "Trial";
        private const string FreeTrialKey = "WasShown";
        private const string FreeTrialLastShownDateKey = "LastShown";

        private UserType _userType;

        private bool _shownInThisSession;

        public TrialController(
            IDataContainer dataContainer,
            IMetaEventTracker eventTracker,
            ISubscriptionService subscriptionService,
            IApplicationSettingsService settingsService,
            INavigationService navigationService)
        {
            EventTracker = Check.NotNull(eventTracker, nameof(eventTracker));
            NavigationService = Check.NotNull(navigationService, nameof(navigationService));

            SubscriptionService = Check.NotNull(subscriptionService, nameof(subscriptionService));

            Check.NotNull(dataContainer, nameof(dataContainer));
            DataContainer = dataContainer.Open(FreeTrialContainer);

            Check.NotNull(settingsService, nameof(settingsService));
            // The stored premium flag sets the starting user type until the subscription service
            // reports one.
            _userType = settingsService.IsPremium.Value ? UserType.Paid : UserType.Free;

            // The handler is added before the update request, so a result raised during
            // UpdateSubscriptionInfo is not missed.
            SubscriptionService.SubscriptionInfoChanged += (s, e) => { _userType = e.Value.UserType; };
            SubscriptionService.UpdateSubscriptionInfo();
        }

        private IDataContainer DataContainer { get; }

        private IMetaEventTracker EventTracker { get; }

        private INavigationService NavigationService { get; }

        private ISubscriptionService SubscriptionService { get; }

        // Dialog should be shown only once per day and only for free users.
        public bool NeedToShow()
        {
            if (_userType != UserType.Free)
            {
                return false;
            }

            // No need to check for the date of another user had seen the offer today,
            // As we anyway don't track more than one instance of user by other identifier than IP anyway.
            // All other cases are VPN cafes, airports and like that.
            // We don't need to mass-spam all of them with the offer just because they use different works computers in the same building any given day.
            return WasTrialWindowEverShown() ? (DateTimeOffset.UtcNow - GetFreeTrialLastShownDate()).TotalDays >= 1 : true;
        }

        public void Show(string notes)
        {
            // Set before the write so that this session still counts as shown if saving fails.
            _shownInThisSession = true;

            NavigationService.NavigateTo<OptInView>(notes);

            // We have to persist that information even if the trial window was shown for anonymous user so we can remember
            // that trial was indeed shown at some point to first-time visitors, i.e. when user purchases some other SKU
            // in other currency when the trial window was not displayed at that time.
            // That information would be carried between any other subsequent sessions of the same computer user.
            try
            {
                DataContainer.Write(FreeTrialKey, true);
                DataContainer.Write(FreeTrialLastShownDateKey, DateTimeOffset.UtcNow);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to save free trial show information to the data container");
            }
        }

        private bool WasTrialWindowEverShown()
        {
            try
            {
                // A read error counts as never shown, which allows the offer to be shown again.
                return _shownInThisSession || (DataContainer.TryRead(FreeTrialKey, out bool result) && result);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to read free trial show information from the data container");
                return false;
            }
        }

        private DateTimeOffset GetFreeTrialLastShownDate()
        {
            try
            {
                return DataContainer.TryRead(FreeTrialLastShownDateKey, out DateTimeOffset result) ? result : DateTimeOffset.UtcNow;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to read last free trial show date from the data container");
                return DateTimeOffset.UtcNow;
            }
        }
    }
}
