/*
 * Ends the VPN session only while the state is Connected or Connecting; in any other state it
 * returns without doing anything. For a reason that is not automatic, it first turns the kill
 * switch value off, provided the catalog provider is writable. It then asks the session manager to
 * end the session.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Common;
using NLog;

namespace Foundation.Vpn.Commands.Internal
{
    internal sealed class VpnDisconnectCommand : IVpnDisconnectCommand
    {
        #region Private Fields

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        
        private readonly IVpnSessionManager _vpnSessionManager;
        private readonly IVpnStateInfo _vpnStateInfo;
        /// <summary>
        /// Held as a read-only provider and written only when it also implements IValuable.
        /// </summary>
        private readonly IValueProvider<Bool> _killSwitchEnabled;
        
        #endregion

        #region Public Constructors

        public VpnDisconnectCommand(
            IVpnSessionManager vpnSessionManager, IVpnStateInfo vpnStateInfo, IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(vpnSessionManager, nameof(vpnSessionManager));
            Check.NotNull(vpnStateInfo, nameof(vpnStateInfo));
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

            _vpnSessionManager = vpnSessionManager;
            _vpnStateInfo = vpnStateInfo;
            _killSwitchEnabled = valueProviderCatalog.Get<Bool>(KnownValues.KillSwitchEnabled);
        }

        #endregion

        #region Public Methods

        public async Task DisconnectAsync(Reason reason)
        {
            // A null reason throws here, before the state is checked.
            Check.NotNull(reason, nameof(reason));

            if (_vpnStateInfo.State != VpnState.Connected && _vpnStateInfo.State != VpnState.Connecting)
            {
                return;
            }

            Logger.Trace(CultureInfo.InvariantCulture, "Executing {0}", reason);

            // Automatic reasons leave the kill switch value unchanged. Manual ones clear it before
            // the session ends.
            if (!reason.IsAutomatic() &&
                _killSwitchEnabled is IValuable<Bool> killSwitchEnabled)
            {
                killSwitchEnabled.Value = false;
            }

            // Nothing runs after this await, so ConfigureAwait(false) affects no later code in
            // this method.
            await _vpnSessionManager.EndSession(reason)
                .ConfigureAwait(false);
        }

        #endregion
    }
}
