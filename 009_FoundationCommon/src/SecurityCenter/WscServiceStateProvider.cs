/*
 * Tracks whether the Windows Security Center service is running and raises IsRunningChanged when
 * that state flips. On supported systems the constructor registers a callback for health changes,
 * then reads the current state once. Each callback re-reads the state through the provider-health
 * query. The IsRunning setter raises the event only on an actual change. Disposing releases the
 * registration.
 */
using System;
using System.Globalization;
using System.Management;
using Foundation.Annotations;
using NLog;

namespace Foundation.Common.SecurityCenter
{
    [PublicAPI]
    public sealed class WscServiceStateProvider : IWscServiceStateProvider, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Held in a field so the delegate passed to the registration stays reachable as long as
        /// this instance does.
        /// </summary>
        private readonly SecurityCenterHelper.ThreadStartRoutine _callback;
        private readonly IDisposable _changeToken;
        private bool _isRunning;

        public WscServiceStateProvider()
        {
            // On unsupported systems nothing is registered, so IsRunning stays false and the event
            // never fires.
            if (!IsSupported)
                return;

            _callback = HandleWscHealthChanged;
            _changeToken = SecurityCenterHelper.RegisterForChanges(_callback);
            UpdateIsRunning();
        }

        public event EventHandler<ValueEventArgs<bool>> IsRunningChanged;

        public bool IsRunning
        {
            get => _isRunning;
            private set
            {
                if (_isRunning == value)
                    return;

                _isRunning = value;
                Logger.Trace(CultureInfo.InvariantCulture, "{0}: {1}", nameof(IsRunningChanged), value);
                IsRunningChanged?.Invoke(this, new ValueEventArgs<bool>(value));
            }
        }

        public bool IsSupported => WscServiceHelper.IsWscSupported;

        public void Dispose()
        {
            _changeToken?.Dispose();
        }

        private void UpdateIsRunning()
        {
            IsRunning = TryReadWscServiceIsRunning();
        }

        private int HandleWscHealthChanged(IntPtr parameter)
        {
            Logger.Trace("HealthChanged");
            UpdateIsRunning();
            return 0;
        }

        internal static bool TryReadWscServiceIsRunning()
        {
            try
            {
                // Failures of the query are logged and read as not running rather than thrown.
                return SecurityCenterHelper.GetSecurityProviderHealth(WscSecurityProvider.Service).WscServiceRunning;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture, "Failed to {0} due to {1}.", nameof(System.Management),
                    nameof(ManagementObjectSearcher));
            }

            return false;
        }
    }
}
