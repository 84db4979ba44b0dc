/*
 * Drives a button whose click opens a dialog chosen by the device linking status: sign-in, email
 * verification or sign-out. Initialize seeds the status and the user email from the settings and
 * subscription services, then subscribes to their change events so both properties follow later
 * updates.
 */
using System.Windows.Input;
using Foundation.Common;
using Prism.Commands;
using Unity;
using Velbelor.Windows.Dialogs.Service;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views.Dialogs;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.Subscription;

namespace Velbelor.Windows.Interface.ViewModels
    {
    internal sealed class LinkingButtonViewModel : VelbelorViewModelBase
        {
        private DeviceLinkingStatus _linkingStatus;
        private string _userEmail;

        public LinkingButtonViewModel()
            {
            // The command is created once in the constructor and reused for every click.
            LinkCommand = new DelegateCommand<UIEventDescription>(ProcessLink);
            }

        [Dependency]
        internal IDialogService DialogService { get; set; }

        public ICommand LinkCommand { get; }

        public string UserEmail
            {
            get { return _userEmail; }
            set { SetProperty(ref _userEmail, value); }
            }

        public DeviceLinkingStatus LinkingStatus
            {
            get { return _linkingStatus; }
            set { SetProperty(ref _linkingStatus, value); }
            }

        #region VelbelorViewModel members overrides

        public override void Initialize()
            {
            base.Initialize();

            // Current values are read before subscribing, so the button is correct even if no
            // change event ever fires.
            LinkingStatus = SettingsService.LinkingStatus.Value;
            UserEmail = SubscriptionService.SubscriptionInfo.Email;

            SettingsService.LinkingStatus.ValueChanged += HandleLinkingStatusChanged;
            SubscriptionService.SubscriptionInfoChanged += HandleSubscriptionInfoChanged;
            }

        #endregion

        private void ProcessLink(UIEventDescription description)
            {
            // The click is tracked before the dialog is chosen, so it is recorded for every status
            // value.
            TrackUIClickEvent(description);

            // Any status other than these three cases opens no dialog.
            switch (LinkingStatus)
                {
                case DeviceLinkingStatus.NotLinked:
                    DialogService.Show<SignInDialog>();
                    break;

                case DeviceLinkingStatus.WaitingForConfirmation:
                    DialogService.Show<EmailVerificationDialog>();
                    break;

                case DeviceLinkingStatus.Confirmed:
                    DialogService.Show<SignOutDialog>();
                    break;
                }
            }

        private void HandleSubscriptionInfoChanged(object sender, ValueEventArgs<SubscriptionInfo> e)
            {
            // The view's email changes whenever the subscription info is replaced.
            UserEmail = e.Value.Email;
            }

        private void HandleLinkingStatusChanged(object sender, ValueEventArgs<DeviceLinkingStatus> e)
            {
            LinkingStatus = e.Value;
            }
        }
    }
