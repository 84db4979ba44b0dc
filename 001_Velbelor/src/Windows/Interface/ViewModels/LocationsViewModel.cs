namespace Velbelor.Windows.Interface.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Input;
  using JetBrains.Annotations;
  using Unity;
  using Prism.Commands;
  using Prism.Regions;
  using Views;
  using Foundation.Common;
  using Foundation.Common.Data;
  using Foundation.Vpn.Common;
  using Settings;
  using Services.Subscription;
  using Services.VirtualLocation;
  using Tracking;
  using Tracking.VL;

  internal sealed class LocationsViewModel : VelbelorViewModelBase
  {
    /// <summary>
    /// Comparer of locations that divides them into normal and extra
    /// locations.
    /// </summary>
    private readonly IComparer<VpnLocation> locationsComparer;

    private ICollection<VpnLocation> availableLocations;

    private VpnLocation selectedLocation;

    private UserType userType;

    private string currentLocationCode;

    public LocationsViewModel()
    {
      // Orders sub-locations: codes whose text after the first two characters is "sx" come first,
      // then shorter codes before longer ones, then by resolved country name ignoring case. Equal
      // codes compare as 0 regardless of case.
      this.locationsComparer = Comparer<VpnLocation>.Create(
        (a, b) =>
          {
            if (String.Equals(a.Code, b.Code, StringComparison.OrdinalIgnoreCase))
              return 0;

            // The "sx" check runs on a before b, so when both codes end in "sx" the result is -1
            // both ways and their relative order depends on how the sort pairs them.
            if (a.Code.Length > 2 && String.Equals(
              a.Code.Substring(2), "sx", StringComparison.OrdinalIgnoreCase))
              return -1;

            if (b.Code.Length > 2 && String.Equals(b.Code.Substring(2), "sx", StringComparison.OrdinalIgnoreCase))
              return 1;

            // Shorter codes sort first, so a two-letter code such as "de" precedes "dexy" before
            // names are considered.
            if (a.Code.Length < b.Code.Length)
              return -1;
            if (a.Code.Length > b.Code.Length)
              return 1;
            // Resolves country names on every comparison, so CountryNameResolver must be injected
            // before any sub-location list is sorted.
            return String.Compare(
              this.CountryNameResolver.Resolve(a.Code),
              this.CountryNameResolver.Resolve(b.Code),
              StringComparison.OrdinalIgnoreCase);
          });
    }

    #region properties

    /// <summary>
    /// Command to select virtual location.
    /// </summary>
    [NotNull]
    public ICommand SelectVirtualLocationCommand
    {
      // A new command is created on each read, so bindings that read the property twice get
      // different instances.
      get
      {
        return new DelegateCommand<UIEventDescription>(
          this.SelectLocation);
      }
    }

    /// <summary>
    /// Command to go to Premium membership view.
    /// </summary>
    [NotNull]
    public ICommand GoPremiumCommand
    {
      get
      {
        return new DelegateCommand<UIEventDescription>(
          this.GoPremium);
      }
    }

    /// <summary>
    /// Gets or sets type of currently logged in user.
    /// This property is requested in order to set premium
    /// buttons appearance.
    /// </summary>
    [UsedImplicitly]
    public UserType UserType
    {
      get
      {
        return this.userType;
      }
      set
      {
        this.SetProperty(ref this.userType, value, nameof(this.UserType));
      }
    }

    /// <summary>
    /// Gets or sets currently selected virtual location.
    /// </summary>
    [UsedImplicitly]
    public VpnLocation SelectedLocation
    {
      get
      {
        return this.selectedLocation;
      }
      set
      {
        this.SetProperty(
          ref this.selectedLocation, value, nameof(this.SelectedLocation));
      }
    }

    /// <summary>
    /// Gets or sets collection of available locations.
    /// </summary>
    [UsedImplicitly]
    public ICollection<VpnLocation> AvailableLocations
    {
      get
      {
        return this.availableLocations;
      }
      set
      {
        this.SetProperty(
          ref this.availableLocations, value, nameof(this.AvailableLocations));
      }
    }

    /// <summary>
    /// Gets or sets code of current selected location.
    /// </summary>
    [UsedImplicitly]
    public string CurrentLocationCode
    {
      get
      {
        return this.currentLocationCode;
      }
      set
      {
        this.SetProperty(
          ref this.currentLocationCode,
          value,
          nameof(this.CurrentLocationCode));
      }
    }

    /// <summary>
    /// Gets or sets reference to country name resolver.
    /// </summary>
    [Dependency]
    internal ICountryNameResolver CountryNameResolver { get; set; }

    /// <summary>
    /// Gets or sets reference to user service.
    /// </summary>
    [Dependency]
    internal IUserService UserService { get; set; }
    #endregion

    #region methods

    /// <summary>
    /// Performs initialization logic when view model is 
    /// created.
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();
      this.AvailableLocations = this.VirtualLocationService.AvailableLocations;
      // Subscribes before reading the current location so later changes from the service also
      // refresh this view. The handler is never removed here.
      this.VirtualLocationService.CurrentLocationChanged += this.OnCurLocationCodeChanged;
      this.SetCurrentLocation(this.VirtualLocationService.CurrentLocation);
      this.UpdateCurLocationCode(this.VirtualLocationService.CurrentLocation);
    }

    /// <summary>
    /// Performs initialization logic when view model is
    /// navigated to view.
    /// </summary>
    /// <param name="navigationContext">Navigation data.</param>
    public override void OnNavigatedTo(NavigationContext navigationContext)
    {
      if (navigationContext == null)
        throw new ArgumentNullException(nameof(navigationContext));

      base.OnNavigatedTo(navigationContext);
      // Throws InvalidCastException if "placement" holds a non-string; a missing key gives null,
      // which is stored as is.
      this.Notes = (string)navigationContext.Parameters["placement"];
      this.TrackUIViewEvent(VilistTrackingPlacement, this.Notes);
      // Refreshed on each navigation so premium buttons reflect the user's type after a possible
      // upgrade.
      this.UserType = this.UserService.UserType;
    }

    /// <summary>
    /// Selects Virtual Location.
    /// </summary>
    /// <param name="param">Command parameter.</param>
    protected override void GoBack(UIEventDescription param)
    {
      // While sub-locations are open, Back returns to the top-level list instead of leaving the
      // view.
      if (this.SelectedLocation != null)
      {
        this.TrackUIClickEvent(param);
        this.SetCurrentLocation(this.VirtualLocationService.CurrentLocation);
      }
      else
        base.GoBack(param);
    }
    #endregion

    /// <summary>
    /// Performs logic of navigation to premium membership view.
    /// </summary>
    /// <param name="param">Command parameter.</param>
    private void GoPremium(UIEventDescription param)
    {
      // Premium users already have every location, so the command does nothing for them.
      if (this.UserType == UserType.Premium)
        return;

      this.TrackUIClickEvent(param);

      var parameters = new NavigationParameters
      {
        { "placement", param.Placement }, 
        { "fromPage", SubscriptionViewModel.FromPage.Location }
      };
      this.NavigateTo<SubscriptionView>(parameters);
    }

    #region private methods

    /// <summary>
    /// Handles changing of current location.
    /// </summary>
    /// <param name="sender">Reference to object that sent event.</param>
    /// <param name="e">Event arguments.</param>
    private void OnCurLocationCodeChanged(object sender, ValueEventArgs<VpnLocation> e)
    {
      this.SetCurrentLocation(e.Value);
      this.UpdateCurLocationCode(e.Value);
    }

    /// <summary>
    /// Performs logic of virtual location selection.
    /// </summary>
    /// <param name="param">Command parameter.</param>
    [UsedImplicitly]
    private void SelectLocation(UIEventDescription param)
    {
      if (param == null)
        throw new ArgumentNullException(nameof(param));

      // A parameter that is not a VpnLocation is ignored without tracking.
      var param1 = param.Parameter as VpnLocation;

      if (param1 == null)
        return;

      param.Notes = this.CountryNameResolver.Resolve(param1.ToString());
      this.TrackUIClickEvent(param);

      var locationSelected = DataContract.Create<IVirtualLocationSelected>();
      locationSelected.Location = param1.Code;
      this.EventTracker.Track(locationSelected);

      // A location with sub-locations only opens its list; nothing is applied or navigated until a
      // leaf location is picked.
      if (param1.SubLocations.Any())
        this.SetCurrentLocation(param1, true);
      else
        if (!String.Equals(param1.Code, FastestLocation, StringComparison.OrdinalIgnoreCase) &&
            this.UserType != UserType.Premium)
        {
          var innerParam = new UIEventDescription
          {
            Action = Go,
            Placement = VilistTrackingPlacement,
            Notes = "to sx locations"
          };
          this.TrackUIClickEvent(innerParam);

          var parameters = new NavigationParameters
          {
            {"placement", innerParam.Placement}, 
            {"fromPage", SubscriptionViewModel.FromPage.Location}
          };
          this.NavigateTo<SubscriptionView>(parameters);
        }
        else
        {
          // Setting the service's current location raises CurrentLocationChanged, which resets
          // this list and the current code before the main view is shown.
          this.VirtualLocationService.CurrentLocation = param1;
          this.NavigateTo<MainView>(String.Empty);
        }
    }

    /// <summary>
    /// SelectedLocation is non-null only while a sub-location list is shown; GoBack relies on this
    /// to decide whether to leave the view. With showSubLocations set and a null location, the
    /// top-level list is shown.
    /// </summary>
    private void SetCurrentLocation(VpnLocation location, bool showSubLocations = false)
    {
      // ugly, but as implicit request to getter also disables expanding of location in view
      this.SelectedLocation = showSubLocations ? location : null;
      // if sublocations aren't shown, show normal locations;
      // otherwise show sublocations and hide normal locations or
      // reset visibility to normal
      if (!showSubLocations || location == null)
        this.AvailableLocations = this.VirtualLocationService.AvailableLocations;
      else
      {
        // Copies the sorted sub-locations into an array so the view gets a fixed snapshot rather
        // than a lazy query.
        var locations = location.SubLocations.
          OrderBy(x => x, this.locationsComparer).ToArray();
        this.AvailableLocations = locations;
      }
    }

    private void UpdateCurLocationCode(VpnLocation location)
    {
      // A null location means the fastest location is in use.
      this.CurrentLocationCode = location?.Code ?? FastestLocation;
    }
    #endregion
  }
}
