using Foundation.Vpn.ServiceDiscovery;
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Foundation.Common;
using Foundation.Common.Events;
using Foundation.Vpn.ServiceDiscovery.Events;

namespace Foundation.NativeCrashReports
{
    /// <summary>
    /// Holds the current crash-report settings and keeps them fresh; subclasses start, stop and
    /// react to the reporting itself.
    /// </summary>
    internal abstract class CrashReportSettingsAcceptor: IDisposable
    {
        private NativeCrashReportSettings _settings;
        protected NativeCrashReportSettings Settings => _settings;
        private static readonly ILogger _log = LogManager.GetCurrentClassLogger();
        private readonly INativeCrashReportSettingsDiscoverer SettingsDiscoverer;
        private TimeSpan SettingsRefreshPeriod => TimeSpan.FromSeconds(Settings.SettingsRefreshSeconds);
        private ValueStopwatch _settingsOldness;
        private readonly IEventBus EventBus;

        protected CrashReportSettingsAcceptor(INativeCrashReportSettingsDiscoverer discoverer, IEventBus eventBus)
        {
            SettingsDiscoverer = discoverer ?? throw new ArgumentNullException(nameof(discoverer));
            EventBus = eventBus ?? throw new ArgumentNullException(nameof(eventBus));
            
            // Defaults make Settings and the refresh period usable before Start has fetched
            // anything.
            _settings = SettingsDiscoverer.GetDefaultNativeCrashReportSettings();
            _settingsOldness = ValueStopwatch.StartNew();
        }
        
        public async Task Start()
        {
            // The fetched settings replace the defaults before the subscription and the first
            // OnSettingsUpdated call, so subclasses first see discovered values.
            _settings = await SettingsDiscoverer.QueryNativeCrashReportSettings();
            
             _settingsUpdatedSubscription = EventBus.Subscribe<NativeCrashReportSettingsUpdatedEvent>(OnNativeCrashReportSettingsUpdatedEvent);
             OnSettingsUpdated();
             
             InitializeUpdate();
        }

        protected async Task RefreshSettingsIfOutdate()
        {
            // With SettingsRefreshSeconds at 300, a query happens only once more than five minutes
            // have passed since the last restart of the stopwatch.
            if (_settingsOldness.Elapsed > SettingsRefreshPeriod)
            {
                // The stopwatch restarts before the query, so a slow or failing query does not
                // trigger another one on every call.
                _settingsOldness = ValueStopwatch.StartNew();
                // The result is not stored here; new values arrive only through the updated event.
                await SettingsDiscoverer.QueryNativeCrashReportSettings();
            }   
        }
    
        private
            ISubscription _settingsUpdatedSubscription;
    
        private void OnNativeCrashReportSettingsUpdatedEvent(NativeCrashReportSettingsUpdatedEvent e)
        {
            UpdateSettings(e.Settings);
        }

        private void UpdateSettings(NativeCrashReportSettings settings)
        {
            // Swaps the reference atomically because event handlers may run on another thread.
            Interlocked.Exchange(ref _settings, settings);
            _log.Trace("Settings refresh period: {0}", SettingsRefreshPeriod);
            OnSettingsUpdated();
        }
    
        public void Dispose()
        {
            _settingsUpdatedSubscription?.Dispose();
            ShutDown();
        }
    
        protected abstract void InitializeUpdate();
        protected abstract void ShutDown();
        protected abstract void OnSettingsUpdated();
    }
}
