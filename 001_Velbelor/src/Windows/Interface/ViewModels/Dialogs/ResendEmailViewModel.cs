/*
 * Lets the user confirm or change an email address and resend a device-link request. The address
 * is prefilled from settings on navigation. The resend command turns on format checking, validates
 * the address, saves it back to settings and awaits the linking service, passing HandleProgress as
 * the callback that turns notes into tracking events. IDataErrorInfo shows the format error to
 * bindings only after a resend attempt.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using NLog;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Linking;
using Foundation.Common.Data;
using Prism.Commands;
using Unity;
using Prism.Regions;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
    internal sealed partial class ResendEmailViewModel : DialogViewModelBase, IDataErrorInfo
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private string _email;

        private bool _isWaiting;

        /// <summary>
        /// Gates the indexer's format error: a resend attempt sets it and any Email change clears
        /// it, so no error shows while the user is still typing.
        /// </summary>
        private bool _isFormatChecking;

        private ICommand _resendEmailCommand;

        private ILinkingService _linkingService;

        public ICommand ResendEmailCommand
        {
            get
            {
                return _resendEmailCommand
                       ?? (_resendEmailCommand = new DelegateCommand(ResendEmailCommandExecute));
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }

            set
            {
                // Cleared before SetProperty raises the change, so the re-queried indexer reports
                // no error for the newly edited value.
                _isFormatChecking = false;
                SetProperty(ref _email, value, nameof(Email));
            }
        }

        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { SetProperty(ref _isWaiting, value, nameof(IsWaiting)); }
        }

        public string Error
        {
            get
            {
                return null;
            }
        }

        [Dependency]
        internal ILinkingService LinkingService
        {
            get
            {
                return _linkingService;
            }

            set
            {
                _linkingService = value;
            }
        }

        public string this[string columnName]
        {
            get
            {
                string error = null;

                if (columnName == nameof(Email) && _isFormatChecking && !EmailValidation.IsValid(Email))
                {
                    error = VelbelorResources.Link_Error_InvalidEmail;
                }


                return error;
            }
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            IsWaiting = false;
            Email = SettingsService.UserEmailAddress.Value;
        }

        private async void ResendEmailCommandExecute()
        {
            _isFormatChecking = true;

            // Raising the change makes bindings re-query the indexer now that checking is on, so
            // an invalid address shows its error.
            RaisePropertyChanged(nameof(Email));

            if (!EmailValidation.IsValid(Email))
            {
                return;
            }

            IsWaiting = true;

            // The address is saved before linking, so it persists even if LinkDevice fails.
            SettingsService.UserEmailAddress.Value = Email;

            try
            {
                await _linkingService.LinkDevice(Email, HandleProgress);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, LinkFailedLogMessage);

                HandleProgress(LinkFailedNotes);

                DialogService.ShowError(VelbelorResources.SignIn_UnableToLink);
            }
        }

        private void HandleProgress(string Note)
        {
            var description = DataContract.Create<IUIClickWithErrorEvent>();

            description.Placement = ResendEmailPlacement;
            description.Action = ResendEmailAction;
            // A null or blank note counts as success and gets NoErrorCode; any other text, such as
            // LinkFailedNotes, gets UnknownErrorCode.
            description.Error = !string.IsNullOrWhiteSpace(Note) ? UnknownErrorCode : NoErrorCode;

            description.Notes = Note;

            EventTracker.Track(description);
        }
    }
}
