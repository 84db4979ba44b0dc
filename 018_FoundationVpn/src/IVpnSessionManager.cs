/*
 * Begins a session for a protocol and virtual location, restarts a session at a virtual location,
 * and ends a session; each call takes a reason.
 */
using Foundation.Common;
using JetBrains.Annotations;
using NLog;
using System.Threading.Tasks;

namespace Foundation.Vpn
{
    public interface IVpnSessionManager {
        Task BeginSession(string protocol, VpnLocation virtualLocation, Reason reason);

        Task RestartSession(VpnLocation virtualLocation, Reason reason);

        Task EndSession(Reason reason);
    }
}
