/*
 * Watches for WMI events and hands each one out as a typed TEvent object. The constructor builds a
 * WQL event query from the cached class name, a polling interval and an optional condition. It
 * runs against the given scope or the default path and subscribes to the inner watcher. Events are
 * pulled with WaitForNextEvent or pushed through EventArrived once Start is called, and
 * WmiClassFactory converts each raw event. Dispose removes the subscription before disposing the
 * inner watcher.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Management;
using Foundation.Common.Diagnostics;
using NLog;

namespace Foundation.Common.Instrumentation;

[SuppressMessage("ReSharper", "StaticMemberInGenericType", Justification = "intended per-generic-param")]
public sealed class ManagementEventWatcher<TEvent> : IDisposable where TEvent : class
{
    private static readonly TimeSpan DefaultPollingInterval;
    private static readonly ManagementClassCache<TEvent> ClassCache;
    private static readonly ILogger Logger;

    private readonly ManagementEventWatcher _watcher;

    /// <summary>
    /// Constructs via specifications - if null, default server scope applied. Query generated from class.
    /// </summary>
    /// <remarks>
    /// <see href="http://msdn.microsoft.com/en-us/library/system.management.managementeventwatcher.aspx" />
    /// </remarks>
    public ManagementEventWatcher(string scope = null, string condition = null,
        EventWatcherOptions options = null, TimeSpan? pollingInterval = null)
    {
        ManagementScope managementScope = scope is not null
            ? new ManagementScope(scope)
            : new ManagementScope(ManagementPath.DefaultPath);

        // The interval becomes the query's WITHIN polling clause, so with no argument the query
        // polls every second.
        var query = new WqlEventQuery(ClassCache.ClassName,
            pollingInterval ?? DefaultPollingInterval, condition);

        _watcher = new ManagementEventWatcher(managementScope, query, options);
        // Subscribing here means events are forwarded as soon as Start is called. Dispose must
        // remove this handler.
        _watcher.EventArrived += OnEventArrived;
    }

    public event EventHandler<ValueEventArgs<TEvent>> EventArrived;

    public void Dispose()
    {
        _watcher.EventArrived -= OnEventArrived;
        _watcher.Dispose();
    }

    public void Start()
    {
        _watcher.Start();
    }

    public void Stop()
    {
        _watcher.Stop();
    }

    public TEvent WaitForNextEvent()
    {
        ManagementBaseObject arrivedEvent = _watcher.WaitForNextEvent();
        // A null result from the inner watcher is returned as null and is not converted.
        return arrivedEvent is null ? null : WmiClassFactory<TEvent>.Create(arrivedEvent);
    }

    private void OnEventArrived(object sender, EventArrivedEventArgs e)
    {
        // Conversion and subscriber handlers both run inside this try, so their exceptions are
        // logged with the WMI class name. They do not propagate into the inner watcher's event
        // dispatch.
        try
        {
            var evt = WmiClassFactory<TEvent>.Create(e.NewEvent);
            EventArrived?.Invoke(this, ValueEventArgs.Create(evt));
        }
        catch (Exception ex)
        {
            Logger.Error(ex, CultureInfo.InvariantCulture, "Handled to prevent throwing from WMI event delegation. Object type was '{type}'", ClassCache.ClassName);
        }
    }

    /// <summary>
    /// Sets the one-second default, the per-TEvent class cache and the logger before any instance
    /// is built.
    /// </summary>
    static ManagementEventWatcher()
    {
        DefaultPollingInterval = TimeSpan.FromSeconds(1);
        ClassCache = new ManagementClassCache<TEvent>();
        Logger = LogManager.GetCurrentClassLogger();
    }
}
