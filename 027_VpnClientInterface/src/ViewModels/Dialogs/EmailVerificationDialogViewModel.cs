namespace Velbelor.Windows.Interface.ViewModels.Dialogs {
    using System;
    using System.ComponentModel;
    using System.Windows.Input;
    using System.Net.Mail;
    using Common;
    using Foundation.Common.Data;
    using NLog;
    using Prism.Commands;
    using Prism.Regions;
    using Services.Linking;
    using Tracking;
    using Unity;

    internal static class EmailValidator {
        public static bool IsValidEmail(string email) {
            try {
                var m = new MailAddress(email);
                // Returns false unless the parsed address equals the input exactly, so a display
                // name or surrounding spaces make it invalid. Null or malformed input also returns
                // false, via the catch.
                return m.Address == email;
            } catch  {
                return false;
            }
        }
    }

    /// <summary>
    /// View model for email verification dialog.
    /// </summary>
    internal sealed class EmailVerificationDialogViewModel : DialogViewModel, IDataErrorInfo {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private string _email;
        private bool _isWaiting;
        private bool _isCompleted;
        private ICommand _resendEmailCommand;

        /// <summary> Command for sending verification email </summary>
        public ICommand ResendEmailCommand {
            get { return _resendEmailCommand ?? (_resendEmailCommand = new DelegateCommand(ResendEmail)); }
        }

        /// <summary> Email user email for linking account </summary>
        public string Email {
            get { return _email; }
            set {
                // Editing clears the completed flag, so the invalid-email error disappears while
                // the user types.
                _isCompleted = false;
                SetProperty(ref _email, value);
            }
        }

        /// <summary> Flag to manage processing UI </summary>
        public bool IsWaiting {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value); }
        }

        /// <inheritdoc />
        public string Error { get { return null; } }

        /// <summary> Service used to verify user has access to their email. Property injecton needed by tests. </summary>
        [Dependency]
        internal ILinkingService LinkingService { get; set; }

        /// <inheritdoc />
        public string this[string name] {
            get {
                string result = null;
                // Validation is shown only after a send attempt has set _isCompleted.
                if (name == "Email" && _isCompleted) {
                    if (! EmailValidator.IsValidEmail(Email)) {
                        result = VelbelorResources.Link_Error_InvalidEmail;
                    }
                }
                return result;
            }
        }

        /// <summary> Navigation handler. </summary>
        public override void OnNavigatedTo(NavigationContext navigationContext) {
            base.OnNavigatedTo(navigationContext);

            IsWaiting = false;
            // Prefills the last saved address; through the Email setter this also resets the
            // validation flag.
            Email = SettingsService.UserEmailAddress.Value;
        }
        private async void ResendEmail() {
            // Raising a change for Email makes the binding query this[] again, so the error now
            // appears.
            _isCompleted = true;
            RaisePropertyChanged("Email");

            if (EmailValidator.IsValidEmail(Email)) {
                IsWaiting = true;

                // Save email address, no matter whether or not agent can reach backend
                // In case the email address doesn't got through, the user can change it later in the pairing still not verified dialog
                SettingsService.UserEmailAddress.Value = Email;

                try {
                    // The callback reports the result; a null or blank note is tracked as "Ok",
                    // anything else as "Failed". IsWaiting is never reset here, even on failure.
                    await LinkingService.LinkDevice(Email, TrackResendResult);
                } catch (Exception e) {
                    Logger.Error(e, "Failed to link device");
                    TrackResendResult("unable link");
                    DialogService.ShowError(VelbelorResources.SignIn_UnableToLink);
                }
            }
        }

        private void TrackResendResult(string notes) {
            var tracking = DataContract.Create<IUIClickWithErrorEvent>();
            tracking.Placement = "Email verified";
            tracking.Action = "Resend email";
            tracking.Error = !String.IsNullOrWhiteSpace(notes) ? "Failed" : "Ok";
            tracking.Notes = notes;
            EventTracker.Track(tracking);
        }
    }
}
