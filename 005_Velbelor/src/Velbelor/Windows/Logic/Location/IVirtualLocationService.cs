/*
 * Declares listing the available virtual locations, reading the current one and setting it. The
 * CurrentLocationChanged event delivers a VirtualLocation wrapped in EventArgs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Common;

namespace Velbelor.Windows.Logic.Location
{
    public interface IVirtualLocationService
    {
        event EventHandler<EventArgs<VirtualLocation>> CurrentLocationChanged;

        /// <returns>Returns the collection of available locations.</returns>
        Task<ICollection<VirtualLocation>> GetAvailableAsync();

        Task<VirtualLocation> GetCurrentAsync();

        Task SetCurrentAsync(VirtualLocation location);
    }
}
