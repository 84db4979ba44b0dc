/*
 * Shows a bandwidth-limit notice whose title, text, accent brush and tracking note depend on a
 * limit state passed in navigation parameters. A caller builds those parameters with
 * CreateNavigationParameters, and OnNavigatedTo reads the state back under the same key and fills
 * the bound properties. It then records a view event and publishes OpenMainWindowEvent. The
 * upgrade command closes the dialog and opens the subscription view with the bandwidth paywall
 * type.
 */
namespace Velbelor.Windows.Interface.ViewModels.Dialogs {
    using System.Globalization;
    using System.Windows.Input;
    using System.Windows.Media;
    using Foundation.Annotations;
    using Common;
    using NLog;
    using Prism.Commands;
    using Prism.Regions;
    using Services.Bandwidth;
    using Tracking;
    using Views;
    using Unity;
    using Velbelor.Windows.Infrastructure.Events;

    /// <summary>
    /// View model for bandwidth limit dialog.
    /// </summary>
    internal sealed class BandwidthLimitDialogViewModel : DialogViewModel {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared by CreateNavigationParameters and OnNavigatedTo, so the state a caller stores is
        /// found again when the dialog opens.
        /// </summary>
        private const string BandwidthLimitStateKey = "BandwidthLimitState";
        /// <summary>
        /// Unit label passed as the second format argument, after the limit converted from bytes.
        /// </summary>
        private const string DataUnit = "Mb";

        /// <summary>
        /// The three brushes are built once in the constructor and handed to Brush by state:
        /// success for Limited, warning for the 50 and 80 percent states, error for the 100 percent
        /// state.
        /// </summary>
        private readonly Brush _errorColor;
        private readonly Brush _successColor;
        private readonly Brush _warningColor;

        private Brush _brush;
        private bool _isDataBack;
        private string _text;
        private string _title;

        /// <summary> Daily bandwidth service. Property injection needed by tests. </summary>
        [Dependency]
        internal IDailyBandwidthService DailyBandwidthService { get; set; }

        /// <summary> Constructor </summary>
        public BandwidthLimitDialogViewModel() {
            // The command passes the clicked element's description through, so its placement can
            // become the paywall's notes.
            UpgradeNowCommand = new DelegateCommand<UIEventDescription>(HandleUpgradeNowCommand);

            _successColor = new SolidColorBrush(Color.FromRgb(0x2B, 0xE3, 0x6F));
            _warningColor = new SolidColorBrush(Color.FromRgb(0xFF, 0xAF, 0x5E));
            _errorColor = new SolidColorBrush(Color.FromRgb(0xFF, 0x5E, 0x5E));
        }

        /// <summary> Notification title </summary>
        public string Title {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary> Notification text </summary>
        public string Text {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        /// <summary> Notification Brush </summary>
        public Brush Brush {
            get { return _brush; }
            set { SetProperty(ref _brush, value); }
        }

        /// <summary> Is data back? </summary>
        public bool IsDataBack {
            get { return _isDataBack; }
            set { SetProperty(ref _isDataBack, value); }
        }

        /// <summary> Command for upgrade now button. </summary>
        public ICommand UpgradeNowCommand { get; }

        /// <summary>
        /// Builds navigation parameters <see cref="NavigationParameters"/> for specific state <see cref="BandwidthLimitState"/>.
        /// </summary>
        /// <param name="state"> State for that navigation parameters are being built. </param>
        internal static NavigationParameters CreateNavigationParameters(BandwidthLimitState state) {
            var result = new NavigationParameters();
            result.Add(BandwidthLimitStateKey, state);
            return result;
        }

        /// <inheritdoc />
        public override void OnNavigatedTo(NavigationContext navigationContext) {
            base.OnNavigatedTo(navigationContext);

            BandwidthLimitState state;
            // If the key is absent, the bound properties and Notes keep their previous values, but
            // the view is still tracked and the main window event still fires. IsDataBack is
            // cleared first so that only the Limited case shows it as true.
            if (navigationContext.Parameters.TryGetValue(BandwidthLimitStateKey, out state)) {
                IsDataBack = false;
                switch (state) {
                    case BandwidthLimitState.Limited:
                        Title = VelbelorResources.Bandwidth_ConnectionRestoredTitle;
                        // The limit is divided by 1048576 to turn bytes into whole units, e.g.
                        // 524288000 / 1048576 = 500, shown with "Mb".
                        Text = string.Format(CultureInfo.CurrentCulture, VelbelorResources.Bandwidth_ConnectionRestoredText,
                            DailyBandwidthService.TrafficLimit/1048576, DataUnit); // traffic limit is in bytes
                        Brush = _successColor;
                        IsDataBack = true;
                        // Notes carries the percentage label that the view tracking call below
                        // sends along.
                        Notes = "0";
                        break;
                    case BandwidthLimitState.Reached50Limit:
                        Title = VelbelorResources.Bandwidth_Limit50ReachedTitle;
                        Text = VelbelorResources.Bandwidth_Limit50ReachedText;
                        Brush = _warningColor;
                        Notes = "50";
                        break;
                    case BandwidthLimitState.Reached80Limit:
                        Title = VelbelorResources.Bandwidth_Limit80ReachedTitle;
                        Text = string.Format(CultureInfo.CurrentCulture, VelbelorResources.Bandwidth_Limit80ReachedText,
                            DailyBandwidthService.TrafficLimit/1048576, DataUnit); // traffic limit is in bytes
                        Brush = _warningColor;
                        Notes = "80";
                        break;
                    case BandwidthLimitState.Reached100Limit:
                        Title = VelbelorResources.Bandwidth_Limit100ReachedTitle;
                        Text = VelbelorResources.Bandwidth_Limit100ReachedText;
                        Brush = _errorColor;
                        Notes = "100";
                        break;
                }
            }
            // This runs whether or not a state was found in the parameters.
            TrackUIViewEvent("Bandwidth Limit Dialog", Notes);
            EventAggregator.GetEvent<OpenMainWindowEvent>().Publish();
        }

        private void HandleUpgradeNowCommand(UIEventDescription description) {
            Logger.Trace("HandleUpgradeNowCommand");
            TrackUIClickEvent(description);

            // The dialog is dismissed before navigation starts.
            DialogService.DismissDialog();

            // SubscriptionViewModel.OnNavigatedTo reads these two keys and unboxes "type"
            // directly, so both must be present.
            var navigationParameters = new NavigationParameters {
                {"notes", description.Placement },
                {"type", Enums.PaywallType.Bandwidth }
            };
            NavigateTo<SubscriptionView>(navigationParameters);
        }
    }
}
