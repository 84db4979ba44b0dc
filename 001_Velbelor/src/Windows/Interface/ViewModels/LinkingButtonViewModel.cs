/*
 * A view model for a button whose click opens a sign-in, email verification or sign-out dialog,
 * chosen by the device's linking status. Initialize copies the current linking status and user
 * email from the inherited settings and subscription services, then subscribes to their change
 * events so both bound properties keep tracking later updates. The link command records the click,
 * then switches on the linking status held at that moment.
 */
using System.Windows.Input;
using Unity;
using Prism.Regions;
using Prism.Commands;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.Tracking;

namespace Velbelor.Windows.Interface.ViewModels
{
    internal sealed class LinkingButtonViewModel : VelbelorViewModelBase
    {
        private DeviceLinkingStatus _linkingStatus;
        private string _userEmail;
        private IDialogService _dialogService;
        private readonly ICommand _linkCommand;

        /// <summary>
        /// Unity fills this through the Dependency attribute after construction, so it is not
        /// available in the constructor and must be set before LinkCommand runs.
        /// </summary>
        [Dependency]
        internal IDialogService DialogService
        {
            get { return _dialogService; }
            set { _dialogService = value; }
        }

        public ICommand LinkCommand
        {
            get { return _linkCommand; }
        }

        public string UserEmail
        {
            get { return _userEmail; }
            set { SetProperty(ref _userEmail, value, "UserEmail"); }
        }

        public DeviceLinkingStatus LinkingStatus
        {
            get { return _linkingStatus; }
            set { SetProperty(ref _linkingStatus, value, "LinkingStatus"); }
        }

        /// <summary>
        /// The command's parameter is a UIEventDescription supplied by the view binding and passed
        /// on to click tracking.
        /// </summary>
        public LinkingButtonViewModel()
        {
            // Commands

            _linkCommand =
                new DelegateCommand<UIEventDescription>(LinkCommandHandler);
        }

        // Methods

        #region Base class overrides

        public override void Initialize()
        {
            base.Initialize();

            // Current values are read before the subscriptions so the view shows the right state
            // immediately; without Initialize the properties keep their defaults and never update.
            LinkingStatus = SettingsService.LinkingStatus.Value;
            UserEmail = SubscriptionService.SubscriptionInfo.Email;

            SettingsService.LinkingStatus.ValueChanged +=
                SettingsService_LinkingStatus_ValueChanged;
            SubscriptionService.SubscriptionInfoChanged +=
                SubscriptionService_SubscriptionInfoChanged;
        }

        #endregion Base class overrides

        // Command handlers

        private void LinkCommandHandler(UIEventDescription eventDescription)
        {
            TrackUIClickEvent(eventDescription);

            // Based on our linking status we need to
            // send the user to either login or email verified view
            switch (LinkingStatus)
            {
                case DeviceLinkingStatus.NotLinked:
                    DialogService.Show<SignInDialog>((NavigationParameters)null, false);
                    break;
                case DeviceLinkingStatus.EmailVerificationRequired:
                    DialogService.Show<EmailVerificationDialog>((NavigationParameters)null, false);
                    break;
                case DeviceLinkingStatus.Linked:
                    DialogService.Show<SignOutDialog>((NavigationParameters)null, false);
                    break;
                // Any other status value is tracked as a click but opens no dialog.
                default:
                    break;
            }
        }

        // Events handlers

        private void SubscriptionService_SubscriptionInfoChanged(
            object sender, Foundation.Common.ValueEventArgs<Services.Subscription.SubscriptionInfo> e)
        {
            // Assigning through the property setters, not the fields, keeps bound views notified
            // of changes.
            UserEmail = e.Value.Email;
        }

        private void SettingsService_LinkingStatus_ValueChanged(
            object sender, Foundation.Common.ValueEventArgs<DeviceLinkingStatus> e)
        {
            LinkingStatus = e.Value;
        }
    }
}
