/*
 * Adapts a VpnService and a VirtualLocationService to IVpnManager for the given user-type
 * provider. Both services are created and subscribed to in the constructor, and their status and
 * location events are re-raised with this manager as sender. Location reads and writes block on
 * the async location calls. Reading Statistics also raises StatisticsChanged, and StartVpn first
 * clears any running VPN process before starting in premium or non-premium mode.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.VelbeLor.Identity;
using Foundation.Vpn.VelbeLor.Location;
using Foundation.Vpn.Common;
using Foundation.Vpn.VPN;
using VpnService = Velbelor.Windows.Logic.VPN.VpnService;
namespace Foundation.Vpn.VelbeLor
{
    public sealed class BnVpnManager : IVpnManager
    {
        private readonly VpnService _vpnService;
        private readonly VirtualLocationService _virtualLocationService;
        private readonly IValueProvider<UserType> _userTypeProvider;

        public BnVpnManager(IValueProvider<UserType> userTypeProvider)
        {
            _vpnService = new VpnService();
            _virtualLocationService = new VirtualLocationService();
            _userTypeProvider = userTypeProvider;

            // Subscribing here, before any caller can attach, means every later service event is
            // forwarded through the handlers below.
            _vpnService.OnVpnStatusChanged += OnStateChanged;
            _virtualLocationService.CurrentLocationChanged += OnCurrentLocationChanged;
        }

        private IValueProvider<UserType> UserTypeProvider
        {
            get { return _userTypeProvider; }
        }

        public VpnService VpnService
        {
            get { return _vpnService; }
        }

        private void OnStateChanged(VpnState e)
        {
            StateChanged?.Invoke(this, new ValueEventArgs<VpnState>(e));
        }

        private void OnCurrentLocationChanged(object sender, ValueEventArgs<VirtualLocation> e)
        {
            CurrentVirtualLocationChanged?.Invoke(this, new ValueEventArgs<IVirtualLocation>(e.Value));
        }

        public VpnState State => _vpnService.CurrentVpnStatus;

        public IVpnStatus VpnStatus => new DummyVpnStatus();

        /// <summary>
        /// Each read blocks on a fresh GetAvailableAsync call and copies the results into a new
        /// read-only array.
        /// </summary>
        public IReadOnlyCollection<IVirtualLocation> AvailableVirtualLocations =>
            Array.AsReadOnly(_virtualLocationService.GetAvailableAsync().Result.ToArray());

        public IVirtualLocation CurrentVirtualLocation
        {
            get { return _virtualLocationService.GetCurrentAsync().Result; }
            // The explicit cast throws InvalidCastException for any IVirtualLocation that is not a
            // VirtualLocation; the setter blocks until SetCurrentAsync finishes.
            set { _virtualLocationService.SetCurrentAsync((VirtualLocation)value).Wait(); }
        }

        public VpnStatistics Statistics
        {
            get
            {
                var stat = VpnService.GetVpnStats();
                // Argument order is received bytes, then sent bytes; Convert.ToInt64 throws
                // OverflowException if a counter exceeds long range.
                var statistics = new VpnStatistics(Convert.ToInt64(stat.ByteReceived),
                    Convert.ToInt64(stat.ByteSent));
                // The event fires on every read of this property, not only when the counters
                // differ.
                StatisticsChanged?.Invoke(this, new ValueEventArgs<VpnStatistics>(statistics));
                return statistics;
            }
        }

        public Task<IVpnStatus> StartVpn(IVirtualLocation location)
        {
            // Failures while checking for or killing existing VPN processes are swallowed, so
            // Start below still runs.
            try
            {
                if (_vpnService.IsVpnProcessIsRunning())
                {
                    _vpnService.KillOtherVpnProcesses();
                }
            }
            catch
            {
            }

            // Premium mode is requested only when the provider's current value equals
            // UserType.Premium.
            _vpnService.Start(UserTypeProvider.Value == UserType.Premium);
            return Task.FromResult<IVpnStatus>(new DummyVpnStatus());
        }

        public Task StopVpn()
        {
            _vpnService.Stop();
            return Task.FromResult<object>(null);
        }

        public event ValueEventHandler<IVirtualLocation> CurrentVirtualLocationChanged;
        public event ValueEventHandler<VpnState> StateChanged;
        public event ValueEventHandler<VpnStatistics> StatisticsChanged;

        private sealed class DummyVpnStatus : IVpnStatus
        {
        }
    }
}
