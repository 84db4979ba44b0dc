/*
 * Enforces a per-day limit on analytics hits. The hit count and the period start are kept in
 * values created from the injected data container. The cap starts at the default, is replaced by
 * an asynchronous settings query started in the constructor, and is replaced again whenever the
 * discoverer raises ConfigurationChanged. The first read of Cap in Apply can block for up to 30
 * seconds until that query finishes. Dispose unsubscribes from the discoverer.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.GA.Filter;

using NLog;

using EncodedStrings;
using Protection;
using Guard = Foundation.Analytics.Guards.Guard;

using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Vpn.Sdk.IoC;
using Foundation.Vpn.ServiceDiscovery;
using Foundation.Vpn.ServiceDiscovery.GoogleAnalytics;

namespace Foundation.Analytics.Filters
{
  internal class EventsCapHitFilter : IAnalyticsHitFilter, IDisposable
  {
    private static readonly ILogger Logger;

    private static readonly TimeSpan CapPeriod;

    private static readonly TimeSpan SettingsWaitTimeout;

    /// <summary>
    /// Set once the initial settings query ends, whether it succeeded or failed, so that readers of
    /// Cap stop waiting.
    /// </summary>
    private readonly ManualResetEventSlim settingsReceived;

    /// <summary>
    /// Guards cap, which the background query, the change handler and Apply can touch from
    /// different threads.
    /// </summary>
    private readonly object capLock;

    private readonly IValuable<DateTimeOffset> periodStart;

    private readonly IValuable<long> eventsCount;

    private long cap;

    private readonly IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> settingsDiscoverer;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public EventsCapHitFilter(IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> settingsDiscoverer, [Container("EventsCap")] IDataContainer dataContainer)
    {
      RuntimeGuard.Initialize();
      settingsReceived = new ManualResetEventSlim();
      capLock = new object();
      cap = GoogleAnalyticsSettings.Default.MaxEventsCap;
      this.settingsDiscoverer = Guard.NotNull(settingsDiscoverer, StringTable.Get(1088));
      Guard.NotNull(dataContainer, StringTable.Get(1128));
      SettingsDiscoverer.ConfigurationChanged += new EventHandler<ValueEventArgs<GoogleAnalyticsSettings>>(HandleSettingsUpdated);
      eventsCount = dataContainer.CreateValuable(StringTable.Get(1158), 0L);
      DateTimeOffset minValue = DateTimeOffset.MinValue;
      periodStart = dataContainer.CreateValuable(StringTable.Get(1184), minValue);
      // MinValue marks a stored start that was never written, so the first period begins now
      // rather than counting from year one.
      if (periodStart.Value == minValue)
      {
        periodStart.Value = DateTimeOffset.UtcNow;
      }
      // Runs without awaiting; if the query throws, settingsReceived is still set and the default
      // cap stays in effect.
      Task.Run(new Func<Task>(InitializeCapAsync));
    }

    private IServiceConfigurationDiscoverer<GoogleAnalyticsSettings> SettingsDiscoverer
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return settingsDiscoverer;
      }
    }

    private long Cap
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // If the query hasn't finished within the timeout, Wait simply returns and the current
        // cap, possibly the default, is used.
        settingsReceived.Wait(SettingsWaitTimeout);
        lock (capLock)
        {
          return cap;
        }
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        lock (capLock)
        {
          if (cap == value)
          {
            return;
          }
          cap = value;
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public AnalyticsHitFilterResult Apply(HitBuilder builder)
    {
      long currentCap = Cap;
      // A cap of zero or less turns the limit off, and the hit is counted and let through.
      if (currentCap > 0L)
      {
        // The window resets only when a hit arrives. With a start at 10:00 and a hit the next day
        // at 11:00, the elapsed 25 hours exceed one day, so the count goes to 0 and the start
        // moves to 11:00.
        if (DateTimeOffset.UtcNow - periodStart.Value >= CapPeriod)
        {
          eventsCount.Value = 0L;
          periodStart.Value = DateTimeOffset.UtcNow;
        }
        // With cap 100 and 100 hits already counted, this hit is denied. It returns before the
        // increment, so denied hits don't add to the count.
        if (eventsCount.Value >= currentCap)
        {
          Logger.Warn(CultureInfo.InvariantCulture, StringTable.Get(1206), StringTable.Get(1340), currentCap);
          return AnalyticsHitFilterResult.Deny;
        }
      }
      // Counted only for hits that passed, including when the cap is off.
      eventsCount.Value++;
      return AnalyticsHitFilterResult.Ignore;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
      SettingsDiscoverer.ConfigurationChanged -= new EventHandler<ValueEventArgs<GoogleAnalyticsSettings>>(HandleSettingsUpdated);
      settingsReceived.Dispose();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HandleSettingsUpdated(object sender, ValueEventArgs<GoogleAnalyticsSettings> evt)
    {
      Guard.NotNull(evt, StringTable.Get(1354));
      Logger.Trace(CultureInfo.InvariantCulture, StringTable.Get(1364), StringTable.Get(1396), StringTable.Get(1442), evt.Value.MaxEventsCap);
      Cap = evt.Value.MaxEventsCap;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static EventsCapHitFilter()
    {
      RuntimeGuard.Initialize();
      Logger = LogManager.GetCurrentClassLogger();
      // Length of one counting window, measured from the stored period start.
      CapPeriod = TimeSpan.FromDays(1.0);
      SettingsWaitTimeout = TimeSpan.FromSeconds(30.0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private async Task InitializeCapAsync()
    {
        try
        {
          // The continuation may run on a thread-pool thread, so Cap's setter takes capLock.
          GoogleAnalyticsSettings googleAnalyticsSettings = await SettingsDiscoverer.QueryConfigurationAsync().ConfigureAwait(continueOnCapturedContext: false);
          Cap = googleAnalyticsSettings.MaxEventsCap;
        }
        catch (Exception ex)
        {
          Logger.Warn(ex, "Initial analytics settings query did not complete; using the default events cap.");
        }
        finally
        {
          settingsReceived.Set();
        }
    }
  }
}
