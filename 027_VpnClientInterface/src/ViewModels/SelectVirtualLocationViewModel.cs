/*
 * Lets the user pick a virtual location from a list that can drill down from a location into its
 * sub-locations. Initialize loads the service's top-level list, subscribes to current-location
 * changes and syncs the list and the bound location code. A pick either opens the sub-locations,
 * sends non-premium users to the paywall for anything but the optimal location, or sets the
 * service's current location and returns to the main view. SelectedLocation is non-null only while
 * a sub-location list is shown, and GoBack uses that to step back up instead of leaving the view.
 */
namespace Velbelor.Windows.Interface.ViewModels {
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using Foundation.Annotations;
    using Common;
    using Foundation.Common;
    using Foundation.Common.Data;
    using Foundation.Vpn.Common;
    using Foundation.Vpn;
    using Prism.Commands;
    using Prism.Regions;
    using Services.Subscription;
    using Services.VirtualLocation;
    using Tracking;
    using Tracking.VL;
    using Views;
    using Unity;

    /// <summary>
    /// This view model manages the virtual location selection.
    /// </summary>
    internal sealed class SelectVirtualLocationViewModel : VelbelorViewModelBase {
        /// <summary>
        /// Length of the country prefix in sub-location codes. CompareVirtualLocations skips this
        /// many characters before testing for the optimal city suffix.
        /// </summary>
        private const int IsoCountryCodeLength = 2;
        /// <summary>
        /// This top-level code is the only one non-premium users can select. It is also the
        /// fallback for CurrentLocationCode when there is no current location.
        /// </summary>
        private const string OptimalLocationCode = "OP";
        /// <summary>
        /// Suffix that marks an optimal sub-location: for "NLOPT", the length is 5 &gt; 2 and
        /// Substring(2) is "OPT".
        /// </summary>
        private const string OptimalCityCode = "OPT";

        /// <summary>
        /// Wraps CompareVirtualLocations and is built once in the constructor. It is used only to
        /// order sub-location lists.
        /// </summary>
        private readonly IComparer<VpnLocation> _orderByCity;
        private ICollection<VpnLocation> _availableLocations;
        private VpnLocation _selectedLocation;
        private UserType _userType;
        private string _currentLocationCode;
        private string _windowTitle = VelbelorResources.SelectVl_Title;

        /// <summary> Constructor </summary>
        public SelectVirtualLocationViewModel() {
            _orderByCity = Comparer<VpnLocation>.Create(CompareVirtualLocations);
        }

        /// <summary> Caller for selecting a virtual location </summary>
        public ICommand SelectVirtualLocationCommand {
            get { return new DelegateCommand<UIEventDescription>(SelectVirtualLocation); }
        }

        /// <summary> Caller for navigating to subscription view </summary>
        public ICommand GoPremiumCommand {
            get { return new DelegateCommand<UIEventDescription>(ProcessGoPremium); }
        }

        /// <summary> Type of the current user </summary>
        public UserType UserType {
            get { return _userType; }
            set { SetProperty(ref _userType, value); }
        }

        /// <summary> Currently selected location (not VpnLocation.Current) </summary>
        public VpnLocation SelectedLocation {
            get { return _selectedLocation; }
            set { SetProperty(ref _selectedLocation, value); }
        }

        /// <summary> List of available virtual locations </summary>
        public ICollection<VpnLocation> AvailableLocations {
            get { return _availableLocations; }
            set { SetProperty(ref _availableLocations, value); }
        }

        /// <summary> Code of current virtual location in UI format for databinding purposes (e.g. US, UK, OP, NL...) </summary>
        public string CurrentLocationCode {
            get { return _currentLocationCode; }
            set { SetProperty(ref _currentLocationCode, value); }
        }

        /// <summary>
        /// Window title. It is usually country name but can be 'Select Virtual Location'
        /// if more than 1 location is available.
        /// </summary>
        /// <remarks>The title should be pre-localized before it is set</remarks>
        public string WindowTitle {
            get { return _windowTitle; }
            set { SetProperty(ref _windowTitle, value); }
        }

        /// <summary> Service for resolving countries. Property injection needed by tests. </summary>
        [Dependency]
        internal ICountryNameResolver CountryNameResolver { get; set; }

        /// <summary> Service for determining whether user is un/authenticated. Property injection needed by tests. </summary>
        [Dependency]
        internal IUserService UserService { get; set; }

        /// <inheritdoc />
        public override void Initialize() {
            base.Initialize();
            // SetVirtualLocation with showCities left false ignores its argument. It clears
            // SelectedLocation and restores the top-level list and default title.
            AvailableLocations = VirtualLocationService.AvailableLocations;
            // Keeps the list and the location code in step with the service whenever its current
            // location changes.
            VirtualLocationService.CurrentLocationChanged += VirtualLocationServiceOnCurrentLocationChanged;
            SetVirtualLocation(VirtualLocationService.CurrentLocation);
            SetCurrentLocation(VirtualLocationService.CurrentLocation);
        }

        /// <inheritdoc />
        public override void OnNavigatedTo(NavigationContext navigationContext) {
            Check.NotNull(navigationContext, "navigationContext");
            base.OnNavigatedTo(navigationContext);

            // The cast throws if the stored value is not a string.
            Notes = (string) navigationContext.Parameters["notes"];
            TrackUIViewEvent("Locations", Notes);
            // Refreshed on every navigation. SelectVirtualLocation and ProcessGoPremium use it to
            // decide whether to show the paywall.
            UserType = UserService.UserType;
        }

        /// <inheritdoc />
        protected override void GoBack(UIEventDescription description) {
            // A non-null SelectedLocation means a sub-location list is showing. Back then returns
            // to the top-level list and stays in this view; otherwise the base class handles it.
            if (SelectedLocation != null) {
                TrackUIClickEvent(description);
                SetVirtualLocation(VirtualLocationService.CurrentLocation);
            } else {
                base.GoBack(description);
            }
        }

        private void ProcessGoPremium(UIEventDescription description) {
            // Premium users get neither tracking nor navigation.
            if (UserType == UserType.Premium) {
                return;
            }

            TrackUIClickEvent(description);

            var navigationParameters = new NavigationParameters {
                {"notes", description.Placement},
                {"type", Enums.PaywallType.Location }
            };
            NavigateTo<SubscriptionView>(navigationParameters);
        }

        private void VirtualLocationServiceOnCurrentLocationChanged(object sender, ValueEventArgs<VpnLocation> e) {
            // A change from the service resets the view to the top-level list, even while the user
            // is browsing sub-locations.
            SetVirtualLocation(e.Value);
            SetCurrentLocation(e.Value);
        }

        private void SelectVirtualLocation(UIEventDescription description) {
            Check.NotNull(description, "description");

            // A parameter that is not a VpnLocation makes the command do nothing, including no
            // tracking.
            var parameter = description.Parameter as VpnLocation;
            if (parameter != null) {
                // The click's notes are replaced with the resolved name of the location before it
                // is tracked.
                description.Notes = CountryNameResolver.Resolve(parameter.ToString());

                TrackUIClickEvent(description);
                var tracking = DataContract.Create<IVirtualLocationSelected>();
                tracking.Location = parameter.Code;
                EventTracker.Track(tracking);

                // First, check whether the VL has sublocations
                if (parameter.SubLocations.Any()) {
                    // Show subset of virtual locations within selected location
                    SetVirtualLocation(parameter, true);
                } else {
                    // If the code is not OP and the user is not premium, show paywall
                    if (!string.Equals(parameter.Code, OptimalLocationCode, System.StringComparison.OrdinalIgnoreCase)
                        && UserType != UserType.Premium) {
                        // A separate paywall click is recorded, on top of the location click
                        // already tracked above.
                        var paywallDescription = new UIEventDescription {
                            Action = "Go Premium",
                            Placement = "Locations",
                            Notes = "Select VL"
                        };
                        TrackUIClickEvent(paywallDescription);

                        var navigationParameters = new NavigationParameters {
                            {"notes", paywallDescription.Placement},
                            {"type", Enums.PaywallType.Location }
                        };
                        NavigateTo<SubscriptionView>(navigationParameters);
                        return;
                    }

                    // Navigate to main view WITHOUT parameters
                    VirtualLocationService.CurrentLocation = parameter;
                    NavigateTo<MainView>("");
                }
            }
        }

        /// <summary>
        /// With showCities true and a non-null location, the list becomes that location's
        /// sub-locations sorted by _orderByCity, and the title becomes its resolved name. Otherwise
        /// the view returns to the top-level state.
        /// </summary>
        private void SetVirtualLocation(VpnLocation location, bool showCities = false) {
            if (showCities && location != null) {
                SelectedLocation = location;
                AvailableLocations =
                    location.SubLocations.OrderBy(x => x, _orderByCity)
                        .ToArray();
                WindowTitle = CountryNameResolver.Resolve(location.Code);
            } else {
                SelectedLocation = null;
                AvailableLocations = VirtualLocationService.AvailableLocations;
                WindowTitle = VelbelorResources.SelectVl_Title;
            }
        }

        private void SetCurrentLocation(VpnLocation location) {
            // A null location or a null code both fall back to "OP".
            CurrentLocationCode = location?.Code ?? OptimalLocationCode;
        }

        /// <summary>
        /// Codes that are equal ignoring case tie. A code whose part after the two-letter prefix is
        /// "OPT" sorts first. Shorter codes come before longer ones, e.g. "US" before "USNYC".
        /// Codes of equal length are ordered by resolved name, ignoring case. For example, "NLOPT"
        /// precedes "NLAMS" because of its suffix.
        /// </summary>
        private int CompareVirtualLocations(VpnLocation first, VpnLocation second) {
            // Compare codes first
            var firstCode = first.Code;
            var secondCode = second.Code;
            if (string.Equals(firstCode, secondCode, System.StringComparison.OrdinalIgnoreCase)) {
                return 0;
            }

            // OP first
            if (firstCode.Length > IsoCountryCodeLength && string.Equals(firstCode.Substring(IsoCountryCodeLength), OptimalCityCode, System.StringComparison.OrdinalIgnoreCase)) {
                return -1;
            }
            if (secondCode.Length > IsoCountryCodeLength && string.Equals(secondCode.Substring(IsoCountryCodeLength), OptimalCityCode, System.StringComparison.OrdinalIgnoreCase)) {
                return 1;
            }

            // Reached only when neither code carries the optimal suffix.
            if (firstCode.Length < secondCode.Length) {
                return -1;
            }
            if (firstCode.Length > secondCode.Length) {
                return 1;
            }

            // Names are resolved only for distinct, same-length codes, so the resolver is called
            // just in this final step.
            var firstName = CountryNameResolver.Resolve(firstCode);
            var secondName = CountryNameResolver.Resolve(secondCode);
            return string.Compare(firstName, secondName, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
