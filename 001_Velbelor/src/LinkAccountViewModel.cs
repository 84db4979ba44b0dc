/*
 * Drives an account-linking screen. The sign-in command checks the entered email, saves it to
 * settings and asks the linking service to link the device, reporting each outcome as a tracking
 * event. Validation errors reach the view through IDataErrorInfo, but only after a sign-in attempt
 * has marked the email as touched, so an untouched or newly edited field shows no error.
 * Navigating to the screen clears the waiting flag and reloads the email from settings.
 */
using Velbelor.Windows.Dialogs.Dialog.Dialog;
using Velbelor.Windows.Dialogs.Dialog.Factory;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Linking;
using Velbelor.Windows.Services.Settings;
using Foundation.Common.Data;
using NLog;
using Prism.Commands;
using Prism.Regions;
using System;
using System.ComponentModel;
using System.Windows.Input;
using Unity;

namespace Velbelor
{
    /// <summary>
    /// Link account view model
    /// </summary>
    internal sealed class LinkAccountViewModel : BaseScreenViewModel, IDataErrorInfo
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private string _email;
        /// <summary>
        /// A sign-in attempt sets this flag and any Email assignment clears it. The indexer reports
        /// an invalid email only while it is true.
        /// </summary>
        private bool _emailTouched;
        private bool _isWaiting;
        private ICommand _signInCommand;

        /// <summary>
        /// Gets the command that links the email address
        /// </summary>
        public ICommand SignInCommand => _signInCommand ?? (_signInCommand = new DelegateCommand(async () =>
        {
            // Marking the field as touched and then raising a change for Email makes the binding
            // query the indexer again, so the invalid-email message appears at once if the check
            // below fails.
            _emailTouched = true;
            RaisePropertyChanged(nameof(Email));

            if (!Windows.Common.Common.IsEmailAddressValid(Email))
            {
                TrackLinkEvent(VelbelorResources.Link_Error_InvalidEmail);
                return;
            }

            IsWaiting = true;
            // The email is stored before linking starts, so it stays in settings even if linking
            // throws.
            SettingsService.UserEmailAddress.Value = Email;

            try
            {
                // TrackLinkEvent is passed in as the callback. IsWaiting is only cleared in this
                // command when linking fails.
                await LinkingService.LinkDevice(Email, TrackLinkEvent);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Unable to link device");
                IsWaiting = false;
                TrackLinkEvent(VelbelorResources.SignIn_UnableToLink);
                DialogService.ShowError(VelbelorResources.SignIn_UnableToLink);
            }
        }));

        /// <inheritdoc/>
        public string Email
        {
            get => _email;
            set
            {
                // Resetting the flag hides any invalid-email message while the user edits, until
                // the next sign-in attempt.
                _emailTouched = false;
                SetProperty(ref _email, value);
            }
        }

        /// <inheritdoc/>
        public bool IsWaiting
        {
            get => _isWaiting;
            set => SetProperty(ref _isWaiting, value);
        }

        /// <inheritdoc/>
        public string Error => null;

        /// <inheritdoc/>
        [Dependency]
        internal ILinkingService LinkingService { get; set; }

        /// <inheritdoc/>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                if (columnName == nameof(Email)
                    && _emailTouched
                    && !Windows.Common.Common.IsEmailAddressValid(Email))
                {
                    result = VelbelorResources.Link_Error_InvalidEmail;
                }
                return result;
            }
        }

        /// <inheritdoc/>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            IsWaiting = false;
            Email = SettingsService.UserEmailAddress.Value;
        }

        private void TrackLinkEvent(string linkError)
        {
            IUIClickWithErrorEvent linkEvent = DataContract.Create<IUIClickWithErrorEvent>();
            linkEvent.Placement = "account-link";
            linkEvent.Action = "submit";
            // Error is a text flag. A null or whitespace-only argument gives "false", and any
            // other text gives "true" and is also copied into Notes.
            linkEvent.Error = string.IsNullOrWhiteSpace(linkError) ? "false" : "true";
            linkEvent.Notes = linkError;
            EventTracker.Track(linkEvent);
        }
    }
}
