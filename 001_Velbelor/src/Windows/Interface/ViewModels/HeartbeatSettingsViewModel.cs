/*
 * Backs a premium upsell page. On arrival it reads the Notes navigation parameter and records a
 * view event under the premium_upsell placement, and on leaving it writes Notes back into the
 * parameters. Each of its two commands records a screen view and then hands off to the injected
 * support service.
 */
using Velbelor.Windows.Interface.Properties;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Support;
using Prism.Commands;
using Prism.Regions;
using System.Windows.Input;
using static DebugUtility.Guard;

namespace Velbelor.Windows.Interface.ViewModels
{
  internal sealed class HeartbeatSettingsViewModel : VelbelorViewModelBase
  {
    public ICommand EmailCommand => new DelegateCommand<UIEventDescription>(Email);
    public ICommand SupportCommand => new DelegateCommand<UIEventDescription>(Support);

    [Unity.Dependency]
    internal ISupportService SupportService { get; set; }

    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
      ThrowIfNull(navigationContext, "navigationContext");
      base.OnNavigatedTo(navigationContext);

      // The NavigateTo overload in the base class that takes a string always supplies this key,
      // with an empty string by default.
      Notes = (string)navigationContext.Parameters["Notes"];
      TrackUIViewEvent("premium_upsell", Notes);
    }

    public override void OnNavigatedFrom(NavigationContext navigationContext)
    {
      ThrowIfNull(navigationContext, "navigationContext");
      base.OnNavigatedFrom(navigationContext);
      // Carries the current Notes along on the parameters of the navigation that is leaving this
      // page.
      navigationContext.Parameters.Add("Notes", Notes);
    }

    void Email(UIEventDescription description)
    {
      AnalyticsService.ScreenView("premium_upsell_email_us");
      SupportService.SendEmail();
    }

    void Support(UIEventDescription description)
    {
      AnalyticsService.ScreenView("premium_upsell_support");
      SupportService.ContactSupport();
    }
  }
}
