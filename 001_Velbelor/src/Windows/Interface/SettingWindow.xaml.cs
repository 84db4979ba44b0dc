/*
 * Shows and edits the app's persisted settings: the on-demand reconnect option, the device linking
 * state and links to support, help and premium pages. Window_Loaded reads the settings through
 * settingService, fills the controls and subscribes to userService events. The linking callbacks
 * run their UI work through Dispatcher.Invoke. currentSetting is shared by every handler, and
 * IndicateDeviceLinkingStatus replaces it with a fresh copy each time it runs. The
 * pending-confirmation check spans two methods: DeviceLinkingButton_Click sets
 * shouldOpenEditMailAfterCheckingForConfirmation, and UserService_OnUserInfoReceived reads it when
 * the server answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using Velbelor.Windows.Interface.Common;
using System.Runtime.InteropServices;
using Velbelor.Windows.Logic;
using Velbelor.Windows.Logic.Settings;
using Velbelor.Windows.Logic.User;

namespace Velbelor.Windows.Interface
{
    /// <summary>
    /// Interaction logic for SettingWindow.xaml
    /// </summary>
    public partial class SettingWindow : Window
    {
        // Import SetWindowCompositionAttribute from user32.dll and add, so it can be called in the application
        [DllImport("user32.dll")]
        internal static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);
        
        /// <summary>
        /// Working copy of the settings. UpdateOndemandChange edits and saves it, and
        /// IndicateDeviceLinkingStatus swaps it for a newly loaded instance, so keep no references
        /// to an older instance.
        /// </summary>
        private Setting currentSetting;
        /// <summary>
        /// Set only by DeviceLinkingButton_Click and cleared after the email dialog closes. The
        /// user-info request sent from Window_Loaded therefore never opens the dialog; only a check
        /// the user started does.
        /// </summary>
        private bool shouldOpenEditMailAfterCheckingForConfirmation = false;
        SettingService settingService = new SettingService();
        private UserService userService = new UserService();

        public SettingWindow()
        {
            InitializeComponent();
        }

        // Enable blurring of desktop background
        internal void EnableBlur()
        {
            // Get window object
            var windowHelper = new System.Windows.Interop.WindowInteropHelper(this);

            // Declare and initialize accent policy
            var accent = new AccentPolicy();
            accent.AccentState = AccentState.ACCENT_ENABLE_BLURBEHIND;

            // Declare variables needed to set window composition
            var accentStructSize = Marshal.SizeOf(accent);
            // The unmanaged buffer lives only for the duration of the
            // SetWindowCompositionAttribute call and is freed right after it returns.
            var accentPtr = Marshal.AllocHGlobal(accentStructSize);
            // fDeleteOld is false because the buffer was just allocated and holds no earlier
            // structure to release.
            Marshal.StructureToPtr(accent, accentPtr, false);

            // Data points at the unmanaged copy of the accent policy, and SizeOfData tells the
            // native side how many bytes to read there.
            var data = new WindowCompositionAttributeData();
            data.Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY;
            data.SizeOfData = accentStructSize;
            data.Data = accentPtr;

            // Apply composition
            SetWindowCompositionAttribute(windowHelper.Handle, ref data);

            // Free memory
            Marshal.FreeHGlobal(accentPtr);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from enabling blur is swallowed, so the window still loads without the
            // effect.
            try
            {
                EnableBlur();
            }
            catch (Exception) { }

            // Load settings
            currentSetting = settingService.LoadSettings();

            // 
            // On-demand
            //
            OndemandCheckbox.IsChecked = currentSetting.OnDemand;

            //
            // Indicate device linking status
            //
            IndicateDeviceLinkingStatus();

            // Subscribed before GetUserInfo below, so the reply to that request is never missed.
            userService.OnUserInfoReceived += UserService_OnUserInfoReceived;

            // When a confirmation is pending on open, this asks the server whether the device is
            // now linked. Because the flag is false here, a not-yet-linked reply changes nothing
            // on screen.
            if (currentSetting.LinkingStatus == DeviceLinkingStatus.WaitingForConfirmation)
            {
                userService.GetUserInfo();
            }

            // The handlers are attached only after IsChecked was set from the stored value, so
            // filling the checkbox does not save settings or send an analytics event.
            OndemandCheckbox.Checked += OndemandCheckbox_Checked;
            OndemandCheckbox.Unchecked += OndemandCheckbox_Unchecked;

            AppVersion.Text = string.Format("Version: {0}", Utility.AppVersion);

            // On a successful unlink, the handler clears the stored email and redraws the linking
            // button.
            userService.OnDeviceUnlinkResultReceived += userService_OnDeviceUnlinkResultReceived;
        }

        private void UserService_OnUserInfoReceived(UserInfo info)
        {
            // When linked, the button is redrawn from reloaded settings and a green confirmation
            // popup appears. When not linked, the email dialog opens only if the user requested
            // the check.
            if (info.Linked)
            {
                Dispatcher.Invoke(() =>
                {
                    IndicateDeviceLinkingStatus();
                    new Popup(VelbelorResources.DeviceLinking_LinkedTitle, VelbelorResources.DeviceLinking_LinkedText, theme: Popup.PopupTheme.Green).Show();
                });
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                if (shouldOpenEditMailAfterCheckingForConfirmation)
                {
                    GetUserEmailInputWindow userEmailWindow = new GetUserEmailInputWindow();

                    // A dimming overlay at 85% opacity is laid over MainGrid while the modal
                    // dialog is open. Its top margin leaves the first 36 units uncovered. It is
                    // removed once ShowDialog returns.
                    var popupBackgroundDrawer = new Rectangle
                    {
                        Width = MainGrid.Width,
                        Height = MainGrid.Height,
                        Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(67, 70, 74)) { Opacity = 0.85 },
                        Margin = new Thickness(0, 36, 0, 0)
                    };

                    MainGrid.Children.Add(popupBackgroundDrawer);

                    // The dialog is prefilled with the stored address so the user can edit rather
                    // than retype it.
                    userEmailWindow.EmailTextBox.Text = currentSetting.UserEmailAddress;
                    userEmailWindow.ShowDialog();

                    // Runs after the dialog closes, so the button reflects whatever linking state
                    // the settings now hold.
                    IndicateDeviceLinkingStatus();
                    MainGrid.Children.Remove(popupBackgroundDrawer);
                    shouldOpenEditMailAfterCheckingForConfirmation = false;
                }
                });
            }
        }

        private void userService_OnDeviceUnlinkResultReceived(bool result)
        {
            // A false result is ignored and leaves the button as it was.
            if (result)
            {
                Dispatcher.Invoke(() =>
                {
                    userService.RemoveEmail();

                    IndicateDeviceLinkingStatus();
                });
            }
        }

        private void userService_OnEmailConfirmationReceived(bool success, LinkInfo info)
        {

        }


        /// <summary>
        /// Reloads settings, then rebuilds the button. The default style is applied first so the
        /// red style from an earlier WaitingForConfirmation state does not linger. Statuses not
        /// listed below keep the previous Content. For Idle with NumberOfDevicesLinked 2 and
        /// MaxNumberOfDeviceCanBeLinked 5, the values 2 and 5 are formatted into the resource
        /// string.
        /// </summary>
        private void IndicateDeviceLinkingStatus()
        {
            currentSetting = settingService.LoadSettings();
            DeviceLinkingButton.Style = (Style)this.FindResource("DeviceLinkingButton");
            switch (currentSetting.LinkingStatus)
            {
                case DeviceLinkingStatus.AlreadyPremium:
                    DeviceLinkingButton.Content = VelbelorResources.DeviceLinking_Button_AlreadyPremium;
                    break;

                case DeviceLinkingStatus.WaitingForConfirmation:
                    DeviceLinkingButton.Content = VelbelorResources.DeviceLinking_Button_WaitingForActivation;
                    DeviceLinkingButton.Style = (Style)this.FindResource("DeviceLinkingButtonRed");
                    break;

                case DeviceLinkingStatus.Idle:
                    DeviceLinkingButton.Content = String.Format(VelbelorResources.DeviceLinking_Button_UnlinkThisDevice, currentSetting.NumberOfDevicesLinked, currentSetting.MaxNumberOfDeviceCanBeLinked);
                    break;
            }
        }

        private void service_OnClientDataReceived(string data)
        {
        }

        private void RunOnStartupCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateRunOnStartupChange();
        }

        private void OndemandCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateOndemandChange();

            Helpers.SendAnalyticsEvent("Menu [Reconnect Automatically][OFF]");
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// DragMove is called from a left-button-down handler, so the window can be dragged by its
        /// header panel.
        /// </summary>
        private void PageHeaderPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void OndemandCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            UpdateOndemandChange();

            Helpers.SendAnalyticsEvent("Menu [Reconnect Automatically][ON]");
        }

        private void UpdateOndemandChange()
        {
            // Set on-demand 
            currentSetting.OnDemand = OndemandCheckbox.IsChecked.Value;

            settingService.SaveSettings(currentSetting);
        }

        private void RunOnStartupCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            UpdateRunOnStartupChange();
        }

        private void UpdateRunOnStartupChange()
        {
            settingService.SaveSettings(currentSetting);
        }

        /// <summary>
        /// The button acts on the current status. WaitingForConfirmation starts a server check, and
        /// the dialog may then open from the callback. Idle asks for confirmation before unlinking.
        /// Every other status opens the email dialog directly.
        /// </summary>
        private void DeviceLinkingButton_Click(object sender, RoutedEventArgs e)
        {
            var userEmailWindow = new GetUserEmailInputWindow();

            var popupBackgroundDrawer = new Rectangle
            {
                Width = MainGrid.Width,
                Height = MainGrid.Height,
                Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(67, 70, 74)) { Opacity = 0.85 },
                Margin = new Thickness(0, 36, 0, 0)
            };

            if (currentSetting.LinkingStatus == DeviceLinkingStatus.WaitingForConfirmation)
            {
                userService.GetUserInfo();
                // The email dialog is not shown here; UserService_OnUserInfoReceived opens it once
                // the reply arrives and the device is still unlinked.
                shouldOpenEditMailAfterCheckingForConfirmation = true;
            }
            else if (currentSetting.LinkingStatus == DeviceLinkingStatus.Idle)
            {
                // Declared before the button delegates so they can capture it. It is assigned
                // before ShowDialog, so it is set by the time any click runs.
                Popup unlinkPopup = null;

                Button cancelButton = new Button() { Content = VelbelorResources.Button_Cancel };
                cancelButton.Click += delegate(object cancelSender, RoutedEventArgs cancelEventArgs)
                {
                    unlinkPopup.Close();
                };

                Button okButton = new Button() { Content = VelbelorResources.Button_OK };
                okButton.Click += delegate(object okSender, RoutedEventArgs okEnventArgs)
                {
                    // The unlink outcome arrives later through OnDeviceUnlinkResultReceived. If
                    // the request throws, the message is shown, and the popup closes either way.
                    try
                    {
                        userService.UnlinkTheDevice();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show("Cannot connect to server. " + exception.Message);
                    }

                    unlinkPopup.Close();
                };

                var buttons = new List<Button>() { okButton, cancelButton };

                unlinkPopup = new Popup(VelbelorResources.DeviceLinking_UnlinkTitle, VelbelorResources.DeviceLinking_UnlinkText, buttons, Popup.PopupTheme.Orange);

                unlinkPopup.ShowDialog();
            }
            else
            {
                // Uses the same overlay and refresh-after-dialog sequence as
                // UserService_OnUserInfoReceived.
                MainGrid.Children.Add(popupBackgroundDrawer);
                userEmailWindow.ShowDialog();

                IndicateDeviceLinkingStatus();
                MainGrid.Children.Remove(popupBackgroundDrawer);
            }
        }

        private void ContactUsButton_Click(object sender, RoutedEventArgs e)
        {
            var buttons = new List<Button>();

            // Declared first so each button's delegate can close the menu after it is created
            // below.
            PopupMenu menu = null;

            Helpers.SendAnalyticsEvent("Menu [contact us]");

            Button connectionProblemButton = new Button() { Content = VelbelorResources.Settings_ContactUs_ConnectionProblem };
            // Each option opens the support page with its own topic key, logs a matching analytics
            // event and closes the menu.
            connectionProblemButton.Click += delegate(object s, RoutedEventArgs ea)
            {
                Helpers.OpenSupportUrl("connection");
                Helpers.SendAnalyticsEvent("Menu [contact us][connection problem]");

                menu.Close();
            };
            buttons.Add(connectionProblemButton);

            Button speedProblemButton = new Button() { Content = VelbelorResources.Settings_ContactUs_Speed };
            speedProblemButton.Click += delegate(object s, RoutedEventArgs ea)
            {
                Helpers.OpenSupportUrl("speed");
                Helpers.SendAnalyticsEvent("Menu [contact us][speed problem]");

                menu.Close();
            };
            buttons.Add(speedProblemButton);

            Button somethingElseProblemButton = new Button() { Content = VelbelorResources.Settings_ContactUs_SomethingElse };
            somethingElseProblemButton.Click += delegate(object s, RoutedEventArgs ea)
            {
                Helpers.OpenSupportUrl("else");
                Helpers.SendAnalyticsEvent("Menu [contact us][something else]");

                menu.Close();
            };
            buttons.Add(somethingElseProblemButton);
            
            menu = new PopupMenu(buttons, VelbelorResources.Settings_ContactUs_Title);
            menu.ShowDialog();
        }

        private void FaqButton_Click(object sender, RoutedEventArgs e)
        {
            // The browser opens before the analytics event is sent; the button handlers below
            // follow the same order.
            Helpers.OpenUrl("http://support.vpnapp.example/hc/en-us");

            Helpers.SendAnalyticsEvent("Menu [FAQ]");
        }

        private void PrivacyButton_Click(object sender, RoutedEventArgs e)
        {
            Helpers.OpenUrl("https://www.vpnapp.example/privacy-policy.html");

            Helpers.SendAnalyticsEvent("Menu [About][Privacy Policy]");
        }

        private void HowVelbelorWorks_Click(object sender, RoutedEventArgs e)
        {
            Helpers.OpenUrl("https://www.vpnapp.example/transparency.html");

            Helpers.SendAnalyticsEvent("Menu [How Velbelor works]");
        }

        private void GoPremiumButton_Click(object sender, RoutedEventArgs e)
        {
            // The premium page gets the DeviceId from the current settings copy. This window is
            // hidden while the modal page is open and shown again once ShowDialog returns.
            var page = new PremiumPage();
            page.DeviceId = currentSetting.DeviceId;
            this.Hide();
            page.ShowDialog();
            this.Show();
        }
    }
}
