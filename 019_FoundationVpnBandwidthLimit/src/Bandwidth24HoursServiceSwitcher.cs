/*
 * Fronts a set of 24-hour bandwidth backends and routes queries and limit-reached submissions to
 * the first one whose backend mode matches the current mode. Each public call holds an async lock,
 * forwards to the selected service and broadcasts the returned status through
 * BandwidthStatusChanged. A query also compares the status limit with the configured threshold to
 * set IsEnabled, which changes only while the bandwidth config exists and is enabled. The last
 * requested state is kept and replayed when that config changes. A mode change reselects the
 * service under the same lock, then runs a fresh query.
 */
namespace Foundation.Vpn.BandwidthLimit;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Threading;
using Foundation.Vpn.BackendMode;
using NLog;

internal class Bandwidth24HoursServiceSwitcher : IBandwidth24HoursService, IDisposable
{
    protected static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

    private readonly IEnumerable<IBandwidth24HoursBackendService> _bandwidthServices;

    private readonly AsyncLock _asyncLock = new();

    private readonly IBackendModeProvider _backendModeProvider;

    /// <summary>
    /// Null when TryObserveValueChanged yields no subscription; Dispose then skips it.
    /// </summary>
    private readonly IDisposable? _bandwidthConfigProviderSubscription;

    private VpnBackendMode _currentVpnBackendMode;

    /// <summary>
    /// Picked by IsSupported, so it must be reselected after every change of
    /// _currentVpnBackendMode.
    /// </summary>
    private IBandwidth24HoursBackendService _currentService;

    private bool _isEnabled;

    /// <summary>
    /// Last state requested for IsEnabled, stored even when the config blocks applying it, so a
    /// later config change can apply it.
    /// </summary>
    private bool _hasSubmittedBandwidthLimitReached;

    private ValueEventHandler<BandwidthStatus>? _bandwidthStatusChanged;

    private ValueEventHandler<bool>? _isEnabledChanged;

    private readonly IValueProvider<BandwidthInfoConfig> _bandwidthConfigProvider;

    public Bandwidth24HoursServiceSwitcher(
        IEnumerable<IBandwidth24HoursBackendService> bandwidthServices,
        IBandwidthInfoConfigurationProvider bandwidthConfigProvider,
        IBackendModeProvider backendModeProvider)
    {
        _ = Check.NotNull(bandwidthConfigProvider, nameof(bandwidthConfigProvider));
        _bandwidthServices = Check.NotNull(bandwidthServices, nameof(bandwidthServices));
        _backendModeProvider = Check.NotNull(backendModeProvider, nameof(backendModeProvider));

        _bandwidthConfigProvider = bandwidthConfigProvider.CreateBandwidthInfoConfigValueProvider();
        _ = BandwidthConfigProvider.TryObserveValueChanged(OnBandwidthInfoConfigChanged, out _bandwidthConfigProviderSubscription);

        // No handlers can be attached yet, so this first assignment notifies nobody; a null config
        // counts as disabled.
        IsEnabled = BandwidthConfigProvider.Value?.IsEnabled ?? false;

        // The mode is set before the service lookup because IsSupported compares against it;
        // FirstOrDefault takes the earliest match in enumeration order.
        _currentVpnBackendMode = ToVpnBackendMode(_backendModeProvider.VpnBackendMode);
        _currentService = _bandwidthServices.FirstOrDefault(IsSupported)!;

        _backendModeProvider.VpnBackendModeChanged += OnBackendModeChanged;
    }

    public event ValueEventHandler<BandwidthStatus>? BandwidthStatusChanged
    {
        add
        {
            // Lock-free add: combine against a snapshot and publish only if the field still holds
            // that snapshot; otherwise another thread changed it, so retry from the value
            // CompareExchange returned.
            var handler = _bandwidthStatusChanged;
            ValueEventHandler<BandwidthStatus> assumed;
            do
            {
                assumed = handler;
                var combined = (ValueEventHandler<BandwidthStatus>)Delegate.Combine(assumed, value);
                handler = Interlocked.CompareExchange(ref _bandwidthStatusChanged, combined, assumed);
            } while (handler != assumed);
        }
        remove
        {
            // Same retry loop as add, removing instead of combining.
            var handler = _bandwidthStatusChanged;
            ValueEventHandler<BandwidthStatus> assumed;
            do
            {
                assumed = handler;
                var removed = (ValueEventHandler<BandwidthStatus>)Delegate.Remove(assumed, value);
                handler = Interlocked.CompareExchange(ref _bandwidthStatusChanged, removed, assumed);
            } while (handler != assumed);
        }
    }

    public event ValueEventHandler<bool>? IsEnabledChanged
    {
        add
        {
            // Same compare-and-swap pattern as the BandwidthStatusChanged accessors.
            var handler = _isEnabledChanged;
            ValueEventHandler<bool> assumed;
            do
            {
                assumed = handler;
                var combined = (ValueEventHandler<bool>)Delegate.Combine(assumed, value);
                handler = Interlocked.CompareExchange(ref _isEnabledChanged, combined, assumed);
            } while (handler != assumed);
        }
        remove
        {
            var handler = _isEnabledChanged;
            ValueEventHandler<bool> assumed;
            do
            {
                assumed = handler;
                var removed = (ValueEventHandler<bool>)Delegate.Remove(assumed, value);
                handler = Interlocked.CompareExchange(ref _isEnabledChanged, removed, assumed);
            } while(handler != assumed);
        }
    }

    public bool IsEnabled
    {
        get => _isEnabled;
        private set
        {
            // Raises IsEnabledChanged only on an actual change, so repeated equal assignments stay
            // silent.
            if (value != _isEnabled)
            {
                _isEnabled = value;
                _isEnabledChanged?.Invoke(this, new ValueEventArgs<bool>(_isEnabled));
            }
        }
    }

    private IValueProvider<BandwidthInfoConfig> BandwidthConfigProvider => _bandwidthConfigProvider;

    /// <summary>
    /// Unknown states throw, and this also happens inside the mode-change handler. The program's
    /// one bandwidth backend, the backend API (Consumer), counts the traffic in every mode.
    /// </summary>
    private static VpnBackendMode ToVpnBackendMode(VpnBackendModeState modeState)
        => modeState switch
        {
            VpnBackendModeState.None => VpnBackendMode.Consumer,
            VpnBackendModeState.Consumer => VpnBackendMode.Consumer,
            VpnBackendModeState.Partner => VpnBackendMode.Consumer,
            _ => throw new InvalidOperationException(),
        };

    /// <summary>
    /// Records the request first, then applies it only when the config exists and is enabled. For
    /// example, with the config disabled, a request of true is stored but IsEnabled keeps its value
    /// until a config change replays it.
    /// </summary>
    private void SwitchBandwidthCountConfig(bool isEnabled)
    {
        _hasSubmittedBandwidthLimitReached = isEnabled;

        if (BandwidthConfigProvider.Value is not null && BandwidthConfigProvider.Value.IsEnabled && isEnabled != IsEnabled)
        {
            IsEnabled = isEnabled;
        }
    }

    private void OnBandwidthInfoConfigChanged(object sender, ValueEventArgs<BandwidthInfoConfig> _)
    {
        // Replays the last requested state against the new config.
        SwitchBandwidthCountConfig(_hasSubmittedBandwidthLimitReached);
    }

    public async Task<BandwidthStatus> QueryBandwidthFor24Hours(CancellationToken token = default)
    {
        using (await _asyncLock.LockAsync(token))
        {
            var status = await _currentService.QueryBandwidthFor24Hours(token).ConfigureAwait(false);

            // The limit check runs before the emit, so IsEnabledChanged handlers run before
            // BandwidthStatusChanged handlers for the same query.
            CheckBandwidthLimit(status);
            _bandwidthStatusChanged?.SafeEmit(this, status);

            return status;
        }
    }

    public async Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken token = default)
    {
        using (await _asyncLock.LockAsync(token))
        {
            // Unlike a query, this broadcasts the status without the limit check, so IsEnabled
            // keeps its value.
            var status = await _currentService.SubmitBandwidthLimitReached(token).ConfigureAwait(false);

            _bandwidthStatusChanged?.SafeEmit(this, status);

            return status;
        }
    }

    /// <summary>
    /// Async void handler: failures cannot reach the mode provider, so the query below logs its
    /// own.
    /// </summary>
    private async void OnBackendModeChanged(object sender, ValueEventArgs<VpnBackendModeState> e)
    {
        using (await _asyncLock.LockAsync())
        {
            var newVpnBackendMode = ToVpnBackendMode(e.Value);

            // Every state maps to the one backend mode, so switching between them
            // keeps the current service and skips the swap.
            if (newVpnBackendMode != _currentVpnBackendMode)
            {
                _currentVpnBackendMode = newVpnBackendMode;

                _currentService = _bandwidthServices.FirstOrDefault(IsSupported)!;

                // A partner backend would count against the limit at once, without waiting for the
                // query below; no state maps to it in this program (see ToVpnBackendMode).
                if (_currentVpnBackendMode == VpnBackendMode.Partner)
                {
                    SwitchBandwidthCountConfig(isEnabled: true);
                }
            }
        }

        // Runs after the lock is released, because QueryBandwidthFor24Hours takes the same lock
        // itself.
        try
        {
            await QueryBandwidthFor24Hours();
        }
        catch (Exception ex)
        {
            Logger.Error(ex);
        }
    }

    public void Dispose()
    {
        // Releases the lock and undoes both subscriptions made in the constructor.
        _asyncLock.Dispose();
        _bandwidthConfigProviderSubscription?.Dispose();
        _backendModeProvider.VpnBackendModeChanged -= OnBackendModeChanged;
    }

    private bool IsSupported(IBandwidth24HoursBackendService service)
        => service.VpnBackendMode == _currentVpnBackendMode;

    private void CheckBandwidthLimit(BandwidthStatus status)
    {
        if (_currentVpnBackendMode == VpnBackendMode.Consumer)
        {
            // Under the backend API, a limit above the configured threshold turns limiting off. For
            // example, with a limit of 10 and a threshold of 5 it turns off, and with a limit of 5
            // and a threshold of 5 it stays on.
            if (status.Limit > BandwidthConfigProvider.Value?.Threshold)
            {
                SwitchBandwidthCountConfig(isEnabled: false);
            }
            else
            {
                // Also reached when the config value is null: comparing with a null threshold
                // yields false, so limiting turns on.
                SwitchBandwidthCountConfig(isEnabled: true);
            }
        }
        else
        {
            // Any other backend mode enables limiting whatever the limit is.
            SwitchBandwidthCountConfig(isEnabled: true);
        }
    }
}
