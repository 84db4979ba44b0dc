/*
 * Shared base for the app's view models. It holds injected services as properties and keeps a
 * Notes string that moves between pages as a navigation parameter. Its close, back and minimize
 * commands are created lazily and record a click event before acting. Initialize subscribes to
 * subscription changes, which copy premium status and any email into settings and mark the device
 * linked when an email is present. Injected properties must be set before Initialize runs, because
 * it reads SubscriptionService.
 */
using Velbelor.Windows.Infrastructure;
using Velbelor.Windows.Infrastructure.Navigation;
using Velbelor.Windows.Interface.Events;
using Velbelor.Windows.Interface.Properties;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Analytics;
using Velbelor.Windows.Services.ApplicationSettings;
using Velbelor.Windows.Services.Browser;
using Velbelor.Windows.Services.Connection;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.Subscription;
using Velbelor.Windows.Services.VirtualLocation;
using Foundation.Common.Data;
using Foundation.Common.Tracking;
using Unity;
using Prism.Commands;
using Prism.Regions;
using System.Windows.Input;
using static DebugUtility.Guard;

namespace Velbelor.Windows.Interface.ViewModels
{
  public abstract class VelbelorViewModelBase : ViewModelBase
  {
    [Dependency]
    internal IMetaEventTracker EventTracker { get; set; }

    [Dependency]
    internal IAnalyticsService AnalyticsService { get; set; }

    [Dependency]
    internal IBrowserService BrowserService { get; set; }

    [Dependency]
    internal IConnectionService ConnectionService { get; set; }

    [Dependency]
    internal IVirtualLocationService VirtualLocationService { get; set; }

    [Dependency]
    internal IApplicationSettingsService SettingsService { get; set; }

    [Dependency]
    internal ISubscriptionService SubscriptionService { get; set; }

    [Dependency]
    internal INavigationService NavigationService { get; set; }

    string notes;
    public string Notes
    {
      get { return notes; }
      set { SetProperty(ref notes, value, nameof(Notes)); }
    }

    ICommand closeCommand;
    /// <summary>
    /// Created on first read and then reused, so every binding shares one command instance.
    /// </summary>
    public ICommand CloseCommand => closeCommand ?? (closeCommand = new DelegateCommand<UIEventDescription>(Close));

    ICommand goBackCommand;
    public ICommand GoBackCommand => goBackCommand ?? (goBackCommand = new DelegateCommand<UIEventDescription>(GoBack));

    ICommand minimizeCommand;
    public ICommand MinimizeCommand => minimizeCommand ?? (minimizeCommand = new DelegateCommand<UIEventDescription>(Minimize));

    public override void Initialize()
    {
      base.Initialize();

      SubscriptionService.SubscriptionInfoChanged += OnSubscriptionInfoChanged;
    }

    /// <summary>
    /// Example: a Premium user with an email sets IsPremium to true, stores the email and sets
    /// LinkingStatus to Linked. A blank or whitespace email leaves the stored address and the
    /// linking status unchanged, while IsPremium is still written.
    /// </summary>
    void OnSubscriptionInfoChanged(object sender, Foundation.Common.ValueEventArgs<SubscriptionInfo> e)
    {
      var info = e.Value;
      var isPremium = e.Value.UserType == UserType.Premium;
      var noEmail = string.IsNullOrWhiteSpace(e.Value.Email);

      SettingsService.IsPremium.Value = isPremium;
      if (!string.IsNullOrWhiteSpace(info.Email))
      {
        SettingsService.UserEmailAddress.Value = info.Email;
      }

      if (!noEmail)
      {
        // Writes only when the status is not already Linked, so no redundant value is set.
        if (SettingsService.LinkingStatus.Value != DeviceLinkingStatus.Linked)
        {
          SettingsService.LinkingStatus.Value = DeviceLinkingStatus.Linked;
        }
      }
    }

    /// <summary>
    /// Wraps the notes string as the Notes parameter, which receiving pages read in OnNavigatedTo.
    /// </summary>
    protected void NavigateTo<TView>(string notes = "")
    {
      var parameters = new NavigationParameters {
        { "Notes", notes },
      };
      NavigateTo<TView>(parameters);
    }

    protected void NavigateTo<TView>(NavigationParameters parameters)
    {
      ThrowIfNull(parameters, "parameters");

      // The simple name of the view type is the navigation target, so the view must be registered
      // for ContentRegion under that same name.
      var frame = typeof(TView).Name;
      NavigationService.Navigate("ContentRegion", frame, parameters);
    }

    /// <summary>
    /// Close and GoBack are virtual so derived view models can replace them, while Minimize cannot
    /// be overridden.
    /// </summary>
    protected virtual void Close(UIEventDescription description)
    {
      TrackUIClickEvent(description);
      EventAggregator.GetEvent<ApplicationCloseRequestedEvent>().Publish();
    }

    protected virtual void GoBack(UIEventDescription description)
    {
      TrackUIClickEvent(description);
      NavigationService.GoBack("ContentRegion");
    }

    void Minimize(UIEventDescription description)
    {
      TrackUIClickEvent(description);
      EventAggregator.GetEvent<ApplicationWindowHideRequestedEvent>().Publish();
    }

    protected void TrackUIClickEvent(UIEventDescription description)
    {
      // A null description skips tracking, but the command's action after this call still runs.
      if (description != null)
      {
        IUIClickEvent clickEvent = description.CreateUIClickEvent();
        EventTracker.Track(clickEvent);
      }
    }

    protected void TrackUIViewEvent(string placement, string notes)
    {
      // Builds a view event from the placement and notes and sends it to the event tracker.
      IUIViewEvent viewEvent = DataContract.Create<IUIViewEvent>();
      viewEvent.Placement = placement;
      viewEvent.Notes = notes;
      EventTracker.Track(viewEvent);
    }
  }
}
