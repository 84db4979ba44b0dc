/*
 * Links the current device to an account by email from a WPF user control. When the resend command
 * runs, a valid address is saved to settings and passed to the SDK account manager's SignIn, and
 * the returned link status picks a coloured message dialog shown through SettingsControl. An
 * invalid address skips sign-in and shows an error dialog instead. Each outcome also sends a
 * fire-and-forget analytics event whose label depends on whether failure notes are given.
 * MessageControlParams is the plain data object carried to the dialog command.
 */
using Foundation.Vpn.VelbeLor.Identity;
using System;
using System.Collections.Immutable;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Velbelor.Windows.Interface.Views.Windows;
using Foundation.Vpn;
using Foundation.Vpn.VelbeLor.Settings;
using Foundation.Common.Rpc;
using Foundation.Vpn.Common;
using Foundation.Vpn.VelbeLor;
using Velbelor.Windows.Interface.Common;

namespace Velbelor.Windows.Interface.Views.CustomControls.Link
{
    /// <summary>
    /// Interaction logic for EmailVerificationControl.xaml
    /// </summary>
    public partial class EmailVerificationControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so Email defaults to null until set; the handler reads it
        /// through the wrapper below each time it runs.
        /// </summary>
        public static readonly DependencyProperty EmailProperty = DependencyProperty.Register("Email", typeof(string), typeof(EmailVerificationControl));

        public string Email
        {
            get
            {
                return (string)GetValue(EmailProperty);
            }
            set
            {
                SetValue(EmailProperty, value);
            }
        }

        /// <summary>
        /// Static, so one command object is shared by all instances; as a RoutedCommand it holds no
        /// logic and reaches whichever Executed handler is bound along the route.
        /// </summary>
        public static readonly ICommand ResendEmailCommand = new RoutedCommand();

        public EmailVerificationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// async void, so the invoker is not awaited and continues before SignIn finishes;
        /// exceptions not caught inside, such as the one for a missing link status, are raised on
        /// the synchronization context rather than to the invoker.
        /// </summary>
        async void ResendEmailCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (Helpers.IsValid(Email))
            {
                // The address is persisted before sign-in is attempted, so it stays saved even
                // when SignIn fails.
                var settingsService = new SettingsService();
                var settings = settingsService.LoadSettings();
                settings.UserEmailAddress = Email;
                settingsService.SaveSettings(settings);

                EmailCredentials credentials = new EmailCredentials(Email);

                // The cast throws InvalidCastException if SignIn returns anything other than a
                // UserIdentity. That exception and any SignIn failure show the unable-to-link
                // message instead of reaching the dispatcher.
                UserIdentity userIdentity;
                try
                {
                    userIdentity = (UserIdentity)(await VpnSdk.ServiceProvider.AccountManager.SignIn(credentials));
                }
                catch (Exception)
                {
                    // ErrorNetwork falls into the same switch case as UnableToLink, and the return
                    // skips the dismiss call below.
                    SetDeviceMessageCommand(DeviceLinkStatus.ErrorNetwork);
                    return;
                }
                // A result with no link status raises ArgumentException instead of showing any
                // dialog.
                if (!userIdentity.CurrentDeviceLinkStatus.HasValue)
                    throw new ArgumentException();
                SetDeviceMessageCommand(userIdentity.CurrentDeviceLinkStatus.Value);
                // Runs after SetDeviceMessageCommand has already issued its own show command for
                // the result.
                SettingsControl.DismissDialogCommand.Execute(null);
            }
            else
            {
                // Invalid input is reported as a failure event with notes, so its label becomes
                // "Email link failed".
                SendAnalyticEvent("Invalid email");
                // The red brush and block icon match the failure messages in
                // SetDeviceMessageCommand, but Replace is false here while every link result sets
                // it true.
                MessageControlParams messageControlParams = new MessageControlParams()
                {
                    Message = VelbelorResources.Link_Error_InvalidEmail,
                    Brush = new SolidColorBrush(Color.FromRgb(255, 94, 94)),
                    Icon = AssetsHelpers.GetResourcePath("Controls/CopyToClipboard/blockCircle.png").OriginalString,
                    IconOffset = new Point(20.93, 19.14),
                    IconSize = new Size(26.0, 27.0),
                    Replace = false
                };
                // Executed directly on the command object with no target, unlike the routed
                // Execute used for link results.
                SettingsControl.ShowDialogCommand.Execute(messageControlParams);
            }
        }

        /// <summary>
        /// The main window is told the device is Linked only for the success statuses, not for
        /// the failure cases.
        /// </summary>
        private void SetDeviceMessageCommand(DeviceLinkStatus devicelink)
        {
            // Passes this control as the target, so the routed command starts its route from here.
            if (devicelink == DeviceLinkStatus.Linked || devicelink == DeviceLinkStatus.DeviceAlreadyLinkedToAnotherUser)
                ((RoutedCommand)MainWindow.UpdateUserStatusCommand).Execute(DeviceLinkingStatus.Linked, this);

            // Stays null for statuses handled by the default case.
            MessageControlParams messageControlParams = null;

            switch (devicelink)
            {
                // This status uses the green success style but a check-your-inbox message, and
                // records a success event without notes.
                case DeviceLinkStatus.DeviceAlreadyLinkedToAnotherUser:
                    messageControlParams = new MessageControlParams()
                    {
                        Brush = new SolidColorBrush(Color.FromRgb(43, 227, 111)),
                        Icon = AssetsHelpers.GetResourcePath("Controls/CopyToClipboard/checkCircle.png").OriginalString,
                        IconSize = new Size(36.94, 40.3),
                        IconOffset = new Point(15.11, 13.43),
                        Message = VelbelorResources.SignIn_CheckYourInbox,
                        Replace = true
                    };
                    SendAnalyticEvent();
                    break;
                case DeviceLinkStatus.Linked:
                    messageControlParams = new MessageControlParams()
                    {
                        Brush = new SolidColorBrush(Color.FromRgb(43, 227, 111)),
                        Icon = AssetsHelpers.GetResourcePath("Controls/CopyToClipboard/checkCircle.png").OriginalString,
                        IconSize = new Size(36.94, 40.3),
                        IconOffset = new Point(15.11, 13.43),
                        Message = VelbelorResources.SignIn_LinkedSuccessfully,
                        Replace = true
                    };
                    SendAnalyticEvent();
                    break;
                // Limit reached and the unable-to-link and network statuses share the red style
                // and the "Unable to link" notes, differing only in message text.
                case DeviceLinkStatus.DeviceLinkLimitReached:
                    messageControlParams = new MessageControlParams()
                    {
                        Brush = new SolidColorBrush(Color.FromRgb(255, 94, 94)),
                        Icon = AssetsHelpers.GetResourcePath("Controls/CopyToClipboard/blockCircle.png").OriginalString,
                        IconOffset = new Point(20.93, 19.14),
                        IconSize = new Size(26.0, 27.0),
                        Message = VelbelorResources.SignIn_LimitReached,
                        Replace = true
                    };
                    SendAnalyticEvent("Unable to link");
                    break;
                case DeviceLinkStatus.UnableToLink:
                case DeviceLinkStatus.ErrorNetwork:
                    messageControlParams = new MessageControlParams()
                    {
                        Brush = new SolidColorBrush(Color.FromRgb(255, 94, 94)),
                        Icon = AssetsHelpers.GetResourcePath("Controls/CopyToClipboard/blockCircle.png").OriginalString,
                        IconOffset = new Point(20.93, 19.14),
                        IconSize = new Size(26.0, 27.0),
                        Message = VelbelorResources.SignIn_UnableToLink,
                        Replace = true
                    };
                    SendAnalyticEvent("Unable to link");
                    break;
                // Any other status dismisses the open dialog.
                default:
                    SettingsControl.DismissDialogCommand.Execute(null);
                    break;
            }

            ((RoutedCommand)SettingsControl.ShowDialogCommand).Execute(messageControlParams, this);
        }

        /// <summary>
        /// Builds a fixed REVENUE/Link event for the /Settings/Account/ page. For example, notes
        /// null gives Label "Email link" with no Notes key, while notes "Unable to link" gives
        /// Label "Email link failed" plus that Notes entry. Callers do not await it.
        /// </summary>
        async void SendAnalyticEvent(string notes = null)
        {
            ImmutableDictionary<string, object>.Builder dictionaryBuilder = ImmutableDictionary.CreateBuilder<string, object>();
            dictionaryBuilder.Add("Category", "REVENUE");
            dictionaryBuilder.Add("Action", "Link");
            dictionaryBuilder.Add("Label", notes != null ? "Email link failed" : "Email link");
            if (notes != null)
                dictionaryBuilder.Add("Notes", notes);

            ImmutableDictionary<string, object> dictionary = dictionaryBuilder.ToImmutable();
            await GprHelpers.TrackEventAsync("/Settings/Account/", dictionary);
        }
    }

    /// <summary>
    /// Mutable settings object for a message dialog: text, icon path, icon size and offset, brush
    /// and a Replace flag, each read and written through a plain property.
    /// </summary>
    public class MessageControlParams
    {
        private string message;
        private string icon;
        private Size iconSize;
        private Point iconOffset;
        private Brush brush;
        private bool replace;

        /// <summary>
        /// The defaults are a 26 by 26 icon at offset (111, 21); every instance built in this file
        /// overrides both.
        /// </summary>
        public MessageControlParams()
        {
            this.iconSize = new Size(26, 26);
            this.iconOffset = new Point(111, 21);
        }

        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        public string Icon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }

        public Size IconSize
        {
            get { return this.iconSize; }
            set { this.iconSize = value; }
        }

        public Point IconOffset
        {
            get { return this.iconOffset; }
            set { this.iconOffset = value; }
        }

        public Brush Brush
        {
            get { return this.brush; }
            set { this.brush = value; }
        }

        /// <summary>
        /// Set true for link results and false for the invalid-email message.
        /// </summary>
        public bool Replace
        {
            get { return this.replace; }
            set { this.replace = value; }
        }
    }
}
