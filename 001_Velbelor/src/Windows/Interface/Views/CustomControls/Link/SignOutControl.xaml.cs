/*
 * Shows the signed-in email and handles the sign-out routed command. The handler first tracks a
 * sign-out event and then asks the account manager to sign out. When the returned identity is no
 * longer linked, it tells the main window that the device is not linked and shows a green
 * signed-out message through the settings control's dialog command.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Velbelor.Windows.Interface.Common;
using Foundation.Vpn;
using Foundation.Vpn.VelbeLor;
using Foundation.Vpn.VelbeLor.Identity;

namespace Velbelor.Windows.Interface.Views.CustomControls.Link
{
    public partial class SignOutControl : UserControl
    {
        public static readonly ICommand SignOutCommand = new RoutedCommand();

        public SignOutControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered so that Email can be bound from XAML.
        /// </summary>
        public static readonly DependencyProperty EmailProperty = DependencyProperty.Register("Email", typeof(string), typeof(SignOutControl));

        public string Email
        {
            get { return (string)GetValue(EmailProperty); }
            set { SetValue(EmailProperty, value); }
        }

        private async void SignOutHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Any failure while tracking is swallowed, so sign-out still goes ahead when reporting
            // fails.
            try
            {
                await GprHelpers.TrackEventAsync("user_sign_out", new Dictionary<string, object> { { "user_id", "USER_ID_PLACEHOLDER" }, { "device_id", "DEVICE_ID_PLACEHOLDER" } }.ToImmutableDictionary());
            }
            catch
            {
            }

            UserIdentity id;
            // A throwing sign-out, or a result that is not a UserIdentity, ends the handler with
            // the UI unchanged.
            try
            {
                id = (UserIdentity)await VpnSdk.ServiceProvider.AccountManager.SignOut();
            }
            catch
            {
                return;
            }
            // If the identity is still linked after sign-out, neither the status update nor the
            // message is sent.
            if (!id.Linked)
            {
                ((RoutedCommand)MainWindow.UpdateUserStatusCommand).Execute(DeviceLinkingStatus.NotLinked, this);
                MessageControlParams messageControlParams = new MessageControlParams()
                {
                    Brush = new SolidColorBrush(Color.FromRgb(43, 227, 111)),
                    Message = VelbelorResources.SignOut_SignedOut,
                    IconOffset = new Point(20.94, 19.14),
                    Icon = AssetsHelpers.GetResourcePath("message_signedout.png").OriginalString,
                    Replace = true
                };
                ((RoutedCommand)SettingsControl.ShowDialogCommand).Execute(messageControlParams, this);
            }
        }
    }
}
