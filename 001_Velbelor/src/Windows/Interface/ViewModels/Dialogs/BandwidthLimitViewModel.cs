/*
 * Shows a dialog describing how much of a daily traffic limit has been used. A caller builds
 * navigation parameters carrying a BandwidthLimitState. On navigation that state picks the title,
 * text, brush, data-back flag and tracking notes the view binds to, and then a view event is
 * tracked and an event is published. The upgrade command closes the dialog and navigates to the
 * subscription view, tagged with the bandwidth source. DailyBandwidthService comes from Unity
 * property injection, so it is read only during navigation and never in the constructor.
 */
using System.Windows.Input;
using System.Windows.Media;
using NLog;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.Tracking;
using Velbelor.Windows.Services.Bandwidth;
using Foundation.Common;
using Prism.Commands;
using Prism.Events;
using Unity;
using System.Globalization;
using Prism.Regions;
using Velbelor.Windows.Interface.Views;

namespace Velbelor.Windows.Interface.ViewModels.Dialogs
{
    internal sealed partial class BandwidthLimitViewModel : DialogViewModelBase
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The three brushes are built once in the constructor; each state assigns one of them to
        /// Brush instead of allocating a new one.
        /// </summary>
        private readonly Brush _green;

        private readonly Brush _red;

        private readonly Brush _yellow;

        private Brush _brush;

        /// <summary>
        /// True only for the ReachedTotalLimit state; cleared on every navigation that carries a
        /// state.
        /// </summary>
        private bool _isDataBack;

        private string _text;

        private string _title;

        private IDailyBandwidthService _dailyBandwidthService;

        private readonly ICommand _upgradeNowCommand;

        /// <summary>
        /// Unity sets this through the [Dependency] attribute after construction, and it must be
        /// set before OnNavigatedTo reads TrafficLimit for the total-limit and 80-percent messages.
        /// </summary>
        [Dependency]
        internal IDailyBandwidthService DailyBandwidthService
        {
            get
            {
                return _dailyBandwidthService;
            }

            set
            {
                _dailyBandwidthService = value;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                SetProperty(ref _title, value, nameof(Title));
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                SetProperty(ref _text, value, nameof(Text));
            }
        }

        public Brush Brush
        {
            get
            {
                return _brush;
            }

            set
            {
                SetProperty(ref _brush, value, nameof(Brush));
            }
        }

        public bool IsDataBack
        {
            get
            {
                return _isDataBack;
            }

            set
            {
                SetProperty(ref _isDataBack, value, nameof(IsDataBack));
            }
        }

        public ICommand UpgradeNowCommand
        {
            get
            {
                return _upgradeNowCommand;
            }
        }


        /// <summary>
        /// Creates a navigation parameters using current bandwidth state.
        /// </summary>
        /// <param name="bandwidthState">Bandwidth state, which should be forwarded to the view model.</param>
        /// <returns>Navigation parameters with bandwidth state</returns>
        internal static NavigationParameters CreateNavigationParameters(
            BandwidthLimitState bandwidthState)
        {
            var navigationParameters = new NavigationParameters();


            // Stored under the same key that OnNavigatedTo reads, so the state reaches the view
            // model unchanged.
            navigationParameters.Add(BandwidthStateParameterKey, bandwidthState);

            return navigationParameters;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);


            // Without a state parameter, or with a state no case lists, Title, Text, Brush,
            // IsDataBack and Notes keep their previous values, and tracking still runs with
            // whatever Notes holds.
            if (navigationContext.Parameters.TryGetValue<BandwidthLimitState>(BandwidthStateParameterKey, out BandwidthLimitState bandwidthState))
            {
                // Reset first so a view model reused for another state does not keep true from an
                // earlier total-limit message.
                IsDataBack = false;
                switch (bandwidthState)
                {
                    // The limit is integer-divided by 1048576 before formatting, so fractions are
                    // dropped: a TrafficLimit of 1572864 shows as 1, and anything below 1048576
                    // shows as 0.
                    case BandwidthLimitState.ReachedTotalLimit: Title = VelbelorResources.Bandwidth_ConnectionRestoredTitle; Text = string.Format(CultureInfo.CurrentCulture, VelbelorResources.Bandwidth_ConnectionRestoredText, DailyBandwidthService.TrafficLimit / 1048576L, TrafficLimitUnit); Brush = _green; IsDataBack = true;
                        Notes = ConnectionRestoredNotes;
                        break;
                    case BandwidthLimitState.Reached50PercentLimit: Title = VelbelorResources.Bandwidth_Limit50ReachedTitle; Text = VelbelorResources.Bandwidth_Limit50ReachedText; Brush = _yellow;
                        Notes = Limit50ReachedNotes;
                        break;
                    case BandwidthLimitState.Reached80PercentLimit: Title = VelbelorResources.Bandwidth_Limit80ReachedTitle; Text = string.Format(CultureInfo.CurrentCulture, VelbelorResources.Bandwidth_Limit80ReachedText, DailyBandwidthService.TrafficLimit / 1048576L, TrafficLimitUnit); Brush = _yellow;
                        Notes = Limit80ReachedNotes;
                        break;
                    case BandwidthLimitState.Reached100PercentLimit: Title = VelbelorResources.Bandwidth_Limit100ReachedTitle; Text = VelbelorResources.Bandwidth_Limit100ReachedText; Brush = _red;
                        Notes = Limit100ReachedNotes;
                        break;
                }
            }

            // Runs after the switch, so the tracked Notes match the chosen state.
            TrackUIViewEvent(BandwidthViewName, Notes);
            EventAggregator.GetEvent<DGNHAFPHGDPOAOPFEFFCAGAKLMIHEBCNMIPD.NCKBECOHPHIBHGEKNDMGEHAHKIDLGJLONLJB>().Publish();
        }

        public BandwidthLimitViewModel()
        {
            _upgradeNowCommand = new DelegateCommand<UIEventDescription>(HandleUpgradeNowCommand);
            _green = new SolidColorBrush(Color.FromRgb(43, 227, 111));
            _yellow = new SolidColorBrush(Color.FromRgb(255, 175, 94));
            _red = new SolidColorBrush(Color.FromRgb(255, 94, 94));
        }

        private void HandleUpgradeNowCommand(UIEventDescription description)
        {
            _logger.Trace(UpgradeNowTraceMessage);
            TrackUIClickEvent(description);

            // The dialog is dismissed before navigating, so the subscription view opens with the
            // dialog already closed.
            DialogService.DismissDialog();

            var navigationParameters = new NavigationParameters();
            // Placement comes from the clicked element's description, and the source marks the
            // navigation as coming from the bandwidth dialog.
            navigationParameters.Add(PlacementParameterKey, description.Placement);
            navigationParameters.Add(SourceParameterKey, OLJFPLKPJBOICKOAGIIIJANKNOLGECBAOCME.KHFOOFGCFIKICBFJGNHNIIHPNKAHDJIKKBGO.Bandwidth);

            NavigateTo<SubscriptionView>(navigationParameters);
        }
    }
}
