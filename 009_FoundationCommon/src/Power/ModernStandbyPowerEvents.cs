/*
 * Turns console display on and off notifications, delivered through a Windows service control
 * handler, into Suspended and Resumed events. The constructor registers the handler and the
 * display-state notification, but only when the machine reports AoAc support. Handler callbacks
 * only enqueue work on one task queue, so display changes and the polling timer's checks share
 * _isSuspended and _timerStartedAt without overlapping. Display off starts a 250 ms poll, and
 * Suspended is raised only when the calendar clock jumps more than 15 seconds between two checks;
 * display on raises Resumed only after Suspended.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Interop;
using Foundation.Common.Threading;
using Foundation.Common.Time;
using NLog;

namespace Foundation.Common.Power
{
    public sealed class ModernStandbyPowerEvents : IPowerModeEvents, IDisposable, IAsyncDisposable
    {
        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();
        private static readonly TimeSpan TimerInterval = TimeSpan.FromMilliseconds(250d);
        /// <summary>
        /// A gap larger than this between two consecutive checks counts as a suspend, while smaller
        /// gaps only move the reference time forward.
        /// </summary>
        private static readonly TimeSpan FalseSuspendIfLocalTimeChangedFromNowTo = TimeSpan.FromSeconds(15d);
        private readonly IWindowsServiceProvider _windowsServiceProvider;
        private readonly ICalendarTimeService _calendarTimeService;
        /// <summary>
        /// Kept in a field so the delegate handed to native registration stays reachable for the
        /// object's lifetime, since native code keeps calling it.
        /// </summary>
        private readonly UnsafeNativeMethods.ServiceControlHandlerEx _serviceCommandCallbackEx;
        private readonly ITaskQueue _taskQueue;
        private readonly ITaskQueueOwnershipToken _taskQueueOwnershipToken;
        private readonly Timer _timer;
        private SafePowerSettingNotifyHandle? _powerSettingNotifyHandle;
        /// <summary>
        /// Makes the handler swallow the first power event it receives, returning 0 without parsing
        /// or forwarding it.
        /// </summary>
        private bool _acceptOnce;
        private bool _isDisposed;
        /// <summary>
        /// True from raising Suspended until raising Resumed; only changed by work running on the
        /// task queue.
        /// </summary>
        private bool _isSuspended;
        /// <summary>
        /// Reference time of the last suspend check, and null whenever the timer is stopped, which
        /// turns CheckSuspendTimeout into a no-op.
        /// </summary>
        private DateTimeOffset? _timerStartedAt;

        public ModernStandbyPowerEvents(IWindowsServiceProvider windowsServiceProvider, ICalendarTimeService calendarTimeService)
        {
            Check.NotNull(windowsServiceProvider, nameof(windowsServiceProvider));
            Check.NotNull(calendarTimeService, nameof(calendarTimeService));

            _windowsServiceProvider = windowsServiceProvider;
            _calendarTimeService = calendarTimeService;
            _taskQueue = TaskQueueFactory.CreateWithLogging(@"PowerEvents", ref _taskQueueOwnershipToken);

            _serviceCommandCallbackEx = OnServiceControl;
            _timer = new Timer(TimerCallback);

            Attach();
        }

        public event EventHandler? Suspended;

        public event EventHandler? Resumed;

        /// <summary>
        /// Runs once: it unregisters notifications first so no new display work is queued, waits
        /// for timer callbacks to finish, then releases the queue token last.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            Detach();

            _timer.DisposeAndWait();

            _taskQueueOwnershipToken.Dispose();
        }

        /// <summary>
        /// Same order as Dispose, but awaits the queue token's release.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            Detach();

            _timer.DisposeAndWait();

            await _taskQueueOwnershipToken.DisposeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A Win32ErrorException from the capability query is logged and treated as no support,
        /// which leaves power mode detection off.
        /// </summary>
        private static bool CheckProcessorSupportsLowPowerStates()
        {
            try
            {
                bool result = PowerProfiler.GetPowerCapabilities().AoAc;
                Log.Debug(CultureInfo.InvariantCulture, @"Processor support of low power states: {0}", result);
                return result;
            }
            catch (Win32ErrorException ex)
            {
                Log.Error(ex, @"Processor support of low power states detection failed");
                return false;
            }
        }

        private void Attach()
        {
            Log.Trace(CultureInfo.InvariantCulture, @"Attaching to {0}", nameof(ModernStandbyPowerEvents));

            // An older version is only logged; attaching still proceeds.
            if (Environment.OSVersion.Version < new Version(6, 2))
            {
                Log.Error(@"Power mode detection is not supported on this OS version {0}", Environment.OSVersion.Version);
            }

            // Set before registering, because callbacks can start as soon as the handler is
            // registered.
            _acceptOnce = true;
            AttachToModernStandby();
        }

        private void Detach()
        {
            Log.Trace(CultureInfo.InvariantCulture, @"Detaching from {0}", nameof(ModernStandbyPowerEvents));

            if (_powerSettingNotifyHandle != null)
            {
                _powerSettingNotifyHandle.Dispose();
                _powerSettingNotifyHandle = null;
            }
        }

        /// <summary>
        /// Returns true only when both registrations succeed; on any failure
        /// _powerSettingNotifyHandle stays null, so Detach has nothing to release.
        /// </summary>
        private bool AttachToModernStandby()
        {
            Log.Trace(CultureInfo.InvariantCulture, @"Attaching to {0} event", nameof(UnsafeNativeMethods.ServiceControl.SERVICE_CONTROL_POWEREVENT));

            if (CheckProcessorSupportsLowPowerStates())
            {
                // The returned status handle is the recipient that DEVICE_NOTIFY_SERVICE_HANDLE
                // expects in the power setting registration below.
                IntPtr status = UnsafeNativeMethods.RegisterServiceCtrlHandlerEx(
                    _windowsServiceProvider.ServiceName,
                    _serviceCommandCallbackEx,
                    IntPtr.Zero);

                if (status == IntPtr.Zero)
                {
                    int win32ErrorCode = Marshal.GetLastWin32Error();
                    Log.Error(new Win32ErrorException(win32ErrorCode), @"Register service ctrl handler failed");
                    return false;
                }

                _powerSettingNotifyHandle = UnsafeNativeMethods.RegisterPowerSettingNotification(
                    status,
                    UnsafeNativeMethods.GUID_CONSOLE_DISPLAY_STATE,
                    UnsafeNativeMethods.DEVICE_NOTIFY.DEVICE_NOTIFY_SERVICE_HANDLE);

                if (_powerSettingNotifyHandle.IsInvalid)
                {
                    int win32ErrorCode = Marshal.GetLastWin32Error();
                    Log.Error(new Win32ErrorException(win32ErrorCode), @"Register power setting notification");
                    // Cleared so Detach later skips the invalid handle.
                    _powerSettingNotifyHandle = null;
                    return false;
                }

                Log.Info(@"Power mode detection enabled successfully");

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs on the thread that delivers service control requests, and always hands every
        /// control except the first power event on to the provider's callback, returning its result
        /// or 0 when there is none.
        /// </summary>
        private int OnServiceControl(UnsafeNativeMethods.ServiceControl control, uint eventType, IntPtr eventData, IntPtr eventContext)
        {
            if (control == UnsafeNativeMethods.ServiceControl.SERVICE_CONTROL_POWEREVENT && _acceptOnce)
            {
                _acceptOnce = false;
                return 0;
            }

            if (control == UnsafeNativeMethods.ServiceControl.SERVICE_CONTROL_POWEREVENT)
            {
                // The first data byte carries the display state; values other than Off and On
                // match no case and are only logged.
                UnsafeNativeMethods.POWERBROADCAST_SETTING? settings = (UnsafeNativeMethods.POWERBROADCAST_SETTING?)Marshal.PtrToStructure(eventData, typeof(UnsafeNativeMethods.POWERBROADCAST_SETTING));

                Log.Trace(
                    CultureInfo.InvariantCulture,
                    @"Power event from service control handler (eventType = {0}, eventData = {1}) - {2}",
                    control,
                    eventType,
                    settings?.Data[0]);

                switch (settings?.Data[0])
                {
                    case (byte)UnsafeNativeMethods.PowerSettingDisplayState.Off:
                        // Queued, not run here, so the handler returns quickly and timer state is
                        // only touched on the task queue.
                        _taskQueue.WithOperationName(@"OnSuspend").Enqueue(OnDisplayOff);
                        break;
                    case (byte)UnsafeNativeMethods.PowerSettingDisplayState.On:
                        _taskQueue.WithOperationName(@"OnResume").Enqueue(OnDisplayOn);
                        break;
                }
            }
            else
            {
                Log.Trace(CultureInfo.InvariantCulture, @"Power event from service control handler (eventType = {0}, eventData = {1})", control, eventType);
            }

            return _windowsServiceProvider.ServiceCommandCallbackEx?.Invoke((int)control, (int)eventType, eventData, eventContext) ?? 0;
        }

        private void OnSuspend()
        {
            Log.Trace(CultureInfo.InvariantCulture, @"Raising {0} event", nameof(Suspended));
            _isSuspended = true;

            Suspended.SafeInvoke(this, EventArgs.Empty);
        }

        private void OnResume()
        {
            Log.Trace(CultureInfo.InvariantCulture, @"Raising {0} event", nameof(Resumed));
            _isSuspended = false;

            Resumed.SafeInvoke(this, EventArgs.Empty);
        }

        private void OnDisplayOff()
        {
            StartSuspendTimer();
        }

        /// <summary>
        /// The pending check runs first, so a long clock gap since the last tick still raises
        /// Suspended before Resumed; Resumed is raised only if Suspended was raised.
        /// </summary>
        private void OnDisplayOn()
        {
            CheckSuspendTimeout();
            StopSuspendTimer();
            if (_isSuspended)
            {
                OnResume();
            }
        }

        /// <summary>
        /// Fires on a timer thread, so the check is enqueued to keep it in order with display
        /// events.
        /// </summary>
        private void TimerCallback(object? state)
        {
            _taskQueue.WithOperationName(@"CheckSuspendTimeout").Enqueue(CheckSuspendTimeout);
        }

        /// <summary>
        /// Example: ticks every 250 ms keep moving the reference time forward, but if the clock
        /// reads 20 s past the reference, 20 s exceeds 15 s, so the timer stops and Suspended is
        /// raised.
        /// </summary>
        private void CheckSuspendTimeout()
        {
            if (!_isSuspended && _timerStartedAt != null)
            {
                DateTimeOffset now = _calendarTimeService.GetCurrent();

                TimeSpan? sinceTimerStartedAt = now - _timerStartedAt;
                TimeSpan falseSuspendIfLocalTimeChangedFromNowTo = FalseSuspendIfLocalTimeChangedFromNowTo;
                if (sinceTimerStartedAt > falseSuspendIfLocalTimeChangedFromNowTo)
                {
                    StopSuspendTimer();

                    OnSuspend();
                }
                else
                {
                    _timerStartedAt = now;
                }
            }
        }

        private void StartSuspendTimer()
        {
            // The reference time is set before the timer is enabled, so the first tick compares
            // against it.
            _timerStartedAt = _calendarTimeService.GetCurrent();
            _timer.Change(TimerInterval, TimerInterval);
        }

        private void StopSuspendTimer()
        {
            // Infinite due time and period pause the timer without disposing it; clearing the
            // reference time makes any check already queued do nothing.
            _timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            _timerStartedAt = null;
        }
    }
}
