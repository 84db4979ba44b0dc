/*
 * Contract for asynchronously fetching the available VPN locations as a sequence.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Vpn
{
    public interface IVpnLocationProvider
    {
        Task<IEnumerable<VpnLocation>> GetLocationsAsync();
    }
}
