/*
 * Backs the Contact Us screen: its two commands record a screen view and then hand off to the
 * injected support service, one to send an email and one to contact support. The "notes"
 * navigation parameter is read on arrival, reported with the view event and passed on when
 * leaving.
 */
using System.Windows.Input;
using Foundation.Annotations;
using Prism.Commands;
using Prism.Regions;
using Velbelor.Windows.Interface.Tracking;

namespace Velbelor.Windows.Interface.ViewModels {
    internal sealed class ContactUsViewModel : VelbelorViewModelBase {
        public ICommand EmailCommand
        {
            get { return new DelegateCommand<UIEventDescription>(Email); }
        }

        public ICommand SupportCommand
        {
            get { return new DelegateCommand<UIEventDescription>(Support); }
        }

        [Unity.Dependency]
        internal Services.Support.ISupportService SupportService { get; set; }

        public override void OnNavigatedTo(NavigationContext navigationContext) {
            Check.NotNull(navigationContext, "navigationContext");
            base.OnNavigatedTo(navigationContext);
            // Expects the navigation that opened this view to supply a string under "notes", as
            // the base class NavigateTo does; a value of any other type makes the cast throw.
            Notes = (string) navigationContext.Parameters["notes"];

            TrackUIViewEvent("Contact support", Notes);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext) {
            Check.NotNull(navigationContext, "navigationContext");
            base.OnNavigatedFrom(navigationContext);
            navigationContext.Parameters.Add("notes", Notes);
        }

        private void Email(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Menu [send email]");
            SupportService.SendEmail();
        }

        private void Support(UIEventDescription description)
        {
            AnalyticsService.ScreenView("Menu [support center]");
            SupportService.ContactSupport();
        }
    }
}
