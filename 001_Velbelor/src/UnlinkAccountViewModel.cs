/*
 * Drives the account-unlinking screen. The sign-out command tracks the click, asks the linking
 * service to unlink the device, and then judges success by reading the linking status back from
 * settings. On success the stored email is cleared. Otherwise, or on a UnifiedApiException, an
 * error dialog is shown. The displayed email is reloaded from settings each time the screen is
 * navigated to.
 */
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.Settings;
using Foundation.UnifiedApi;
using NLog;
using Prism.Commands;
using Prism.Regions;
using System;
using System.Windows.Input;
using Unity;

namespace Velbelor
{
    /// <summary>
    /// Unlink account view model
    /// </summary>
    internal sealed class UnlinkAccountViewModel : BaseScreenViewModel
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private string _email;
        private bool _isWaiting;
        private ICommand _signOutCommand;

        /// <summary>
        /// Gets the command that signs out the user
        /// </summary>
        public ICommand SignOutCommand => _signOutCommand ?? (_signOutCommand = new DelegateCommand<UIEventDescription>(async description =>
        {
            // The waiting flag is raised before tracking and cleared in the finally block, even
            // when an exception other than UnifiedApiException escapes.
            IsWaiting = true;
            TrackUIClickEvent(description);

            try
            {
                await LinkingService.UnlinkDevice();

                // Finishing the unlink call is not enough. Only a NotLinked status counts as
                // signed out, and only then is the stored email emptied.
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
            catch (UnifiedApiException ex)
            {
                Logger.Error(ex, "Failed to unsubscribe device");
                DialogService.ShowError(VelbelorResources.SignOut_FailedToSignOut);
            }
            finally
            {
                IsWaiting = false;
            }
        }));

        /// <inheritdoc/>
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        /// <inheritdoc/>
        public bool IsWaiting
        {
            get => _isWaiting;
            set => SetProperty(ref _isWaiting, value);
        }

        /// <inheritdoc/>
        [Dependency]
        internal ILinkingService LinkingService { get; set; }

        /// <inheritdoc/>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Reloading on each visit keeps Email in step with the stored address, including one
            // cleared by an earlier sign-out.
            base.OnNavigatedTo(navigationContext);
            IsWaiting = false;
            Email = SettingsService.UserEmailAddress.Value;
        }
    }
}
