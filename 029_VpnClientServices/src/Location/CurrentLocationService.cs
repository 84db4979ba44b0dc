/*
 * Wraps another connection service, passing Start, Stop and State through while remembering the
 * location of the current connection. Start stores the requested location only when the attempt
 * succeeds and stores Default otherwise. Stop clears the location before stopping. Any forwarded
 * state other than Connecting or Connected also clears it before the state is re-raised.
 * CurrentLocation is guarded by a lock and raises CurrentLocationChanged only when the value
 * differs.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Vpn;
using Foundation.Vpn.Common;
using NLog;
using Velbelor.Windows.Services.Connection;
using Check = Foundation.Annotations.Check;

namespace Velbelor.Windows.Services.Location
{
    internal sealed class CurrentLocationService : ICurrentLocationService, IConnectionService, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Read and written only under _currentLocationLocker through the CurrentLocation property.
        /// </summary>
        private VpnLocation _currentLocation;
        private readonly object _currentLocationLocker = new object();

        public event ValueEventHandler<ConnectionState> StateChanged;

        public event ValueEventHandler<VpnLocation> CurrentLocationChanged;

        public CurrentLocationService([NotNull] IConnectionService decoratedService)
        {
            DecoratedService = Check.NotNull(decoratedService, nameof(decoratedService));

            // Detached in Dispose; until then every state change of the wrapped service is relayed
            // through HandleStateChanged.
            DecoratedService.StateChanged += HandleStateChanged;
        }

        private IConnectionService DecoratedService { get; }

        public ConnectionState State => DecoratedService.State;

        public VpnLocation CurrentLocation
        {
            get
            {
                lock (_currentLocationLocker)
                {
                    return _currentLocation;
                }
            }
            private set
            {
                lock (_currentLocationLocker)
                {
                    // Compared with ==, so assigning a value equal to the current one raises no
                    // event.
                    if (_currentLocation == value)
                        return;

                    _currentLocation = value;
                }

                // Raised after the lock is released, so handlers run without holding it.
                CurrentLocationChanged.SafeEmit(this, value);
            }
        }

        public async Task<ConnectionAttemptResult> Start(VpnLocation location, string reason)
        {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                "{0}({1} = {2})",
                nameof(Start),
                nameof(location),
                location);

            var result = await DecoratedService.Start(location, reason);
            // Any result other than Success, for example a failed or cancelled attempt, resets the
            // location to Default.
            CurrentLocation = result == ConnectionAttemptResult.Success
                ? location
                : VpnLocation.Default;
            return result;
        }

        public async Task<bool> Stop(string reason)
        {
            Logger.Trace(nameof(Stop));

            // Cleared before the wrapped Stop runs, so the location is Default even if Stop
            // returns false or throws.
            CurrentLocation = VpnLocation.Default;
            return await DecoratedService.Stop(reason);
        }

        public void Dispose()
        {
            DecoratedService.StateChanged -= HandleStateChanged;
        }

        private void HandleStateChanged(object sender, ValueEventArgs<ConnectionState> e)
        {
            Logger.Trace(
                CultureInfo.InvariantCulture,
                "{0}({1} = {2})",
                nameof(HandleStateChanged),
                nameof(ValueEventArgs<ConnectionState>.Value),
                e.Value);

            // Disconnected or any other state besides Connecting and Connected resets the
            // location. This happens before StateChanged is raised, so its handlers already see
            // Default.
            if (e.Value != ConnectionState.Connecting && e.Value != ConnectionState.Connected)
                CurrentLocation = VpnLocation.Default;

            StateChanged.SafeEmit(this, e.Value);
        }
    }
}
