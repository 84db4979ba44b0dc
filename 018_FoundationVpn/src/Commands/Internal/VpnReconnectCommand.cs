/*
 * Reconnects the VPN to the location currently stored in the value catalog. In Connected state it
 * restarts the existing session. Otherwise it begins a new session on the stored network interface
 * and then sets the kill switch value to true. It returns false when the state is neither
 * Connected nor Connecting, or when the session call is cancelled, and true once either call
 * completes. Exceptions other than cancellation propagate to the caller.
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
    internal sealed class VpnReconnectCommand : IVpnReconnectCommand
    {
        #region Private Fields

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        
        private readonly IVpnSessionManager _vpnSessionManager;
        private readonly IVpnStateInfo _vpnStateInfo;
        /// <summary>
        /// These three catalog values are read when ReconnectAsync runs, not when the command is
        /// constructed.
        /// </summary>
        private readonly IValueProvider<string> _currentVpnLocation;
        private readonly IValueProvider<Bool> _killSwitchEnabled;
        private readonly IValueProvider<string> _networkInterfaceName;

        #endregion

        #region Public Constructors

        public VpnReconnectCommand(
            IVpnSessionManager vpnSessionManager, IVpnStateInfo vpnStateInfo, IValueProviderCatalog valueProviderCatalog)
        {
            Check.NotNull(vpnSessionManager, nameof(vpnSessionManager));
            Check.NotNull(vpnStateInfo, nameof(vpnStateInfo));
            Check.NotNull(valueProviderCatalog, nameof(valueProviderCatalog));

            _vpnSessionManager = vpnSessionManager;
            _vpnStateInfo = vpnStateInfo;
            _currentVpnLocation = valueProviderCatalog.Get<string>(KnownValues.VpnLocation);
            _killSwitchEnabled = valueProviderCatalog.Get<Bool>(KnownValues.KillSwitchEnabled);
            _networkInterfaceName = valueProviderCatalog.Get<string>(KnownValues.NetworkInterfaceName);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Unlike DisconnectAsync, this method does not check whether reason is null.
        /// </summary>
        public async Task<bool> ReconnectAsync(Reason reason)
        {
            if (_vpnStateInfo.State != VpnState.Connecting &&
                _vpnStateInfo.State != VpnState.Connected)
            {
                return false;
            }

            Logger.Trace(CultureInfo.InvariantCulture, "Executing {0}", reason);

            // The location is built before the switch from the current stored value, and both
            // branches use it.
            VpnLocation vpnLocation = new VpnLocation(_currentVpnLocation.Value);

            try
            {
                // State is read again here, so the value that picks the branch can differ from the
                // one checked above.
                switch (_vpnStateInfo.State)
                {
                    case VpnState.Connected:
                        await _vpnSessionManager.RestartSession(
                            vpnLocation, reason).ConfigureAwait(false);
                        break;

                    // The default branch covers Connecting and any other state that has appeared
                    // since the guard check.
                    default:
                        Logger.Trace("Starting new VPN session");
                        await _vpnSessionManager.BeginSession(
                            _networkInterfaceName.Value, vpnLocation, reason).ConfigureAwait(false);

                        // The kill switch value is set only after BeginSession completes; a
                        // cancelled or failed start leaves it unchanged.
                        if (_killSwitchEnabled is IValuable<Bool> killSwitchEnabled)
                        {
                            killSwitchEnabled.Value = true;
                        }
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as false instead of an exception, so callers see it the
                // same way as an ineligible state.
                Logger.Trace("Cancelling VPN connection");
                return false;
            }

            return true;
        }

        #endregion
    }
}
