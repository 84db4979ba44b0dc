/*
 * A sign-out dialog that shows the stored email, unlinks the device on command and reports the
 * result. Success is judged by the linking status read after the call, not just by the call
 * returning.
 */
using System;
using Foundation.Annotations;
using Foundation.UnifiedApi;
using NLog;
using Prism.Commands;
using Prism.Regions;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.Linking;
using Unity;
using System.Windows.Input;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
    internal sealed class SignOutDialogViewModel : DialogViewModel
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private string _email;

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        private bool _isWaiting;

        public bool IsWaiting
        {
            get => _isWaiting;
            set => SetProperty(ref _isWaiting, value);
        }

        [Dependency]
        [NotNull]
        internal ILinkingService LinkingService { get; set; }

        private ICommand _signOutCommand;
        /// <summary>
        /// Created on first access and reused on later reads.
        /// </summary>
        public ICommand SignOutCommand => _signOutCommand ?? (_signOutCommand = new DelegateCommand<UIEventDescription>(SignOut));

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            // Reset on each navigation, so a reopened dialog does not start in the waiting state.
            IsWaiting = false;
            Email = SettingsService.UserEmailAddress.Value;
        }

        private async void SignOut(UIEventDescription description)
        {
            IsWaiting = true;

            // Tracked before unlinking, so the click is recorded whatever the outcome.
            TrackUIClickEvent(description);

            try
            {
                await LinkingService.UnlinkDevice();

                // Only a NotLinked status clears the stored email. Any other status keeps it and
                // shows the failure message.
                if (SettingsService.LinkingStatus.Value == DeviceLinkingStatus.NotLinked)
                {
                    SettingsService.UserEmailAddress.Value = string.Empty;
                    DialogService.ShowSuccess(VelbelorResources.SignOut_SignedOut);
                }
                else
                {
                    DialogService.ShowError(VelbelorResources.SignOut_FailedToSignOut);
                }
            }
            catch (UnifiedApiException e)
            {
                // Only UnifiedApiException is handled here, and it shows the same failure message
                // as a still-linked status.
                Logger.Error(e, "Failed to unlink device");
                DialogService.ShowError(VelbelorResources.SignOut_FailedToSignOut);
            }
        }
    }
}
