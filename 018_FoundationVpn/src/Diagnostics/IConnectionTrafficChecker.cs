/*
 * Runs one asynchronous check and returns the resulting ConnectionTrafficState.
 */
using System.Threading.Tasks;

namespace Foundation.Vpn.Diagnostics
{
    public interface IConnectionTrafficChecker
    {
        Task<ConnectionTrafficState> CheckTrafficGoesInsideTunnelAsync();
    }
}
