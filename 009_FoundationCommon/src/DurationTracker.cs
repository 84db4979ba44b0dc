/*
 * Times and traces operations through disposable scopes logged with NLog. DebugDuration returns a
 * context that starts a stopwatch on creation and logs at Debug on disposal if the elapsed time
 * exceeded a threshold. When tracing is off it returns Disposable.Empty and measures nothing.
 * TraceOperation logs an entry line at Trace immediately and an exit line when its result is
 * disposed, optionally combined with a duration scope. User data passed to either path is
 * flattened by FormatEnumerables before logging.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using Foundation.Common.Serialization;
using NLog;
using System.Collections;

namespace Foundation.Common;

public static class DurationTracker
{
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    private static readonly TimeSpan DefaultThreshold = TimeSpan.FromMilliseconds(100);
    /// <summary>
    /// Computed once per process: when the build component of the assembly's file version is 99,
    /// tracing counts as enabled regardless of the logger's level.
    /// </summary>
    private static readonly bool _isDebugVersion = typeof(DurationTracker).Assembly.GetFileVersionShort().Build == 99;

    private static bool IsDebugVersion => _isDebugVersion;

    /// <summary>
    /// Gates creation of every DurationContext, although the messages it writes go out at Debug
    /// level.
    /// </summary>
    private static bool IsTraceEnabled => IsDebugVersion || Logger.IsTraceEnabled();

    public static IDisposable DebugDuration<T>(
        [CallerMemberName] string operation = "",
        object userData = null,
        bool traceStart = false)
    {
        return DebugDuration<T>(DefaultThreshold, operation, userData, traceStart);
    }

    public static IDisposable DebugDuration<T>(
        TimeSpan threshold,
        [CallerMemberName] string operation = "",
        object userData = null,
        bool traceStart = false)
    {
        return DebugDuration(typeof(T), threshold, operation, userData, traceStart);
    }

    public static IDisposable DebugDuration(Type type,
        [CallerMemberName] string operation = "",
        object userData = null,
        bool traceStart = false)
    {
        return DebugDuration(type, DefaultThreshold, operation, userData, traceStart);
    }

    public static IDisposable DebugDuration(
        Type type,
        TimeSpan threshold,
        [CallerMemberName] string operation = "",
        object userData = null,
        bool traceStart = false)
    {
        Check.NotNull(type);
        IDisposable disposable = Disposable.Empty;

        // When tracing is off, the caller still gets a disposable it can use in a using block, but
        // no stopwatch is started.
        if (IsTraceEnabled)
        {
            disposable = new DurationContext(type.Name, operation, userData, threshold, traceStart);
        }

        return disposable;
    }

    public static IDisposable TraceOperation<T>(
        this T caller,
        [CallerMemberName] string operation = "",
        object userData = null,
        bool debugDuration = false)
    {
        // The caller instance is not used. Only its static type T names the logger, so a derived
        // object held in a base-typed variable logs under the base type.
        return TraceOperation<T>(operation, userData, debugDuration);
    }

    public static IDisposable TraceOperation(
        Type type,
        [CallerMemberName] string operation = "",
        object userData = null,
        bool debugDuration = false)
    {
        IDisposable activity = Disposable.Empty;

        // A null type produces no log lines at all and a no-op disposable.
        if (type is null)
        {
            return activity;
        }

        var logger = LogManager.GetLogger(type.FullName);

        logger.Trace(CultureInfo.InvariantCulture, "{0} -> ...", operation);
        // The exit message is deferred into the returned disposable, so it is written when the
        // caller's scope ends, using the same logger and operation name as the entry line.
        activity = Disposable.Create<NLog.Logger, string>((log, op) => log.Trace(CultureInfo.InvariantCulture, "{0} <- ...", op), logger, operation);

        if (debugDuration)
        {
            // Uses the default 100 ms threshold and does not request a start message, since the
            // entry line above already marks the start.
            IDisposable duration = DebugDuration(type, operation, userData);
            return Disposable.Create(activity, duration);
        }

        return activity;
    }

    public static IDisposable TraceOperation<T>([CallerMemberName] string operation = "", object userData = null, bool debugDuration = false)
    {
        return TraceOperation(typeof(T), operation, userData, debugDuration);
    }

    /// <summary>
    /// Turns user data into something loggable. Strings are matched before IEnumerable because a
    /// string is itself an enumerable of chars. Dictionaries become JSON. Other values are returned
    /// unchanged.
    /// </summary>
    private static object FormatEnumerables(object anyField)
    {
        switch (anyField)
        {
            case string str:
                return str;
            case IDictionary dictionary:
                return ObjectFormatter.FormatToJson(dictionary);
            case IEnumerable enumerable:
                // Null items are dropped before the rest are turned into strings. For example, a
                // list of 1, null and 2 passes "1" and "2" to Format.
                var formatted = enumerable.Cast<object>().Where(item => item != null).Select(item => item.ToString()).Format();
                return formatted;
            default:
                return anyField;
        }
    }

    private class DurationContext : IDisposable
    {
        private readonly ValueStopwatch _stopwatch;

        private readonly string _name;
        private readonly string _operation;
        private readonly object _userData;
        private readonly TimeSpan _threshold;
        private readonly bool _traceStart;

        public DurationContext(string name, string operation, object userData, TimeSpan threshold, bool traceStart)
        {
            // The stopwatch starts before OnStart runs, so any time spent writing the start
            // message is included in the measured duration.
            _stopwatch = ValueStopwatch.StartNew();
            _name = name;
            _operation = operation;
            _userData = userData;
            _threshold = threshold;
            _traceStart = traceStart;

            // Must come after the field assignments, because OnStart reads _traceStart and the
            // other fields.
            OnStart();
        }

        public void Dispose()
        {
            var elapsed = _stopwatch.Elapsed;
            // The comparison is strict. With the 100 ms default, a 150 ms run is logged and a run
            // of exactly 100 ms is not.
            if (elapsed > _threshold)
            {
                OnExceededDuration(_name, _operation, _userData, elapsed);
            }
        }

        private static void OnExceededDuration(string name, string operation, object userData, TimeSpan duration)
        {
            // Formatting or logging failures are caught and reported at Error, so disposing the
            // scope does not throw because of bad user data.
            try
            {
                userData = DurationTracker.FormatEnumerables(userData);

                if (userData is null)
                {
                    Logger.Debug(CultureInfo.InvariantCulture,
                                 "{0}.{1} execution time exceeded {2}.",
                                 name,
                                 operation,
                                 duration);
                } else
                {
                    Logger.Debug(CultureInfo.InvariantCulture,
                                 "{0}.{1} execution time exceeded {2}: {3}",
                                 name,
                                 operation,
                                 duration,
                                 userData);
                }
            } catch (Exception e)
            {
                Logger.Error(e, $"Failed to report on {nameof(OnExceededDuration)}.");
            }
        }

        /// <summary>
        /// Same formatting and error handling as the exceeded-duration report, but it writes an
        /// entry line with the user data in parentheses when present.
        /// </summary>
        private static void OnStart(string name, string operation, object userData)
        {
            try
            {
                userData = DurationTracker.FormatEnumerables(userData);

                if (userData is null)
                {
                    Logger.Debug(CultureInfo.InvariantCulture, "{0}.{1} -> ...", name, operation);
                } else
                {
                    Logger.Debug(CultureInfo.InvariantCulture, "{0}.{1} ({2}) -> ...", name, operation, userData);
                }
            } catch (Exception e)
            {
                Logger.Error(e, $"Failed to report on {nameof(OnStart)}.");
            }
        }

        private void OnStart()
        {
            if (!_traceStart)
            {
                return;
            }

            OnStart(_name, _operation, _userData);
        }
    }
}
