/*
 * Starts a VPN session for a given protocol and location code, but only while the reported state
 * is Disconnected, and writes the chosen location, protocol and outcome back into shared values
 * from the catalog. ConnectAsync reads the current location code from the location value and
 * passes it to ConnectToAsync. ConnectToAsync validates its arguments, builds the location through
 * CreateLocation (which stores its code back), sets the protocol value and begins the session. It
 * then records the result in the success value whether or not BeginSession throws.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Common;
using NLog;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Foundation.Vpn.Commands.Internal
{
    internal sealed class VpnConnectCommand : IVpnConnectCommand
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        private readonly IVpnSessionManager _vpnSessionManager;
        private readonly IVpnStateInfo _vpnStateInfo;
        private readonly IValueProvider<string> _locationCode;
        private readonly IValueProvider<Bool> _success;
        private readonly IValuable<string> _vpnProtocol;

        public VpnConnectCommand(IVpnSessionManager vpnSessionManager, IVpnStateInfo vpnStateInfo, IValueProviderCatalog valueProviderCatalog)
        {
            vpnSessionManager.NotNull();
            vpnStateInfo.NotNull();
            valueProviderCatalog.NotNull();

            _vpnSessionManager = vpnSessionManager;
            _vpnStateInfo = vpnStateInfo;
            _locationCode = valueProviderCatalog.Get<string>(CommandCatalog.Vpn.Location);
            _success = valueProviderCatalog.Get<Bool>(VpnConstants.VpnValueKeys.Success);
            // The as cast yields null when the protocol value is not writable, which is why its
            // later assignment is guarded by a null check.
            _vpnProtocol = valueProviderCatalog.Get<string>(CommandCatalog.Vpn.VpnProtocol) as IValuable<string>;
        }

        public async Task<bool> ConnectAsync(string protocol, Reason reason)
        {
            var code = _locationCode.Value;

            return await ConnectToAsync(protocol, code, reason).ConfigureAwait(false);
        }

        public async Task<bool> ConnectToAsync(string protocol, string locationCode, Reason reason)
        {
            protocol.NotEmpty();
            locationCode.NotEmpty();

            reason.NotNull();

            var success = false;

            // In any other state no session is started, none of the shared values are touched, and
            // the method returns false.
            if (_vpnStateInfo.State == VpnState.Disconnected)
            {
                var location = CreateLocation(locationCode);
                if (_vpnProtocol is not null)
                {
                    _vpnProtocol.Value = protocol;
                }
                // The doubled braces make the template "Connect: '{0}' / '{1}'"; stripping
                // newlines from both arguments keeps each log entry on a single line.
                logger.Trace(CultureInfo.InvariantCulture, string.Format("Connect: '{{{0}}}' / '{{{1}}}'", 0, 1), location.Code.Replace(Environment.NewLine, string.Empty), reason.Name.Replace(Environment.NewLine, string.Empty));

                try
                {
                    // If BeginSession throws, success stays false and the exception propagates to
                    // the caller after the finally block runs.
                    await _vpnSessionManager.BeginSession(protocol, location, reason).ConfigureAwait(false);

                    logger.Trace("Connection started.");

                    success = true;
                }
                finally
                {
                    // Runs on both success and failure, so the success value always reflects the
                    // latest attempt that reached this point.
                    if (_success is IValuable<Bool> valuable)
                    {
                        valuable.Value = success;
                    }
                }
            }

            return success;
        }

        private VpnLocation CreateLocation(string locationCode)
        {
            var location = new VpnLocation(locationCode);

            // Stores location.Code rather than the raw argument, so later ConnectAsync calls reuse
            // this location.
            if (_locationCode is IValuable<string> valuable)
            {
                valuable.Value = location.Code;
            }

            return location;
        }
    }
}
