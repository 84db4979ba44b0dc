/*
 * Decides whether a free user should be offered the Premium trial page. When the page is shown, it
 * tracks a view event, navigates to OptInView and records the fact. The user type comes first from
 * the IsPremium setting and is then updated by the subscription service's change event. Show marks
 * the page as shown both in memory and in the "Trial" data container, and NeedToShow reads those
 * marks back to show the page at most once a day.
 */
using System;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Extensions;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Subscription;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Foundation.Annotations;
using NLog;

namespace Velbelor.Windows.Interface.Trial
{
	/// <summary>
	/// Used by UI to decide whether we need to show Premium trial page
	/// </summary>
	internal sealed class TrialController : ITrialController
	{
		#region Fields

		private const string ShownInCurrentSessionKey = "ShownInCurrentSession";
		private const string ShownLastTimeKey         = "ShownLastTime";

		private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

		private readonly IDataContainer _DataContainer;
		private readonly IMetaEventTracker _EventTracker;
		private readonly INavigationService _NavigationService;
		private readonly ISubscriptionService _SubscriptionService;
		/// <summary>
		/// OnSubscriptionInfoChanged replaces this value; NeedToShow can return true only while it
		/// is Free.
		/// </summary>
		private UserType                      _UserType;
		private bool                          _ShownInCurrentSession;

		#endregion

		#region Constructor

		[UsedImplicitly]
		public TrialController(
			IDataContainer dataContainer,
			IMetaEventTracker eventTracker,
			ISubscriptionService subscriptionService,
			IApplicationSettingsService applicationSettingsService,
			INavigationService navigationService)
		{
			if (eventTracker == null) throw new ArgumentNullException("eventTracker");
			if (navigationService == null) throw new ArgumentNullException("navigationService");
			if (subscriptionService == null) throw new ArgumentNullException("subscriptionService");

			if (dataContainer == null) throw new ArgumentNullException("dataContainer");
			if (applicationSettingsService == null) throw new ArgumentNullException("applicationSettingsService");

			_DataContainer       = dataContainer.Open("Trial");
			_EventTracker        = eventTracker;
			_NavigationService   = navigationService;
			_SubscriptionService = subscriptionService;

			_UserType = applicationSettingsService.IsPremium.Value ? UserType.Premium : UserType.Free;
			// Subscribing before calling UpdateSubscriptionInfo means any change that call reports
			// reaches OnSubscriptionInfoChanged and can replace the value taken from settings.
			SubscriptionService.SubscriptionInfoChanged += OnSubscriptionInfoChanged;
			SubscriptionService.UpdateSubscriptionInfo();
		}

		#endregion

		#region Properties

		private IDataContainer DataContainer
		{
			get { return _DataContainer; }
		}

		private IMetaEventTracker EventTracker
		{
			get { return _EventTracker; }
		}

		private INavigationService NavigationService
		{
			get { return _NavigationService; }
		}

		private ISubscriptionService SubscriptionService
		{
			get { return _SubscriptionService; }
		}

		#endregion

		#region ITrialController

		/// <summary>
		/// A free user with no shown mark gets true. Once a mark exists, the page comes back only
		/// after a full day: a page shown 23 hours ago gives about 0.96 days and false, while 24
		/// hours gives 1.0 and true. If the timestamp is missing or cannot be read, the current
		/// time is used, so the difference is zero and the answer is false.
		/// </summary>
		public bool NeedToShow()
		{
			if (_UserType != UserType.Free)
				return false;

			if (!IsTrialPageShowedInCurrentSession())
				return true;

			var lastTimeShown = GetTrialPageLastTimeShown();
			return (DateTimeOffset.UtcNow - lastTimeShown).TotalDays >= 1;
		}

		public void Show(string placement)
		{
			var e = DataContract.Create<IUIViewEvent>();
			e.Placement = "TrialPage";
			e.Notes     = placement;
			EventTracker.Track(e);
			// The in-memory flag is set before navigating and storing, so NeedToShow keeps
			// counting the page as shown for the life of this instance even if the writes below
			// fail.
			_ShownInCurrentSession = true;
			NavigationService.NavigateTo<OptInView>(placement);

			// Storage failures are logged and swallowed, so a write error does not break Show
			// after the navigation has already happened.
			try
			{
				DataContainer.Write(ShownInCurrentSessionKey, true);
				DataContainer.Write(ShownLastTimeKey,         DateTimeOffset.UtcNow);
			}
			catch (Exception ex)
			{
				Logger.Error(ex, "Error on write trial page showed info");
			}
		}

		#endregion

		#region Implementation

		private bool IsTrialPageShowedInCurrentSession()
		{
			try
			{
				bool result;
				// Either the in-memory flag or a stored true value counts as shown. A read error
				// is treated as not shown, so NeedToShow then returns true for a free user.
				return _ShownInCurrentSession || (DataContainer.TryRead(ShownInCurrentSessionKey, out result) && result);
			}
			catch (Exception e)
			{
				Logger.Error(e, "Error on read trial page showed info");
				return false;
			}
		}

		private DateTimeOffset GetTrialPageLastTimeShown()
		{
			try
			{
				DateTimeOffset result;
				return DataContainer.TryRead(ShownLastTimeKey, out result) ? result : DateTimeOffset.UtcNow;
			}
			catch (Exception e)
			{
				Logger.Error(e, "Error on read trial page last time showed info");
				return DateTimeOffset.UtcNow;
			}
		}

		private void OnSubscriptionInfoChanged(object sender, ValueEventArgs<SubscriptionInfo> e)
		{
			_UserType = e.Value.UserType;
		}

		#endregion
	}
}
