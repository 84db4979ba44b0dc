/*
 * Maintains the sorted list of available VPN locations and the user's current location. Lists
 * arrive from a service discoverer, once through a background query at startup and again on each
 * ConfigurationChanged event. Each list is parsed into VpnLocation values with child codes and
 * ordered: the optimal code first, then US, then UK or GB, then the rest by resolved country name.
 * The result is published through a TaskCompletionSource, so AvailableLocations blocks until the
 * first list or failure. CurrentLocation is stored in the value provider aggregator as a code,
 * with null written as the default code. It is cleared whenever the user type changes to Free.
 */
namespace Velbelor.Windows.Services.VirtualLocation
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Vpn;
using Foundation.Vpn.Common;
    using Foundation.Vpn.ServiceDiscovery;
    using Foundation.Vpn.ServiceDiscovery.VirtualLocations;
    using Sdk;
    using Subscription;
    using NLog;

    internal sealed class VirtualLocationService : IVirtualLocationService, IDisposable
    {
        #region Fields

        /// <summary>
        /// Code that CompareVirtualLocations places ahead of every other code.
        /// </summary>
        private const string OptimalLocation = "OP"; //Optimal
        /// <summary>
        /// Appended to a parent code, so "DE" gives "DEOPT", the code looked for among that
        /// parent's children.
        /// </summary>
        private const string OptimalCity = "OPT"; //Optimal city name

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Built from an instance method because the final comparison step needs
        /// CountryNameResolver.
        /// </summary>
        private readonly IComparer<VpnLocation> _orderByCountry;

        /// <summary>
        /// Null stands for the default location.
        /// </summary>
        private VpnLocation _currentLocation;

        // "task completion source" was used instead of just "task" to prevent the case when "InvalidateVirtualLocations" fails
        // and the property AvailableLocations will be awaited forever.
        private TaskCompletionSource<ICollection<VpnLocation>> _availableLocationsTcs =
            new TaskCompletionSource<ICollection<VpnLocation>>();

        #endregion

        #region Constructors

        public VirtualLocationService(
            IServiceConfigurationDiscoverer<VirtualLocationsSettings> serviceDiscoverer,
            ICountryNameResolver countryNameResolver,
            IUserService userService,
            ValueProviderAggregator valueProviderAggregator)
        {
            ServiceDiscoverer = Check.NotNull(serviceDiscoverer, "serviceDiscoverer");
            CountryNameResolver = Check.NotNull(countryNameResolver, "countryNameResolver");
            UserService = Check.NotNull(userService, "userService");
            ValueProviderAggregator = Check.NotNull(valueProviderAggregator, "valueProviderAggregator");

            ServiceDiscoverer.ConfigurationChanged += HandleServiceDiscovererConfigurationChanged;
            UserService.UserTypeChanged += HandleUserTypeChanged;
            // A stored default code, or a Free user, yields null; otherwise the stored code is
            // restored. The setter writes the code back and raises CurrentLocationChanged only
            // when the value differs from the initial null.
            CurrentLocation = valueProviderAggregator.VirtualLocation.Value ==
                VpnLocation.Default.Code || UserService.UserType == UserType.Free
                ? null
                : new VpnLocation(valueProviderAggregator.VirtualLocation.Value);

            // Must be set before the background query, because UpdateVirtualLocations sorts with
            // it.
            _orderByCountry = Comparer<VpnLocation>.Create(CompareVirtualLocations);

            // Not awaited; InvalidateVirtualLocations catches its own failures and stores them in
            // the completion source.
            Task.Run(InvalidateVirtualLocations);
        }

        #endregion

        #region Properties

        private IServiceConfigurationDiscoverer<VirtualLocationsSettings> ServiceDiscoverer { get; }

        private ICountryNameResolver CountryNameResolver { get; }

        private IUserService UserService { get; }

        private ValueProviderAggregator ValueProviderAggregator { get; }

        #endregion

        #region IVirtualLocationService implementation

        public ICollection<VpnLocation> AvailableLocations
        {
            get
            {
                Task<ICollection<VpnLocation>> availableLocationsTask;
                lock (_availableLocationsTcs)
                {
                    // Only the task reference is read under the lock, so the blocking wait below
                    // does not hold it.
                    availableLocationsTask = _availableLocationsTcs.Task;
                }

                // Blocks until a list is available. If the initial query failed first, it throws
                // an AggregateException that wraps that failure.
                return availableLocationsTask.Result;
            }
        }

        public VpnLocation CurrentLocation
        {
            get
            {
                return _currentLocation;
            }
            set
            {
                // Assigning a value that compares equal does nothing, so nothing is written and no
                // event is raised.
                if (_currentLocation == value)
                {
                    return;
                }

                _currentLocation = value;
                // Null is stored as the default code, which the constructor maps back to null on
                // the next start.
                ValueProviderAggregator.VirtualLocation.Value = value?.Code ?? VpnLocation.Default.Code;

                OnCurrentLocationChanged(value);
            }
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            ServiceDiscoverer.ConfigurationChanged -= HandleServiceDiscovererConfigurationChanged;
        }

        #endregion

        #region Methods

        private static IEnumerable<VpnLocation> ParseVirtualLocations(IEnumerable<VirtualLocation> rawLocations)
        {
            // Recursive: each child is built the same way, but only the children's codes are kept.
            // With no child list, the result has just its code. For "DE" with children "DE1" and
            // "DE2", "DEOPT" is absent, so the codes become ["DE", "DE1", "DE2"]. If "DEOPT" is
            // among the children, or the child list is empty, the codes are left as they are.
            VpnLocation CreateVpnLocation(VirtualLocation virtualLocation)
            {
                var children = virtualLocation.Children?.Select(
                    CreateVpnLocation).Select(
                    location => location.Code).ToArray();

                var commonCodes = children;
                var apiCode = virtualLocation.Code + OptimalCity;

                if (commonCodes == null)
                {
                    return new VpnLocation(virtualLocation.Code);
                }

                if (commonCodes.Length != 0 && !commonCodes.Contains(apiCode))
                {
                    commonCodes = (new[] { virtualLocation.Code }).Concat(commonCodes).ToArray();
                }

                return new VpnLocation(virtualLocation.Code, commonCodes);
            }

            // Lazy; the locations are built only when the caller sorts and materializes the
            // sequence.
            return rawLocations.Select(CreateVpnLocation);
        }

        /// <summary>
        /// Checks run in a fixed order, so ("US", "OP") returns 1 because the check for the optimal
        /// code on the second argument comes before the check for "US" on the first. ("US", "DE")
        /// returns -1, and ("DE", "FR") compares the resolved country names.
        /// </summary>
        private int CompareVirtualLocations(VpnLocation first, VpnLocation second)
        {
            if (string.Equals(first.Code, second.Code, StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }

            if (string.Equals(first.Code, OptimalLocation, StringComparison.OrdinalIgnoreCase))
            {
                return -1;
            }

            if (string.Equals(second.Code, OptimalLocation, StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }

            if (string.Equals(first.Code, "US", StringComparison.OrdinalIgnoreCase))
            {
                return -1;
            }

            if (string.Equals(second.Code, "US", StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }

            if (string.Equals(first.Code, "UK", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(first.Code, "GB", StringComparison.OrdinalIgnoreCase))
            {
                return -1;
            }

            if (string.Equals(second.Code, "UK", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(second.Code, "GB", StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }

            return string.Compare(
                CountryNameResolver.Resolve(first.Code),
                CountryNameResolver.Resolve(second.Code),
                StringComparison.OrdinalIgnoreCase);
        }
        
        private async Task InvalidateVirtualLocations()
        {
            try
            {
                // Asks for any location and cannot be cancelled. The result goes through the same
                // path as change events.
                UpdateVirtualLocations(
                    (await ServiceDiscoverer
                        .QueryConfigurationAsync(VpnLocation.Any, System.Threading.CancellationToken.None))
                        .Locations);
            }
            catch(Exception exception)
            {
                Logger.Error("Failed to invalidate virtual locations list!");
                
                lock (_availableLocationsTcs)
                {
                    // Only a source that has not completed receives the error, so a list already
                    // delivered by a change event is kept.
                    if (!_availableLocationsTcs.Task.IsCompleted)
                    {
                        _availableLocationsTcs.TrySetException(exception);
                    }
                }
            }
        }

        private void UpdateVirtualLocations(IEnumerable<VirtualLocation> locations)
        {
            var parsedLocations = ParseVirtualLocations(locations)
                .OrderBy(x => x, _orderByCountry)
                .ToArray();

            lock (_availableLocationsTcs)
            {
                // A completed source cannot take a new result, so a fresh one replaces it. Later
                // readers see the new list, and tasks taken earlier keep the old one.
                if (_availableLocationsTcs.Task.IsCompleted)
                {
                    _availableLocationsTcs = new TaskCompletionSource<ICollection<VpnLocation>>();
                }

                _availableLocationsTcs.TrySetResult(parsedLocations);
            }
        }
        
        #endregion

        #region Event handling

        private void HandleServiceDiscovererConfigurationChanged(object sender, ValueEventArgs<VirtualLocationsSettings> e)
        {
            // Applies pushed configuration changes right away, through the same parse, sort and
            // publish steps.
            UpdateVirtualLocations(e.Value.Locations);
        }

        #endregion

        #region Events

        public event ValueEventHandler<VpnLocation> CurrentLocationChanged;

        #endregion

        #region Event invokers

        private void OnCurrentLocationChanged(VpnLocation e)
        {
            CurrentLocationChanged?.Invoke(this, new ValueEventArgs<VpnLocation>(e));
        }

        #endregion

        #region HandleUserTypeChanged

        private void HandleUserTypeChanged(object sender, ValueEventArgs<UserType> e)
        {
            Logger.Trace(CultureInfo.InvariantCulture, "{0}({1} = {2})", nameof(HandleUserTypeChanged), nameof(e.Value), e.Value);

            // Only a change to Free resets the location; other user types leave it unchanged.
            if(e.Value == UserType.Free)
            {
                // On free account change virtual location to default.
                CurrentLocation = null;
            }
        }

        #endregion
    }
}
