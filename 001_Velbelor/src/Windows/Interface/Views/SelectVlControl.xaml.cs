using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Velbelor.Windows.Interface.Common;
using Velbelor.Windows.Interface.ReportingEvents;
using Foundation.Vpn.VelbeLor.Settings;
using Foundation.Vpn.Hydra;
using Foundation.Vpn.VpnSdk;

namespace Velbelor.Windows.Interface.Views
{
    /// <summary>
    /// Interaction logic for SelectVlControl.xaml
    /// </summary>
    public partial class SelectVlControl
    {
        /// <summary>
        /// Gets or sets the current locations.
        /// </summary>
        /// <value>
        /// The current locations.
        /// </value>
        public ObservableCollection<HydraVirtualLocation> CurrentLocations
        {
            get { return (ObservableCollection<HydraVirtualLocation>) GetValue(CurrentLocationsProperty); }
            set { SetValue(CurrentLocationsProperty, value); }
        }

        private Window _window;
        private bool _isPremium;
        private readonly Stack<ObservableCollection<HydraVirtualLocation>> _levelList;
        private readonly Stack<HydraVirtualLocation> _currentLevelList;

        /// <summary>
        /// Gets or sets the current location.
        /// </summary>
        /// <value>
        /// The current location.
        /// </value>
        public HydraVirtualLocation CurrentLocation
        {
            get { return (HydraVirtualLocation) GetValue(CurrentLocationProperty); }
            set { SetValue(CurrentLocationProperty, value); }
        }

        /// <summary>
        /// Gets the current location title.
        /// </summary>
        /// <value>
        /// The current location title.
        /// </value>
        public string CurrentLocationTitle
        {
            get
            {
                if(CurrentLocation == null)
                    return VelbelorResources.SelectVl_SelectVirtualLocation;

                // The title is inserted into a localized format string from the resources.
                return string.Format(VelbelorResources.SelectVl_LocationFormat, CurrentLocation.Title);
            }
        }

        /// <summary>
        /// Gets the current location icon.
        /// </summary>
        /// <value>
        /// The current location icon.
        /// </value>
        public string CurrentLocationIcon
        {
            get
            {
                if (CurrentLocation == null)
                    return AssetsHelpers.GetResourcePath("Flag-Icon_World.png").OriginalString;
                // Builds the flag file name from the country, e.g. Country "de" gives
                // "de-flag-sq.png".
                return AssetsHelpers.GetResourcePath(string.Format("{0}-flag-sq.png", CurrentLocation.Country)).OriginalString;
            }
        }

        /// <summary>
        /// The notes property.
        /// </summary>
        public DependencyProperty NotesProperty;

        private static readonly DependencyProperty RegisteredNotesProperty =
            DependencyProperty.Register("Notes", typeof (string), typeof (SelectVlControl));

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>
        /// The notes.
        /// </value>
        public string Notes
        {
            get { return (string) GetValue(NotesProperty); }
            set { SetValue(NotesProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectVlControl" /> class.
        /// </summary>
        public SelectVlControl()
        {
            // Registered once for the type and exposed through each instance.
            NotesProperty = RegisteredNotesProperty;

            _levelList = new Stack<ObservableCollection<HydraVirtualLocation>>();
            _currentLevelList = new Stack<HydraVirtualLocation>();

            InitializeComponent();
            // Bindings in the XAML resolve against this control's own properties.
            DataContext = this;
        }

        private void OnBackCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The direct cast requires the Back command parameter to be a UiEventDescription.
            GprHelpers.TrackUiClickEvent((UiEventDescription) e.Parameter);
            BackLocation();
        }

        /// <summary>
        /// Backs the location.
        /// </summary>
        private void BackLocation()
        {
            // A null CurrentLocation marks the top level, with no parent to return to.
            if (CurrentLocation == null)
            {
                //Back on level 0, cancel
                MainWindow.ShowMainControlCommand.Execute(null);
                return;
            }

            //Back to one level up
            CurrentLocation = _currentLevelList.Pop();
            CurrentLocations = _levelList.Pop();
        }

        private void OnSelectCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            //If the user does not have a premium, take him to the sign up page.
            if (!_isPremium)
            {
                // Non-premium users get a fresh event for the subscription page, and e.Parameter
                // is never read, so it can be any value on this path.
                var eventDescription = new UiEventDescription
                {
                    Action = UiClickEvent.SelectVl,
                    Placement = ReportingKeys.VPNLocationsScreen,
                    Notes = ReportingKeys.VPNLocationsScreen,
                    ProductSku = string.Empty
                };
                MainWindow.ShowSubscriptionControlCommand.Execute(eventDescription);
                return;
            }

            //Get the selected location.
            var uiEvent = (UiEventDescription) e.Parameter;
            var location = uiEvent.Parameter as HydraVirtualLocation;

            // Selections whose payload is not a HydraVirtualLocation are ignored without tracking
            // or navigation.
            if (location == null)
                return;

            // Builds the analytics note from the parent and the picked title, e.g. "Europe :
            // Germany". At the top level it is just "Germany".
            string currentLocationHistory = CurrentLocation == null ? string.Empty : CurrentLocation.Title + " : ";
            currentLocationHistory += location.Title;

            uiEvent.Notes = currentLocationHistory;

            //Tracking
            GprHelpers.TrackUiClickEvent(uiEvent);

            //Close selection and sent new location to selector
            MainWindow.ShowMainControlCommand.Execute(null);
            // The new location is assigned only after the main view has been shown and the click
            // tracked.
            ServiceProvider.VpnManager.CurrentVirtualLocation = location;

            // Unwinds one level per pass until the top level is reached, so the screen opens at
            // the top next time. The loop stops while CurrentLocation is null, so BackLocation
            // never runs its top-level branch here and the main view is not shown a second time.
            while (CurrentLocation != null)
            {
                BackLocation();
            }
        }

        /// <summary>
        /// Called when [loaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _window = Window.GetWindow(this);
            var settings = new SettingsService().LoadSettings();
            // Premium status is read once per Loaded event. A plan change made while this screen
            // stays loaded is not seen until it loads again.
            _isPremium = settings.IsPremium;
        }

        /// <summary>
        /// Called when [mouse left button down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the event handled so routed handlers further up do not also respond to this
            // press.
            e.Handled = true;
            // _window stays null until Loaded runs, and the null-conditional call makes a press
            // before then do nothing.
            _window?.DragMove();
        }

        /// <summary>
        /// The back command
        /// </summary>
        public static ICommand BackCommand = new RoutedCommand();

        /// <summary>
        /// The select command
        /// </summary>
        public static ICommand SelectCommand = new RoutedCommand();

        /// <summary>
        /// The current locations property
        /// </summary>
        public static readonly DependencyProperty CurrentLocationsProperty =
            DependencyProperty.Register("CurrentLocations", typeof (ObservableCollection<HydraVirtualLocation>),
                typeof (SelectVlControl));

        /// <summary>
        /// The current location property
        /// </summary>
        public static readonly DependencyProperty CurrentLocationProperty =
            DependencyProperty.Register("CurrentLocation", typeof (HydraVirtualLocation), typeof (SelectVlControl));
    }
}
