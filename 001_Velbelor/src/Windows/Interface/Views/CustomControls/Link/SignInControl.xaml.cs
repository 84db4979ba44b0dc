/*
 * Runs an email sign-in form. When SignInCommand is executed, the handler checks the typed address
 * and saves it to settings. It then asks the account manager to sign in with email credentials and
 * turns the returned device link status into a message dialog, sent through
 * SettingsControl.ShowDialogCommand. Each outcome also records a tracking event through GetGpr,
 * which reports success when called without notes and failure when given notes. While the request
 * is in flight the cancel button, sign-in button and email box are disabled and the button shows a
 * wait text; a finally block restores them whether the call returns or throws.
 */
using System;
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Velbelor.Windows.Interface.Common;
using Foundation.Vpn.Common;
using Foundation.Vpn.VelbeLor.Identity;
using Foundation.Vpn.VelbeLor.Settings;
using Foundation.Vpn.VpnSdk;
using Foundation.Common.Rpc;

namespace Velbelor.Windows.Interface.Views.CustomControls.Link
{
    /// <summary>
    /// Interaction logic for SignInControl.xaml
    /// </summary>
    public partial class SignInControl : UserControl
    {
        #region Props
        /// <summary>
        /// Registered as a dependency property so markup can bind to it; the handler reads it both
        /// for validation and for building the credentials.
        /// </summary>
        public static readonly DependencyProperty EmailProperty = DependencyProperty.Register("Email", typeof(string), typeof(SignInControl));

        public string Email { get { return (string)GetValue(EmailProperty); } set { SetValue(EmailProperty, value); } }

        /// <summary>
        /// A RoutedCommand carries no logic of its own; it does something only where a command
        /// binding handles it.
        /// </summary>
        public readonly static ICommand SignInCommand = new RoutedCommand();
        #endregion

        #region Construction
        public SignInControl()
        {
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// Builds the event properties and passes them to TrackEventAsync. For example, GetGpr()
        /// sends {a: login, l: success, m: email}, while GetGpr(x) sends l: failure and adds n: x.
        /// </summary>
        private async void GetGpr(string notes = null)
        {
            // A builder lets the "n" entry be added conditionally before the set is frozen.
            var builder = ImmutableDictionary.CreateBuilder<string, object>();
            builder.Add("a", "login");
            builder.Add("l", ((notes == null) ? "success" : "failure"));
            builder.Add("m", "email");
            // Only failure calls carry notes, so success events have three entries and failure
            // events four.
            if (notes != null)
            {
                builder.Add("n", notes);
            }
            // The dictionary is frozen here, after every conditional entry is in, so the tracked
            // payload cannot change afterwards.
            await Velbelor.Windows.Interface.Common.GprHelpers.TrackEventAsync(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(11040), builder.ToImmutable());
        }

        #region Sign In
        /// <summary>
        /// Valid addresses go through settings, sign-in and status handling. Invalid ones only
        /// record a failure and show an error dialog.
        /// </summary>
        private async void SignInExecutedHandler(object sender, ExecutedRoutedEventArgs args)
        {
            //Validate email
            if (Helpers.IsValidEmail(Email))
            {
                // Kept so the finally block can put back the original button content after the
                // wait text.
                var signInContent = SignInButton.Content;
                // Disabling these stops a second sign-in or an address edit while the await below
                // is pending.
                CancelButton.IsEnabled = false;
                SignInButton.IsEnabled = false;
                EmailTextBox.IsEnabled = false;
                SignInButton.Content = VelbelorResources.SignIn_PleaseWait;

                //store the user email address in the settings
                var SettingsService = new SettingsService();
                // The address is saved before the sign-in call, so it stays stored even when
                // sign-in fails.
                var settings = SettingsService.LoadSettings();
                settings.UserEmailAddress = Email;
                SettingsService.SaveSettings(settings);

                try
                {
                    // The result is cast to UserIdentity. A result of another type makes the cast
                    // throw, and that lands in the catch below like any other failed call.
                    var identity = (UserIdentity)await Foundation.Vpn.VpnSdk.ServiceProvider.AccountManager.SignIn(new EmailCredentials(Email));
                    var status = identity.CurrentDeviceLinkStatus;
                    // The status is nullable; a missing value is turned into an exception so it
                    // takes the same failure path as a throwing sign-in call.
                    if (status == null)
                    {
                        throw new ArgumentException("Device Link Status is not provided or bad request");
                    }
                    OnDeviceLinkStatusChanged(status.Value);
                }
                catch (Exception)
                {
                    // Every exception from the try block ends here: a failure event with notes,
                    // then a generic unable-to-link dialog with Replace set to false.
                    GetGpr(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9308));
                    MessageControlParams messageControlParams = new MessageControlParams
                    {
                        Brush = new SolidColorBrush(Color.FromRgb(255, 94, 94)),
                        Icon = AssetsHelpers.GetResourcePath(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9276)).OriginalString,
                        IconOffset = new Point(20.93, 19.14),
                        IconSize = new Size(26, 27),
                        Message = VelbelorResources.SignIn_UnableToLink,
                        Replace = false
                    };
                    (SettingsControl.ShowDialogCommand as RoutedCommand).Execute(messageControlParams, this);
                }
                finally
                {
                    // Runs after success and failure alike, so the form is never left disabled or
                    // showing the wait text.
                    CancelButton.IsEnabled = true;
                    SignInButton.IsEnabled = true;
                    EmailTextBox.IsEnabled = true;
                    SignInButton.Content = signInContent;
                }
            }
            else
            {
                // No settings are written and no sign-in is attempted. The controls were never
                // disabled on this path, so nothing needs restoring.
                GetGpr(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(19942));
                MessageControlParams messageControlParams2 = new MessageControlParams
                {
                    Brush = new SolidColorBrush(Color.FromRgb(255, 94, 94)),
                    Icon = AssetsHelpers.GetResourcePath(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9276)).OriginalString,
                    IconOffset = new Point(20.93, 19.14),
                    IconSize = new Size(26, 27),
                    Message = VelbelorResources.Link_Error_InvalidEmail,
                    Replace = false
                };
                (SettingsControl.ShowDialogCommand as RoutedCommand).Execute(messageControlParams2, this);
            }
        }
        #endregion

        /// <summary>
        /// Raises a Pending user-status update before looking at the status at all, whatever the
        /// value. It then shows one dialog and records one event for the given status. Every dialog
        /// built here sets Replace to true, unlike the two raised in the handler.
        /// </summary>
        private void OnDeviceLinkStatusChanged(DeviceLinkStatus param)
        {
            (MainWindow.UpdateUserStatusCommand as RoutedCommand).Execute(Foundation.Vpn.VelbeLor.DeviceLinkingStatus.Pending, this);
            // Only PENDING and READY count as success for tracking and use the green-toned brush
            // and larger icon; every other branch tracks a failure.
            switch (param)
            {
                // The sign-in was accepted, and the dialog tells the user to check their inbox.
                case DeviceLinkStatus.PENDING:
                    {
                        var messageControlParams = new MessageControlParams
                        {
                            Brush = new SolidColorBrush(Color.FromRgb(43, 227, 111)),
                            Icon = AssetsHelpers.GetResourcePath(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9240)).OriginalString,
                            IconSize = new Size(36.94, 40.3),
                            IconOffset = new Point(15.11, 13.43),
                            Message = VelbelorResources.SignIn_CheckYourInbox,
                            Replace = true
                        };
                        GetGpr();
                        (SettingsControl.ShowDialogCommand as RoutedCommand).Execute(messageControlParams, this);
                        break;
                    }
                // The device is already linked, so the dialog reports success directly.
                case DeviceLinkStatus.READY:
                    {
                        var messageControlParams = new MessageControlParams
                        {
                            Brush = new SolidColorBrush(Color.FromRgb(43, 227, 111)),
                            Icon = AssetsHelpers.GetResourcePath(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9240)).OriginalString,
                            IconSize = new Size(36.94, 40.3),
                            IconOffset = new Point(15.11, 13.43),
                            Message = VelbelorResources.SignIn_LinkedSuccessfully,
                            Replace = true
                        };
                        GetGpr();
                        (SettingsControl.ShowDialogCommand as RoutedCommand).Execute(messageControlParams, this);
                        break;
                    }
                // Treated as a failure with its own limit-reached message rather than the generic
                // one.
                case DeviceLinkStatus.LIMIT_EXCEEDED:
                    {
                        var messageControlParams = new MessageControlParams
                        {
                            Brush = new SolidColorBrush(Color.FromRgb(255, 94, 94)),
                            Icon = AssetsHelpers.GetResourcePath(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9276)).OriginalString,
                            IconOffset = new Point(20.93, 19.14),
                            IconSize = new Size(26, 27),
                            Message = VelbelorResources.SignIn_LimitReached,
                            Replace = true
                        };
                        GetGpr(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9308));
                        (SettingsControl.ShowDialogCommand as RoutedCommand).Execute(messageControlParams, this);
                        break;
                    }
                // These two values fall through to one shared branch with the plain unable-to-link
                // message.
                case DeviceLinkStatus.UNKNOWN:
                case DeviceLinkStatus.EXPIRED:
                    {
                        var messageControlParams = new MessageControlParams
                        {
                            Brush = new SolidColorBrush(Color.FromRgb(255, 94, 94)),
                            Icon = AssetsHelpers.GetResourcePath(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9276)).OriginalString,
                            IconOffset = new Point(20.93, 19.14),
                            IconSize = new Size(26, 27),
                            Message = VelbelorResources.SignIn_UnableToLink,
                            Replace = true
                        };
                        GetGpr(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9308));
                        (SettingsControl.ShowDialogCommand as RoutedCommand).Execute(messageControlParams, this);
                        break;
                    }
                // Catches any status not named above and uses the try-again wording, so new enum
                // values still produce a dialog and a failure event.
                default:
                    {
                        var messageControlParams = new MessageControlParams
                        {
                            Brush = new SolidColorBrush(Color.FromRgb(255, 94, 94)),
                            Icon = AssetsHelpers.GetResourcePath(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9276)).OriginalString,
                            IconOffset = new Point(20.93, 19.14),
                            IconSize = new Size(26, 27),
                            Message = VelbelorResources.SignIn_UnableToLinkTryAgain,
                            Replace = true
                        };
                        GetGpr(MDKNOLMJIHAOOGKIBPAGIKFJHEMIPPOMFLDL.OBFMIKMJHHLBMPKGNFOFNCICLKNEKPMBHPBE.DNAHBJHLODABAAGAOBNAGFHGEJPDNLFCAIFG(9308));
                        (SettingsControl.ShowDialogCommand as RoutedCommand).Execute(messageControlParams, this);
                        break;
                    }
            }
        }
    }
}
