/*
 * Implements a settings panel as a WPF user control. On Loaded it reads the settings from a
 * SettingsService and uses them to pick the styles and commands of the premium and link buttons
 * and to set the on-demand checkbox; any later change to that checkbox is saved straight back.
 * Routed command handlers either open a fixed web page and report analytics, or place a dialog
 * control on a stack. The top of that stack is shown over an overlay canvas, and the settings
 * panel stays disabled until the stack is empty again. The handlers for the checkbox events are
 * attached only after the first load, so filling in the panel does not cause a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.ReportingEvents;
using Velbelor.Windows.Interface.Views.CustomControls.Link;
using Foundation.Vpn.VelbeLor.Settings;

namespace Velbelor.Windows.Interface.Views {

    /// <summary>
    /// Settings tab panel.
    /// </summary>
    public partial class SettingsControl
    {
        /// <summary>
        /// Analytics placement of this screen.
        /// </summary>
        public const string Placement = "Menu screen";


        /// <summary>
        /// Set in OnLoaded and used only for DragMove; it stays null until the control is loaded,
        /// or when no window hosts it.
        /// </summary>
        private Window window;

        /// <summary>
        /// Identifies the <see cref="Notes"/> dependency property.
        /// </summary>
        public DependencyProperty NotesProperty;

        /// <summary>
        /// Registered once for the type, because registering the same name for the same owner again
        /// would throw; every instance points NotesProperty at this one object.
        /// </summary>
        private static readonly DependencyProperty RegisteredNotesProperty = DependencyProperty.Register((char)(20260 ^ 20374) + "o" + (char)(3026 ^ 3086) + "es", typeof(string), typeof(SettingsControl));

        /// <summary>
        /// Command to open FAQ page.
        /// </summary>
        public readonly static ICommand FaqCommand = new RoutedCommand();

        /// <summary>
        /// Command to open privacy policy page.
        /// </summary>
        public readonly static ICommand PrivacyPolicyCommand = new RoutedCommand();

        /// <summary>
        /// Command to open Velbelor site.
        /// </summary>
        public readonly static ICommand HowVelbelorWorksCommand = new RoutedCommand();

        /// <summary>
        /// Command to show the email verification message.
        /// </summary>
        public readonly static ICommand CheckYourEmailCommand = new RoutedCommand();
        
        /// <summary>
        /// Command to show the sign out dialog.
        /// </summary>
        public readonly static ICommand SignOutCommand = new RoutedCommand();
        
        /// <summary>
        /// Command to show the sign in dialog.
        /// </summary>
        public readonly static ICommand SignInCommand = new RoutedCommand();

        /// <summary>
        /// Command to show a message dialog.
        /// </summary>
        public readonly static ICommand ShowDialogCommand = new RoutedCommand();

        /// <summary>
        /// Command to dismiss the topmost dialog.
        /// </summary>
        public readonly static ICommand DismissDialogCommand = new RoutedCommand();

        /// <summary>
        /// Created in the constructor and used both to load the settings into the panel and to save
        /// the checkbox state.
        /// </summary>
        private readonly SettingsService settingsService;

        /// <summary>
        /// Null until ReloadSettings first runs. SaveUiSettings changes this object and then saves
        /// the whole object back through the service.
        /// </summary>
        private Settings settings;

        /// <summary>
        /// Holds the open dialogs; the top entry is the one on screen, and an empty stack means the
        /// overlay is hidden and the panel is enabled.
        /// </summary>
        private readonly Stack<UserControl> DialogStack;

        #region Constructors/Destructors.

        /// <summary>
        /// Ctor. Initializes a new instance of the <see cref="SettingsControl"/> class.
        /// </summary>
        public SettingsControl()
        {
            // Assigned before InitializeComponent, so anything that reads or writes Notes while
            // the XAML is being built finds a property to use rather than null.
            NotesProperty = RegisteredNotesProperty;

            this.settingsService = new Foundation.Vpn.VelbeLor.Settings.SettingsService();

            this.DialogStack = new Stack<UserControl>();

            // Creates the named elements used below, such as OndemandCheckbox, LinkButton,
            // GoPremiumButton, DialogContentControl, OverlapCanvas and SettingsPanel.
            InitializeComponent();
            
            // Makes bindings in the markup resolve against this control's own members, such as
            // Notes and the static commands.
            this.DataContext = this;
        }

        #endregion

        /// <summary>
        /// Analytics notes attached to reported events.
        /// </summary>
        public string Notes
        {
            get
            {
                // Returns null when nothing has set Notes, because string has no other default
                // here.
                return (string)this.GetValue(NotesProperty);
            }

            set
            {
                // Stores the value in the dependency property system, so bindings and styles can
                // see the change.
                this.SetValue(NotesProperty, value);
            }
        }


        /// <summary>
        /// Handles execution of <see cref="FaqCommand"/> by opening FAQ page in a browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecuteFaqCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens a fixed web address through Helpers.OpenUrl; the address is built at run time
            // by joining single characters.
            Helpers.OpenUrl(((char)(5476 ^ 5534)) + 
                          "t" + 
                          (char)(10300 ^ 10422) + "ps:" + 
                          (char)(7496 ^ 7588) + "//" + 
                          (char)(14274 ^ 14380) + (char)(15514 ^ 15570) + 
                          "" + "s" + 
                          "u" + 
                          ((char)(7168 ^ 7231)) + 
                          (char)(17864 ^ 17792) + (char)(11376 ^ 11428) + 
                          "" + "." + 
                          "" + (char)(3100 ^ 3205) + 
                          (char)(6354 ^ 6480) + 
                          "" + (char)(15618 ^ 15686) + 
                          (char)(10144 ^ 10112) + (char)(4956 ^ 4876) + 
                          "" + (char)(16894 ^ 16778) + 
                          (char)(18088 ^ 18148) + 
                          "" + (char)(16624 ^ 16744) + 
                          "" + (char)(3606 ^ 3674) + 
                          (char)(20612 ^ 20505) + "" + 
                          (char)(5986 ^ 5885) + 
                          "" + (char)(6746 ^ 6650) + (char)(12498 ^ 12386) + "" + 
                          (char)(10614 ^ 10684) + 
                          "i" + (char)(17108 ^ 17157) + (char)(17394 ^ 17339) + (char)(14078 ^ 13986) + "/");
            // Reports a fixed analytics event name after the page has been asked to open.
            Helpers.SendAnalyticsEvent("" + ((char)(17100 ^ 17134)) + 
                                     (char)(18978 ^ 18918) + (char)(6856 ^ 6904) + 
                                     (char)(8196 ^ 8115) + (char)(6056 ^ 6168) + (char)(13910 ^ 13870) + "" + 
                                     "" + (char)(20590 ^ 20670) + 
                                     "" + "l" + 
                                     (char)(10152 ^ 10023) + "" + (char)(16090 ^ 16002) + 
                                     (char)(7360 ^ 7425) + 
                                     "" + (char)(5932 ^ 6009) + 
                                     (char)(7966 ^ 7881) + 
                                     (char)(9414 ^ 9466) + (char)(15240 ^ 15312) + (char)(19564 ^ 19483) + 
                                     (char)(16200 ^ 16146) + (char)(13540 ^ 13463) + 
                                     "" + (char)(11106 ^ 11074) + 
                                     (char)(21204 ^ 21166) + (char)(15512 ^ 15609));

            // The command parameter must be a UiEventDescription or null; any other type makes
            // this direct cast throw an InvalidCastException.
            GprHelpers.TrackUiClickEvent((UiEventDescription)e.Parameter);
        }

        /// <summary>
        /// Handles execution of <see cref="PrivacyPolicyCommand"/> by opening privacy policy in a browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutePrivacyPolicyCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens a second fixed web address in the browser, built the same way as the one in
            // the FAQ handler.
            Helpers.OpenUrl(((char)(15066 ^ 15006)) + "t" + (char)(13876 ^ 13998) + "" + 
                          "p" + ":" + 
                          (char)(15556 ^ 15464) + "" + (char)(9362 ^ 9431) + "" + 
                          "" + (char)(13268 ^ 13357) + (char)(9768 ^ 9828) + (char)(19026 ^ 18911) + "" + 
                          (char)(2180 ^ 2258) + 
                          "" + "e" + 
                          (char)(12410 ^ 12486) + (char)(8068 ^ 8196) + "." + 
                          "c" + (char)(18354 ^ 18262) + (char)(16096 ^ 16209) + "" + 
                          (char)(13776 ^ 13859) + (char)(10224 ^ 10269) + 
                          "" + (char)(5476 ^ 5567) + "o" + 
                          (char)(13954 ^ 13843) + "" + (char)(11660 ^ 11576) + "" + 
                          (char)(10970 ^ 11088) + "ct" + 
                          "" + (char)(10804 ^ 10923) + "" + 
                          (char)(9488 ^ 9583) + "l" + (char)(21308 ^ 21189) + 
                          (char)(15952 ^ 16069) + "" + (char)(14288 ^ 14167) + "" + (char)(16472 ^ 16364) + 
                          "" + (char)(9244 ^ 9270) + (char)(17688 ^ 17771) + 
                          (char)(10196 ^ 10112) + (char)(18482 ^ 18450) + (char)(21532 ^ 21508) + 
                          "c" + "y");
            // Sends the analytics event name for this link, separate from the click tracking
            // below.
            Helpers.SendAnalyticsEvent("" + (char)(9794 ^ 9831) + (char)(4414 ^ 4465) + (char)(17706 ^ 17613) + 
                                     (char)(5634 ^ 5574) + (char)(7166 ^ 7053) + (char)(2526 ^ 2467) + 
                                     " Pr" + (char)(19170 ^ 19073) + "a" + (char)(6530 ^ 6514) + (char)(21344 ^ 21294) +
                                     "" + "" + (char)(8548 ^ 8467) + (char)(10040 ^ 10008) + (char)(21220 ^ 21304) +
                                     "" + (char)(9602 ^ 9520) + 
                                     "" + (char)(8000 ^ 7882) + "" + 
                                     (char)(13940 ^ 13914) + 
                                     (char)(5460 ^ 5413) + (char)(16750 ^ 16654) + (char)(12412 ^ 12460) + 
                                     "li" + 
                                     (char)(5980 ^ 6072) + "y");

            // Same parameter rule as in the FAQ handler: a parameter of any type other than
            // UiEventDescription makes the cast throw.
            GprHelpers.TrackUiClickEvent((UiEventDescription)e.Parameter);
        }

        /// <summary>
        /// Handles execution of <see cref="HowVelbelorWorksCommand"/> by opening the how-it-works page in a browser.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutingHowVelbelorWorksCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens a third fixed web address, assembled character by character like the others.
            Helpers.OpenUrl("" + (char)(10840 ^ 10906) + (char)(18670 ^ 18754) + "t" + (char)(9360 ^ 9407) + (char)(15044 ^ 14925) + 
                          "p" + (char)(19240 ^ 19331) + (char)(14242 ^ 14139) + (char)(8236 ^ 8272) + 
                          (char)(11292 ^ 11214) + (char)(15800 ^ 15700) + 
                          "" + (char)(18480 ^ 18527) + (char)(19214 ^ 19252) + 
                          "." + 
                          (char)(11776 ^ 11718) + "" + (char)(7608 ^ 7718) + 
                          (char)(5476 ^ 5580) + (char)(13302 ^ 13221) + (char)(9156 ^ 9240) + 
                          "" + (char)(17330 ^ 17302) + "" + (char)(11606 ^ 11518) + "er" + 
                          "" + "" + (char)(4378 ^ 4488) + "" + (char)(3882 ^ 3945) + 
                          (char)(12856 ^ 12739) + 
                          (char)(12846 ^ 12893) + 
                          (char)(9010 ^ 8974) + "s" + (char)(16326 ^ 16375) + 
                          (char)(16870 ^ 16747) + (char)(8454 ^ 8424) + (char)(6676 ^ 6693) + "k" + 
                          "" + (char)(19518 ^ 19394) + (char)(3584 ^ 3659) + (char)(17712 ^ 17599) +
                          (char)(6496 ^ 6417) + (char)(11858 ^ 11817));
            // Sends a fixed analytics event name for this link.
            Helpers.SendAnalyticsEvent(((char)(16894 ^ 16920)) + 
                                     "" + (char)(11734 ^ 11781) + 
                                     (char)(8264 ^ 8187) + 
                                     (char)(14600 ^ 14567) + (char)(9818 ^ 9908) + 
                                     (char)(18020 ^ 18013) + (char)(16878 ^ 16979) + 
                                     "" + (char)(5416 ^ 5441) + (char)(13454 ^ 13531) + 
                                     "d" + (char)(14040 ^ 14100) + ":" + 
                                     "" + (char)(10208 ^ 10134) + ":" + (char)(15286 ^ 15314) + "" + 
                                     "" + "l" + 
                                     "i" + (char)(20420 ^ 20505) + 
                                     "" + (char)(16864 ^ 16982) + (char)(16252 ^ 16290) + 
                                     "pp" + "" + 
                                     "e" + (char)(4236 ^ 4343) + (char)(20550 ^ 20436) + (char)(7826 ^ 7878) + (char)(7096 ^ 7154) + 
                                     (char)(14390 ^ 14434) + (char)(16022 ^ 16125) + (char)(11442 ^ 11558) + "s");

            // Tracks the click with the description passed as the command parameter, under the
            // same cast rule as the other link handlers.
            GprHelpers.TrackUiClickEvent((UiEventDescription)e.Parameter);
        }

        /// <summary>
        /// Loads the app settings into the UI and subscribes to on-demand changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {     
            // Returns the window that contains this control, or null if there is none; the result
            // is kept for dragging the window.
            this.window = Window.GetWindow(this);

            // Get current settings.
            this.ReloadSettings();

            // Subscribed only after ReloadSettings has set IsChecked, so filling in the panel for
            // the first time does not save the settings again or report a click.
            this.OndemandCheckbox.Checked += this.OnDemandCheckChanged;
            // Unchecked needs its own handler, because WPF raises Checked and Unchecked as
            // separate events.
            this.OndemandCheckbox.Unchecked += this.OnDemandUncheckChanged;
        }
        
        /// <summary>
        /// Reloads the settings and updates the panel.
        /// </summary>
        public void ReloadSettings()
        {
            // Replaces the cached settings object each time, so later saves write the freshly
            // loaded values.
            this.settings = this.settingsService.LoadSettings();

            // Styles are applied before commands. Both steps read the same settings object, so the
            // button's look and its action always agree.
            this.UpdateSettingsPanelView(this.settings);
            // An unknown linking status makes this step throw, after the link button has already
            // been restyled.
            this.UpdateSettingsPanelCommands(this.settings);

            // On any reload after the first, the checkbox handlers are already attached: if the
            // loaded value differs from the box's current state, that handler runs, saves the
            // value and sends analytics.
            this.OndemandCheckbox.IsChecked = this.settings.OnDemand;
        }

        /// <summary>
        /// Handles OnDemand check change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDemandCheckChanged(object sender, RoutedEventArgs e)
        {
            // Saves first, so the stored OnDemand value matches the box before any analytics are
            // sent.
            this.SaveUiSettings();

            // Sends a fixed analytics event name for turning the option on.
            Helpers.SendAnalyticsEvent("" + ((char)(1948 ^ 1920)) + (char)(15266 ^ 15336) + "" + (char)(19006 ^ 18938) + 
                                     (char)(9162 ^ 9106) + (char)(5570 ^ 5656) + 
                                     "" + "" + (char)(8890 ^ 8989) + 
                                     "" + "" + "e" + (char)(10866 ^ 10979) + 
                                     (char)(17086 ^ 16982) + (char)(20208 ^ 20235) + 
                                     "" + (char)(4530 ^ 4575) + (char)(11090 ^ 11130) + "e" + 
                                     (char)(12424 ^ 12319) + (char)(10330 ^ 10287) + "" + 
                                     "c" + (char)(11632 ^ 11583) + 
                                     (char)(20946 ^ 20833) + "" + (char)(9500 ^ 9453) + 
                                     (char)(16608 ^ 16655) + (char)(12016 ^ 12047) + (char)(13702 ^ 13557));

            // The returned task is not awaited, so the handler finishes at once. The event carries
            // Placement, a fixed label, the current Notes and an empty final argument.
            GprHelpers.TrackEventAsync(new UiClickEvent(Placement, 
                                                        "" + "" + (char)(19272 ^ 19160) + 
                                                        (char)(6370 ^ 6437) + 
                                                        (char)(12886 ^ 12790) + (char)(12814 ^ 12788) + (char)(4562 ^ 4505) +
                                                        "o" + (char)(3092 ^ 3061) + "De" + 
                                                        (char)(12338 ^ 12277) + (char)(14528 ^ 14627) + (char)(3224 ^ 3263), this.Notes, string.Empty));
        }

        /// <summary>
        /// Handles OnDemand uncheck change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDemandUncheckChanged(object sender, RoutedEventArgs e)
        {
            // Same save as in the checked handler; SaveUiSettings reads the box itself, so both
            // handlers store whatever state it now shows.
            this.SaveUiSettings();

            // Sends a fixed analytics event name for turning the option off, which differs from
            // the one in the checked handler.
            Helpers.SendAnalyticsEvent("" + "" + 
                                     "l" + "" + "i" + "" + (char)(4026 ^ 3917) + "k" + 
                                     "" + (char)(16714 ^ 16780) + "a" + "," + 
                                     (char)(7466 ^ 7363) + 
                                     (char)(11100 ^ 11146) + "o" + 
                                     (char)(7570 ^ 7644) + (char)(13180 ^ 13272) + "D" + 
                                     "" + "e" + 
                                     (char)(3948 ^ 3881) + (char)(4992 ^ 4931) + 
                                     "" + "" + (char)(16740 ^ 16842) + 
                                     (char)(5214 ^ 5246) + (char)(16556 ^ 16435) + (char)(3626 ^ 3544) + (char)(12076 ^ 11977) +
                                     "" + (char)(5160 ^ 5115) + (char)(7766 ^ 7786) + 
                                     (char)(17976 ^ 18065));

            // Builds the same click event, with the same label, as the checked handler, so only
            // the SendAnalyticsEvent name above tells on and off apart.
            GprHelpers.TrackEventAsync(new UiClickEvent(Placement, 
                                                        "" + "" + (char)(19272 ^ 19160) + 
                                                        (char)(6370 ^ 6437) + 
                                                        (char)(12886 ^ 12790) + (char)(12814 ^ 12788) + (char)(4562 ^ 4505) +
                                                        "o" + (char)(3092 ^ 3061) + "De" + 
                                                        (char)(12338 ^ 12277) + (char)(14528 ^ 14627) + (char)(3224 ^ 3263), this.Notes, string.Empty));
        }

        /// <summary>
        /// Saves the UI state into the current <see cref="Settings"/>.
        /// </summary>
        private void SaveUiSettings()
        {
            // IsChecked is nullable; an indeterminate box (null) is stored as false.
            this.settings.OnDemand = this.OndemandCheckbox.IsChecked ?? false;
            // Persists the whole cached settings object, not only the OnDemand flag.
            this.settingsService.SaveSettings(this.settings);
        }

        /// <summary>
        /// Handles left click down for moving window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecutingLeftClickDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the mouse event as handled, so it is not passed on to other handlers as a
            // normal click.
            e.Handled = true;
            // DragMove lets the user drag the window while the left button stays down. It is
            // skipped when the control has no hosting window.
            this.window?.DragMove();
        }

        /// <summary>
        /// Specifies UI presentation depending on plan.
        /// </summary>
        /// <param name="settings">Application settings that contains info about current plan.</param>
        private void UpdateSettingsPanelView(Settings settings)
        {
            // Chooses one of two style resource keys, depending on whether the plan is premium;
            // both keys are built at run time from characters.
            string premiumButtonStyleResource = settings.IsPremium
                                                ? (char)(8512 ^ 8576) + "" + 
                                                  (char)(11768 ^ 11850) + (char)(3784 ^ 3726) + (char)(7606 ^ 7643) + "" + (char)(16206 ^ 16326) + 
                                                  (char)(20012 ^ 20107) + 
                                                  "" + (char)(11728 ^ 11832) + (char)(17270 ^ 17187) + (char)(7330 ^ 7310) + 
                                                  "" + (char)(16320 ^ 16239) + "" + "" + (char)(19850 ^ 19755) +
                                                  (char)(3532 ^ 3621) + 
                                                  "" + "m" + (char)(14260 ^ 14155) + "" + (char)(10752 ^ 10782) + (char)(16612 ^ 16570) + 
                                                  (char)(6138 ^ 6161) + 
                                                  "" + (char)(10676 ^ 10741) + (char)(19904 ^ 19827) + (char)(13908 ^ 13818) + 
                                                  (char)(4286 ^ 4332) + (char)(19958 ^ 19916) + (char)(5432 ^ 5369) +
                                                  "" + (char)(2608 ^ 2505) + (char)(15414 ^ 15521) + 
                                                  ((char)(12694 ^ 12706)) + (char)(21192 ^ 21168) + ((char)(9258 ^ 9321)) + (char)(17326 ^ 17408) + (char)(13556 ^ 13633) +
                                                  "e" + (char)(16196 ^ 16084) + (char)(4016 ^ 3955) + 
                                                  "t" + "o" + (char)(16834 ^ 16925) + 
                                                  (char)(6580 ^ 6554) + 
                                                  "" + (char)(15054 ^ 15136)
                                                : "" + (char)(20488 ^ 20522) + (char)(14596 ^ 14516) + 
                                                  (char)(17598 ^ 17695) + (char)(5986 ^ 6051) + 
                                                   "" + (char)(5910 ^ 6022) + (char)(17146 ^ 17228) + "t";
            // FindResource throws if the key is not found in the resources this element can reach;
            // the result is cast to Style.
            this.GoPremiumButton.Style = (Style)this.FindResource(premiumButtonStyleResource);

            // The linking status decides both the link button's style here and its command in
            // UpdateSettingsPanelCommands.
            var status = settings.LinkingStatus;
            string linkButtonStyleResource = GetLinkButtonStyleResource(status);
            // Uses the same FindResource lookup as the premium button, so a style key missing from
            // the resources throws here too.
            this.LinkButton.Style = (Style)this.FindResource(linkButtonStyleResource);
            // The button text is the stored email address, whatever the linking status.
            this.LinkButton.Content = settings.UserEmailAddress;
        }

        /// <summary>
        /// Gets the link button style resource key for the specified linking status.
        /// </summary>
        /// <param name="status">Device linking status.</param>
        private static string GetLinkButtonStyleResource(Foundation.Vpn.VelbeLor.DeviceLinkingStatus status)
        {
            // Maps the three known statuses to style keys; for example, Verified gives
            // "VerifiedLinkButtonStyle". Any other value throws, naming the parameter and its
            // value.
            switch (status)
            {
                case Foundation.Vpn.VelbeLor.DeviceLinkingStatus.Unlinked:
                    return "UnlinkedLinkButtonStyle";
                case Foundation.Vpn.VelbeLor.DeviceLinkingStatus.Unverified:
                    return "UnverifiedLinkButtonStyle";
                case Foundation.Vpn.VelbeLor.DeviceLinkingStatus.Verified:
                    return "VerifiedLinkButtonStyle";
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }

        /// <summary>
        /// Sets the panel commands depending on plan and linking status.
        /// </summary>
        /// <param name="settings">Application settings.</param>
        private void UpdateSettingsPanelCommands(Settings settings)
        {
            var isPremium = settings.IsPremium;
            // Premium users get no command, so clicking the button does nothing; everyone else
            // gets the main window's subscription command.
            this.GoPremiumButton.Command = isPremium ? null : MainWindow.ShowSubscriptionControlCommand;
            // The description copies Notes as it is at this call; a later change to Notes takes
            // effect only after the next reload.
            this.GoPremiumButton.CommandParameter = isPremium ? null : new
                                                              UiEventDescription()
                                                              {
                                                                  Action = "click",
                                                                  Notes = this.Notes,
                                                                  Placement = Placement,
                                                              };

            // Each status gets one command: Unlinked signs in, Unverified shows the email check,
            // and Verified signs out. Any other value throws.
            switch (settings.LinkingStatus)
            {
                case Foundation.Vpn.VelbeLor.DeviceLinkingStatus.Unlinked:
                    this.LinkButton.Command = SignInCommand;
                    break;
                case Foundation.Vpn.VelbeLor.DeviceLinkingStatus.Unverified:
                    this.LinkButton.Command = CheckYourEmailCommand;
                    break;
                case Foundation.Vpn.VelbeLor.DeviceLinkingStatus.Verified:
                    this.LinkButton.Command = SignOutCommand;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Execute <see cref="CheckYourEmailCommand"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ExecuteCheckYourEmailCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Get current settings.
            this.ReloadSettings();

            // The handler awaits this task, so the dialog opens only after tracking completes. If
            // the task faults, the exception leaves this async void handler and no dialog is
            // shown.
            await GprHelpers.TrackEventAsync(new UiClickEvent(Placement, (char)(21380 ^ 21328) + "hec" + (char)(3436 ^ 3537) + (char)(20404 ^ 20304), null, null));
            // Records that a screen was viewed, under a fixed screen name with no notes.
            GprHelpers.TrackUiViewEvent("C"+ (char)(6228 ^ 6141) + "e" + 
                                        (char)(12250 ^ 12194) + (char)(13980 ^ 13874) + (char)(11078 ^ 11052) + 
                                        (char)(2126 ^ 2051) + "e" + (char)(16270 ^ 16315) + 
                                        "i" + "ico" + "ti" + (char)(14088 ^ 13964) + "C" + 
                                        (char)(16990 ^ 17013) + "t" + (char)(13028 ^ 12908) + (char)(3418 ^ 3483) + 
                                        (char)(8608 ^ 8562) + "o", null);

            // Show message in dialog.
            string email = this.settings.UserEmailAddress;
            // Takes the email from the settings just reloaded, so the dialog shows the current
            // stored address.
            var control = new EmailVerificationControl() { Email = email };
            // Pushes the dialog above any dialogs already open.
            this.ShowDialog(control);
        }

        /// <summary>
        /// Execute <see cref="SignInCommand"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ExecuteSignInCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Unlike the email and sign-out handlers, this one does not reload the settings, since
            // the sign-in dialog is not given any stored values.
            await GprHelpers.TrackEventAsync(new UiClickEvent(Placement, (char)(11066 ^ 11100) + 
                                                             "i" + "ck", null, null));
            // Sends the view event for the sign-in screen, under a fixed name.
            GprHelpers.TrackUiViewEvent("" + (char)(19526 ^ 19606) + (char)(15556 ^ 15566) + (char)(13722 ^ 13646) + "nk" + 
                                        "" + 
                                        (char)(9506 ^ 9484) + (char)(6870 ^ 6796) + (char)(16826 ^ 16755) + 
                                        (char)(18434 ^ 18392) + (char)(18008 ^ 17928) + 
                                        (char)(15160 ^ 15252) + "" + (char)(3414 ^ 3445) + (char)(8182 ^ 8233) + 
                                        (char)(5706 ^ 5661) + (char)(16218 ^ 16271) + "n", null);

            // The new sign-in control goes on top of any dialogs already open and covers the
            // panel.
            var control = new SignInControl();
            this.ShowDialog(control);
        }

        /// <summary>
        /// Execute <see cref="SignOutCommand"/>.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ExecuteSignOutCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Get current settings.
            this.ReloadSettings();

            // Awaited like the tracking in the email handler, so the sign-out dialog waits for it
            // to complete.
            await GprHelpers.TrackEventAsync(new UiClickEvent(Placement, "sig" + "" + "n" + (char)(20182 ^ 20149) + 
                                                             (char)(15264 ^ 15189) + "" + 
                                                             "" + (char)(10918 ^ 10838) + "il" + (char)(20504 ^ 20563) + (char)(14244 ^ 14316) +
                                                             "" + "" + "Clic" + (char)(14134 ^ 14086) + 
                                                             (char)(13350 ^ 13393) + (char)(9232 ^ 9269), null, null));
            // Records that the sign-out screen was viewed, under a fixed name.
            GprHelpers.TrackUiViewEvent("ScreenO" + (char)(8956 ^ 8872) + (char)(16984 ^ 16938) + "A"+ 
                                        (char)(19512 ^ 19606) + (char)(6026 ^ 6081) + (char)(3884 ^ 3897) + 
                                        (char)(2458 ^ 2490) + (char)(19340 ^ 19305), null);

            // Read after the reload at the top of this handler, so the dialog shows the stored
            // address rather than an older cached one.
            var email = this.settings.UserEmailAddress;
            var control = new SignOutControl() { Email = email };
            // Opens the sign-out dialog on top of the stack.
            this.ShowDialog(control);
        }

        /// <summary>
        /// Shows dialog on top of the current ones.
        /// </summary>
        /// <param name="control">Contains content of dialog window.</param>
        private void ShowDialog(UserControl control)
        {this.DialogStack.Push(control);
            // The control pushed just before this line becomes the visible content; dialogs under
            // it stay on the stack and show again when it is dismissed.
            this.DialogContentControl.Content = control;

            // The overlay covers the panel, and the panel is disabled, so the user can work only
            // with the dialog.
            this.OverlapCanvas.Visibility = Visibility.Visible;
            this.SettingsPanel.IsEnabled = false;
        }

        /// <summary>
        /// Replaces the topmost dialog.
        /// </summary>
        /// <param name="control">Contains content of dialog window.</param>
        private void ReplaceDialog(UserControl control)
        {
            // On an empty stack nothing is removed, so this behaves just like ShowDialog.
            if (this.DialogStack.Any())
            {
                this.DialogStack.Pop();
            }

            // Example: with dialogs [A, B] open, replacing with C leaves [A, C], and dismissing C
            // then shows A.
            this.DialogStack.Push(control);
            this.DialogContentControl.Content = control;

            // Sets the same overlay and disabled panel as ShowDialog, since at least one dialog is
            // now open.
            this.OverlapCanvas.Visibility = Visibility.Visible;
            this.SettingsPanel.IsEnabled = false;
        }
        
        /// <summary>
        /// Dismisses the topmost dialog.
        /// </summary>
        private void DismissModalDialog()
        {
            // Requires at least one open dialog; popping an empty stack throws
            // InvalidOperationException.
            this.DialogStack.Pop();

            // Example: with [A, B], popping B leaves A, which is shown while the overlay stays.
            // With [A] alone, the stack is empty, so the content is cleared, the overlay hidden
            // and the panel enabled.
            var isDismissed = !this.DialogStack.Any();
            this.DialogContentControl.Content = isDismissed ? null : this.DialogStack.Peek();
            this.OverlapCanvas.Visibility = isDismissed ? Visibility.Collapsed : Visibility.Visible;
            this.SettingsPanel.IsEnabled = isDismissed;
        }


        /// <summary>
        /// Handle dismiss dialog command.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DismissDialogCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Send analytics.
            var description = e.Parameter as UiEventDescription;
            // A parameter of any other type, or null, skips analytics, but the dialog is still
            // dismissed.
            if (description != null)
            {
                GprHelpers.TrackUiClickEvent((UiEventDescription)description);
            }

            // Dismisses the top dialog whether or not analytics were sent, so every use of this
            // command must have a dialog open.
            this.DismissModalDialog();
        }

        /// <summary>
        /// Shows a message dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowDialogCommand_InExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter must be a MessageControlParams; any other value makes this cast throw
            // before a dialog is created.
            var parameters = (MessageControlParams)e.Parameter;
            var control = new MessageControl(parameters);

            // The Replace flag decides whether the message takes the place of the current top
            // dialog or is stacked above it.
            if (parameters.Replace)
            {
                this.ReplaceDialog(control);
            }
            else
            {
                this.ShowDialog(control);
            }
        }
    }

}
