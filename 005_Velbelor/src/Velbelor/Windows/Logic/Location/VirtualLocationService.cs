/*
 * Exposes the selected virtual location as a lazily created singleton. The available locations
 * come from ClientServer's Locations collection. Setting a location stores it, builds a copy and,
 * if the copy has no country, climbs the location tree to the nearest ancestor with one. The copy
 * is then raised through CurrentLocationChanged, which the constructor wires to send it to
 * ClientServer.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Velbelor.Windows.Logic.Ipc;
using Foundation.Common;

namespace Velbelor.Windows.Logic.Location
{
    public class VirtualLocationService : IVirtualLocationService
    {
        #region Constructors

        private VirtualLocationService()
        {
            // Every raised change is forwarded to the server; the returned task is not awaited.
            CurrentLocationChanged += (e, k) => ClientServer.Instance.SendLocationAsync(k.Data);
        }

        #endregion

        #region IVirtualLocationService Implementation

        private static readonly Lazy<VirtualLocationService> _instance = new Lazy<VirtualLocationService>(() => new VirtualLocationService());

        public static VirtualLocationService Instance { get { return _instance.Value; } }

        public Task<ICollection<VirtualLocation>> GetAvailableAsync()
        {
            // Returns the server's collection object itself through a completed task.
            return Task.FromResult((ICollection<VirtualLocation>) ClientServer.Instance.Locations);
        }

        private VirtualLocation _currentLocation;

        public event EventHandler<EventArgs<VirtualLocation>> CurrentLocationChanged;

        public Task<VirtualLocation> GetCurrentAsync()
        {
            return Task.FromResult(_currentLocation);
        }

        public async Task SetCurrentAsync(VirtualLocation location)
        {
            // object.Equals reaches the overridden Equals, so a location with the same title and
            // code as the current one raises no event.
            if (Equals(_currentLocation, location))
                return;

            _currentLocation     = location;
            // The country is filled in on this copy, so the caller's location object is left
            // unchanged.
            var newVirtualLocation = new VirtualLocation(location.Title, location.Code, location.Country, location.Children);

            if (string.IsNullOrWhiteSpace(_currentLocation.Country))
            {
                var available       = (await GetAvailableAsync()).ToList();
                var currentLocation = FindByChild(newVirtualLocation, available);

                // Each pass moves one level up, e.g. a city without a country leads to its region
                // and then to a country node whose Country is copied.
                while (currentLocation != null &&
                       string.IsNullOrWhiteSpace(currentLocation.Country))
                    currentLocation = FindByChild(currentLocation, available);

                if (currentLocation != null)
                    newVirtualLocation.Country = currentLocation.Country;
            }

            CurrentLocationChanged?.Invoke(this, new EventArgs<VirtualLocation>(newVirtualLocation));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Depth-first search that returns the node whose direct Children contain the item (matched
        /// by title and code), or null when none does.
        /// </summary>
        private static VirtualLocation FindByChild(VirtualLocation item, IEnumerable<VirtualLocation> locations)
        {
            foreach (var location in locations)
            {
                if (location.Children.Count <= 0)
                    continue;

                if (location.Children.Contains(item))
                    return location;

                var child = FindByChild(item, location.Children);
                if (child != null)
                    return child;
            }

            return null;
        }

        #endregion
    }
}
