/*
 * Keeps the list of virtual VPN locations and the user's chosen location. The constructor
 * subscribes to configuration and user-type changes, restores the saved choice from the value
 * provider aggregator, and starts a background query. Each location list is converted to
 * VpnLocation objects, sorted, and published through a TaskCompletionSource that readers of
 * AvailableLocations block on. _availableLocations is shared across threads and is locked wherever
 * it is read or replaced, and setting CurrentLocation persists its code and raises
 * CurrentLocationChanged.
 */
namespace Velbelor.Windows.Services.VirtualLocation
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Linq;
    using Foundation.Common;
    using Foundation.Vpn.Common;
    using Foundation.Vpn.ServiceDiscovery;
    using Foundation.Vpn.ServiceDiscovery.VirtualLocations;
    using Subscription;
    using NLog;
    using Sdk;

    internal sealed class VirtualLocationService : IVirtualLocationService, IDisposable
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly IComparer<VpnLocation> _locationComparer;

        /// <summary>
        /// Readers wait on its task until the first list or error arrives; after completion it is
        /// replaced rather than reset, since a TaskCompletionSource can be completed only once.
        /// </summary>
        private TaskCompletionSource<ICollection<VpnLocation>> _availableLocations;
        private VpnLocation _currentLocation;

        public event ValueEventHandler<VpnLocation> CurrentLocationChanged;

        private IServiceConfigurationDiscoverer<VirtualLocationsSettings> ServiceDiscoverer { get; }
        private ICountryNameResolver CountryNameResolver { get; }
        private IUserService UserService { get; }
        private ValueProviderAggregator ValueProviderAggregator { get; }

        public VirtualLocationService(
            IServiceConfigurationDiscoverer<VirtualLocationsSettings> discoverer,
            ICountryNameResolver countryNameResolver,
            IUserService userService,
            ValueProviderAggregator valueProviderAggregator)
        {
            _availableLocations = new TaskCompletionSource<ICollection<VpnLocation>>();

            ServiceDiscoverer = discoverer
                .ThrowIfNull(nameof(discoverer));

            CountryNameResolver = countryNameResolver
                .ThrowIfNull(nameof(countryNameResolver));

            UserService = userService
                .ThrowIfNull(nameof(userService));

            ValueProviderAggregator = valueProviderAggregator
                .ThrowIfNull(nameof(valueProviderAggregator));

            ServiceDiscoverer.ConfigurationChanged += HandleConfigurationChange;
            UserService.UserTypeChanged += HandleUserTypeChanged;

            // A stored default code or a free user means no chosen location (null). This assigns
            // through the setter, so a non-null value is written back and the event raised before
            // any outside handler can attach.
            CurrentLocation = ValueProviderAggregator.VirtualLocation.Value == VpnLocation.Default.Code
                || UserService.UserType == UserType.Free ? null : new VpnLocation(ValueProviderAggregator.VirtualLocation.Value);

            // Wraps CompareLocations so OrderBy can use an instance method that resolves country
            // names.
            _locationComparer = Comparer<VpnLocation>.Create(CompareLocations);

            // Initial check for locations
            Task.Run(UpdateAvailableLocationsAsync);
        }

        public ICollection<VpnLocation> AvailableLocations
        {
            get
            {
                Task<ICollection<VpnLocation>> task;
                // The task is copied under the lock and waited on outside it, so a blocked reader
                // never holds the lock UpdateLocations needs to publish. Result blocks until a
                // list is set and rethrows a failed query as an AggregateException.
                lock (_availableLocations) task = _availableLocations.Task;
                return task.Result;
            }
        }

        public VpnLocation CurrentLocation
        {
            get { return _currentLocation; }
            set
            {
                // An unchanged value returns early, so nothing is stored and no event is raised.
                if (_currentLocation == value) return;

                _currentLocation = value;

                // Null clears the selection by storing the default code, which the constructor
                // reads back as null.
                ValueProviderAggregator.VirtualLocation.Value = value?.Code ?? VpnLocation.Default.Code;

                OnCurrentVirtualLocationChanged(value);
            }
        }

        private static IEnumerable<VpnLocation> GetVpnLocations(IEnumerable<VirtualLocation> virtualLocations)
        {
            return virtualLocations.Select(GetVpnLocation);
        }

        internal static VpnLocation GetVpnLocation(VirtualLocation x)
        {
            // Children are converted recursively first; hierarchy is null when there is no child
            // list and empty when the list has no items.
            string[] hierarchy = x.Children?
                .Select(GetVpnLocation)
                .Select(l => l.Code)
                .ToArray();

            // The location's own code with VpnLocation.Default.Code appended, looked for among the
            // child codes below.
            string code = x.Code + VpnLocation.Default.Code;

            if (hierarchy == null)
            {
                return new VpnLocation(x.Code);
            }

            // If children exist and none carries that suffixed code, the parent's code is put
            // first. Example: parent p with children a and b gives hierarchy {p, a, b}.
            if (hierarchy.Length > 0 && !hierarchy.Contains(code))
            {
                hierarchy = new[] { x.Code }.Concat(hierarchy).ToArray();
            }

            return new VpnLocation(x.Code, hierarchy);
        }

        /// <summary>
        /// Equal codes tie; "smart" sorts first, then "fastest", then "rotate" and "tvstreams",
        /// then all others by resolved country name ignoring case. Example: {de, fastest, smart}
        /// sorts to smart, fastest, de.
        /// </summary>
        private int CompareLocations(VpnLocation x, VpnLocation y)
        {
            if (string.Equals(x.Code, y.Code, StringComparison.OrdinalIgnoreCase)) return 0;

            if (string.Equals(x.Code, "smart", StringComparison.OrdinalIgnoreCase)) return -1;
            if (string.Equals(y.Code, "smart", StringComparison.OrdinalIgnoreCase)) return 1;

            if (string.Equals(x.Code, "fastest", StringComparison.OrdinalIgnoreCase)) return -1;
            if (string.Equals(y.Code, "fastest", StringComparison.OrdinalIgnoreCase)) return 1;

            if (string.Equals(x.Code, "rotate", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(x.Code, "tvstreams", StringComparison.OrdinalIgnoreCase)) return -1;
            if (string.Equals(y.Code, "rotate", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(y.Code, "tvstreams", StringComparison.OrdinalIgnoreCase)) return 1;

            return string.Compare(
                CountryNameResolver.Resolve(x.Code),
                CountryNameResolver.Resolve(y.Code),
                StringComparison.OrdinalIgnoreCase);
        }

        private async Task UpdateAvailableLocationsAsync()
        {
            try
            {
                var s = await ServiceDiscoverer.QueryConfigurationAsync();

                UpdateLocations(s.Locations);
            }
            catch (Exception ex)
            {
                _logger.Error("Unable to obtain virtual locations");

                // The error is set only while the task is pending, so a failure after a list was
                // published leaves that list in place.
                lock (_availableLocations)
                {
                    if (!_availableLocations.Task.IsCompleted)
                        _availableLocations.TrySetException(ex);
                }
            }
        }

        private void UpdateLocations(IEnumerable<VirtualLocation> virtualLocations)
        {
            // Conversion and sorting run before taking the lock, keeping country-name lookups
            // outside it.
            var distinctByCode = GetVpnLocations(virtualLocations)
                .OrderBy(x => x, _locationComparer)
                .ToArray();

            lock (_availableLocations)
            {
                // A completed or faulted source is replaced so a newer list becomes visible; the
                // first result fills the pending source readers may already wait on.
                if (_availableLocations.Task.IsCompleted)
                {
                    _availableLocations = new TaskCompletionSource<ICollection<VpnLocation>>();
                }

                _availableLocations.TrySetResult(distinctByCode);
            }
        }

        private void HandleConfigurationChange(object sender, ValueEventArgs<VirtualLocationsSettings> e)
        {
            // Each configuration change republishes the list through the same path as the initial
            // query.
            UpdateLocations(e.Value.Locations);
        }

        private void OnCurrentVirtualLocationChanged(VpnLocation e)
        {
            CurrentLocationChanged?.Invoke(this, new ValueEventArgs<VpnLocation>(e));
        }
        
        private void HandleUserTypeChanged(object sender, ValueEventArgs<Subscription.UserType> e)
        {
            _logger.Trace(System.Globalization.CultureInfo.InvariantCulture, "{0} | {1} | {2}", nameof(VirtualLocationService), nameof(HandleUserTypeChanged), e.Value);

            // Free users lose their selection; other user types do not restore one.
            if (e.Value == Subscription.UserType.Free)
            {
                CurrentLocation = null;
            }
        }

        public void Dispose()
        {
            // Detaches the configuration handler so later discovery changes no longer update this
            // instance.
            ServiceDiscoverer.ConfigurationChanged -= HandleConfigurationChange;
        }
    }
}
