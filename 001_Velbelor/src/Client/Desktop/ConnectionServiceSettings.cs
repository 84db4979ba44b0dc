/*
 * Fixed connection setting: always reconnect when a premium user signs out.
 */
using Vpn.Client.Services.Connection;

namespace Velbelor.Client.Desktop
{
    internal sealed class ConnectionServiceSettings : IConnectionServiceSettings
    {
        #region IConnectionServiceSettings members

        public bool ReconnectOnPremiumUserSignOut => true;

        #endregion
    }
}
