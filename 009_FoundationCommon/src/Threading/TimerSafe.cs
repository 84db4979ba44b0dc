/*
 * Wraps a System.Threading.Timer so that its schedule survives a system resume: on each Resumed
 * event the timer is replaced and rescheduled using the time left since its last fire. Change
 * records the requested due time and period with the current calendar time. TimerCallback updates
 * that record before running the stored callback, and the resume handler uses it to compute the
 * next delay. Initialize must be called before Change. Whenever both locks are held, _state, which
 * guards disposal and timer replacement, is taken before _lastStateLock, which guards the record.
 */
using System;
using System.Threading;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Power;
using Foundation.Common.Time;

namespace Foundation.Common.Threading;

public sealed class TimerSafe : ITimer
{
    private readonly IPowerModeEvents      _powerModeEvents;
    private readonly ICalendarTimeService  _calendarTimeService;
    private readonly object                _state                                   = new();
    private readonly object                _lastStateLock                           = new();
    private          Timer?                _timer;
    /// <summary>
    /// The Default record has infinite times, so IsWorking is false and a resume before the first
    /// Change does not reschedule.
    /// </summary>
    private          TimerExecutionData    _lastTimerExecutionData                  = TimerExecutionData.Default;
    private          bool                  _isDisposed;
    private          Action?               _callback;

    public TimerSafe([NotNull] IPowerModeEvents powerModeEvents, [NotNull] ICalendarTimeService calendarTimeService)
    {
        Check.NotNull(powerModeEvents, nameof(powerModeEvents));
        Check.NotNull(calendarTimeService, nameof(calendarTimeService));

        _powerModeEvents = powerModeEvents;
        _calendarTimeService = calendarTimeService;
        // The timer is created without a schedule and fires only after Change.
        _timer = new Timer(TimerCallback!);
        _powerModeEvents.Resumed += PowerModeEvents_Resumed;
    }

    public void Initialize(Action callback)
    {
        _callback = callback;
    }

    public void Dispose()
    {
        // Only the first Dispose takes the timer under the lock, so repeated calls skip disposal.
        // The disposal itself runs after the lock is released.
        Timer? timer = null;
        lock (_state)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                _powerModeEvents.Resumed -= PowerModeEvents_Resumed;
                timer = _timer;
            }
        }

        timer?.DisposeAndWait();
    }

    public void Change(TimeSpan dueTime, TimeSpan period)
    {
        // TimerCallback invokes _callback unconditionally, so scheduling is refused until
        // Initialize has stored one.
        if (_callback == null)
        {
            throw new InvalidOperationException(
                $"{nameof(Initialize)} must be called before any {nameof(Change)} invocation.");
        }

        lock (_state)
        {
            if (_isDisposed)
            {
                return;
            }

            // The record and the timer schedule are replaced together under _lastStateLock, so
            // readers of the record see the data of the latest Change.
            lock (_lastStateLock)
            {
                _lastTimerExecutionData =
                    new TimerExecutionData(
                        _calendarTimeService.GetCurrent(),
                        dueTime,
                        period);
                _timer!.Change(dueTime, period);
            }
        }
    }

    private void TimerCallback(object? state)
    {
        lock (_lastStateLock)
        {
            // The first fire after a finite due time marks that due time as spent, so a later
            // resume reschedules from Period instead of DueTime.
            if (_lastTimerExecutionData.DueTimeInitialized &&
                !_lastTimerExecutionData.DueFired)
            {
                _lastTimerExecutionData.SetDueFired();
            }

            // An infinite period means a one-shot timer, so after this fire there is nothing for a
            // resume to restore.
            if (!_lastTimerExecutionData.PeriodInitialized)
            {
                _lastTimerExecutionData.SetNotWorking();
            }

            _lastTimerExecutionData.LastFireTime = _calendarTimeService.GetCurrent();
        }

        // The callback runs outside the lock, so a long callback does not hold up Change or the
        // resume handler.
        _callback!.Invoke();
    }

    private void PowerModeEvents_Resumed(object? sender, EventArgs a)
    {
        Timer? oldTimer;
        lock (_state)
        {
            if (_isDisposed)
            {
                return;
            }

            // The old timer is swapped for a fresh, unscheduled one under _state and disposed
            // after the lock is released.
            oldTimer = _timer;
            _timer = new Timer(TimerCallback!);
        }

        oldTimer.DisposeAndWait();
        // Disposal is checked again because Dispose may have run while the old timer was being
        // disposed.
        lock (_state)
        {
            if (_isDisposed)
            {
                return;
            }

            lock (_lastStateLock)
            {
                if (!_lastTimerExecutionData.IsWorking)
                {
                    return;
                }

                var now = _calendarTimeService.GetCurrent();
                var passed = now - _lastTimerExecutionData.LastFireTime;

                // Example: with a 10-minute period, a spent due time and the last fire 4 minutes
                // ago, the timer restarts in 6 minutes. Before any fire, LastFireTime is the time
                // of Change, so a 5-minute due time with 3 minutes passed gives 2 minutes. If more
                // time has passed than the interval, the result is negative and is clamped to
                // zero, so the timer fires at once.
                var newInterval = (_lastTimerExecutionData.DueTimeInitialized &&
                                   !_lastTimerExecutionData.DueFired
                                       ? _lastTimerExecutionData.DueTime
                                       : _lastTimerExecutionData.Period)
                                  - passed;
                if (newInterval < TimeSpan.Zero)
                {
                    newInterval = TimeSpan.Zero;
                }

                _timer.Change(
                    newInterval,
                    _lastTimerExecutionData.Period);
            }
        }
    }

    /// <summary>
    /// Mutable record of the last requested schedule and its firing progress. InfiniteTimeSpan
    /// marks an unset due time or period.
    /// </summary>
    private sealed class TimerExecutionData
    {
        /// <summary>
        /// Shared placeholder with unset times, so IsWorking is false until the first Change.
        /// </summary>
        private static readonly TimerExecutionData s_default = new(
            default,
            System.Threading.Timeout.InfiniteTimeSpan,
            System.Threading.Timeout.InfiniteTimeSpan);

        private readonly TimeSpan _dueTime;
        private readonly TimeSpan _period;

        private DateTimeOffset _lastFireTime;
        private bool           _dueFired;
        private bool           _isWorking;

        public TimerExecutionData(DateTimeOffset lastFireTime, TimeSpan dueTime, TimeSpan period)
        {
            LastFireTime = lastFireTime;
            _dueTime = dueTime;
            _period = period;
            // The record counts as working when at least one of the due time and the period is
            // finite.
            _isWorking = DueTimeInitialized || PeriodInitialized;
        }

        public static TimerExecutionData Default => s_default;

        public TimeSpan DueTime => _dueTime;

        public bool DueTimeInitialized => DueTime != System.Threading.Timeout.InfiniteTimeSpan;

        public TimeSpan Period => _period;

        public bool PeriodInitialized => Period != System.Threading.Timeout.InfiniteTimeSpan;

        public DateTimeOffset LastFireTime
        {
            get => _lastFireTime;
            set => _lastFireTime = value;
        }

        public bool DueFired
        {
            get => _dueFired;
            private set => _dueFired = value;
        }

        public bool IsWorking
        {
            get => _isWorking;
            private set => _isWorking = value;
        }

        public void SetDueFired()
        {
            DueFired = true;
        }

        public void SetNotWorking()
        {
            IsWorking = false;
        }
    }
}
