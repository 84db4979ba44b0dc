/*
 * Holds the current VPN state and raises StateChanged only when an assignment actually changes it,
 * logging each change at debug level. Reads and the compare-and-store share one lock. The event is
 * raised after that lock is released.
 */
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Vpn.Common;
using Microsoft.Extensions.Logging;

namespace Foundation.Vpn.Internal
{
    internal class VpnStateManager : IVpnStateInfo, IVpnStateManager
    {
        private readonly ILogger _logger;
        private readonly object _mutationLock = new();
        private VpnState _state;

        public VpnStateManager([NotNull] ILogger<VpnStateManager> logger)
        {
            Check.NotNull(logger, nameof(logger));
            
            _logger = logger;
        }

        public event ValueEventHandler<VpnState> StateChanged;

        public VpnState State
        {
            get
            {
                lock (_mutationLock) return _state;
            }
            set
            {
                // Handlers run outside the lock, so they can read State without blocking on it.
                if (UpdateState(value))
                {
                    StateChanged?.Invoke(this, new ValueEventArgs<VpnState>(value));
                }
            }
        }

        private bool UpdateState(VpnState state)
        {
            lock (_mutationLock)
            {
                // Assigning the value already held returns false, so repeated assignments raise no
                // event and log nothing.
                var changed = _state != state;

                _state = state;

                if (changed)
                {
                    _logger.LogDebug("State changed to {state}", state);
                }
                
                return changed;
            }
        }
    }
}
