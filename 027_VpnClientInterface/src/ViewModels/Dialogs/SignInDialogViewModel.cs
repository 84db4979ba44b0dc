/*
 * A sign-in dialog that validates an email and links the device through the linking service.
 * Validation errors surface through IDataErrorInfo only after a sign-in attempt, and any edit
 * hides them again. Each outcome, including an invalid address or a link failure, is tracked as a
 * click event with notes.
 */
using System;
using System.ComponentModel;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.UnifiedApi;
using NLog;
using Prism.Regions;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Interface.Views;
using Velbelor.Windows.Services.Linking;
using Prism.Commands;
using Unity;
using System.Windows.Input;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
    internal sealed class SignInDialogViewModel : DialogViewModel, IDataErrorInfo
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private ICommand _signInCommand;
        /// <summary>
        /// Created on first access and reused on later reads.
        /// </summary>
        public ICommand SignInCommand => _signInCommand ?? (_signInCommand = new DelegateCommand(SignIn));

        private string _email;

        public string Email
        {
            get => _email;

            set
            {
                // Begin monitoring input.
                _isCompleted = false;

                // Every assignment, including the one in OnNavigatedTo, resets _isCompleted, so
                // the error stays hidden until the next SignIn.
                SetProperty(ref _email, value);
            }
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

        /// <summary>
        /// There is no object-level error; only the indexer reports per-property errors.
        /// </summary>
        public string Error => null;

        public string this[string name]
        {
            get
            {
                string result = null;

                if (name == nameof(Email))
                {
                    // For example, typing "abc" shows nothing. After SignIn sets _isCompleted, the
                    // invalid email message appears.
                    if (_isCompleted && !EmailValidator.IsValidEmail(Email))
                    {
                        result = VelbelorResources.Link_Error_InvalidEmail;
                    }
                }

                return result;
            }
        }

        private bool _isCompleted;

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            IsWaiting = false;
            Email = SettingsService.UserEmailAddress.Value;
        }

        private async void SignIn()
        {
            _isCompleted = true;
            // Raising the change makes WPF query the indexer again, which shows the error now that
            // _isCompleted is true.
            RaisePropertyChanged(nameof(Email));

            if (!EmailValidator.IsValidEmail(Email))
            {
                TrackSignInResult("invalid email");

                return;
            }

            IsWaiting = true;

            // The address is stored before linking, so it is kept even if linking fails.
            SettingsService.UserEmailAddress.Value = Email;

            try
            {
                // TrackSignInResult is passed in, so the linking service reports the outcome notes
                // itself.
                await LinkingService.LinkDevice(Email, TrackSignInResult);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to link device");
                TrackSignInResult("unable link");
                DialogService.ShowError(VelbelorResources.SignIn_UnableToLink);
            }
        }

        private void TrackSignInResult(string notes)
        {
            var eventDescription = DataContract.Create<IUIClickWithErrorEvent>();
            eventDescription.Placement = "Sign In Screen";
            eventDescription.Action = "Sign In";
            // Null, empty or whitespace notes mean "Ok"; any text marks the event "Failed".
            eventDescription.Error = !string.IsNullOrWhiteSpace(notes) ? "Failed" : "Ok";
            eventDescription.Notes = notes;

            EventTracker.Track(eventDescription);
        }
    }
}
