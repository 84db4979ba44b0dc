/*
 * Declares a disposable VPN controller covering start, stop, install, killing other VPN processes,
 * and status checks.
 */
using System;

namespace Velbelor.Windows.Logic.VPN
{
    public interface IVpnService : IDisposable
    {
		void Start(bool isPremium);
        void Stop();
        void Install();
        void KillOtherVpnProcesses();
        bool IsVpnProtocolInstalled();
        bool IsVpnProcessIsRunning();
    }
}
