/*
 * Queues tracked events in file-backed storage under the temp folder and sends them in batches
 * over HTTP to one of several endpoints. The constructor builds the endpoint rotation before the
 * event log, because the HTTP channel takes its first address from the endpoint switch. Track and
 * Flush both go to the EventLog, which feeds the backlog, which sends through the HttpChannel. A
 * backlog endpoint failure or a traffic-diversion change cycles the endpoint provider, and the
 * switch's change event then moves the channel to the new address. Dispose removes the
 * subscriptions and disposes the backlog, log, channel and endpoint objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Velbelor.Windows.Sdk.Tracking;
using Foundation.Extensions;
using Foundation.Vpn.Sdk.IoC;
using NLog;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.Security;
using Foundation.Common.Tracking;
using Foundation.Common.Tracking.Distribution;
using Foundation.Common.Tracking.Distribution.Channel;
using Foundation.Common.Tracking.Distribution.Events;
using Foundation.Common.Tracking.Distribution.Storage;
using Foundation.Common.Web;
using Foundation.Vpn.Common;
using IEventSerializer = Foundation.Common.Tracking.Distribution.Events.IEventSerializer;

namespace Velbelor.Windows.Sdk.Tracking
{
  internal sealed class EventTrackingService : IEventTracker, IEventQueue, IDisposable
  {
    private static readonly ILogger Logger;
    /// <summary>
    /// Becomes the distribution policy's Longevity, set to one day in the static constructor.
    /// </summary>
    private static readonly TimeSpan EventLongevity;
    /// <summary>
    /// Passed to the HTTP channel as its connection lease (60 s).
    /// </summary>
    private static readonly TimeSpan MaxConnectionLease;
    /// <summary>
    /// Passed to the HTTP channel as its idle limit (100 s).
    /// </summary>
    private static readonly TimeSpan MaxIdleTime;
    /// <summary>
    /// Holds the shuffled endpoint list; each Cycle call advances to the next endpoint and returns
    /// it.
    /// </summary>
    private CyclingValueProvider<Uri> _endpointProvider;
    /// <summary>
    /// Filled through a ref argument in InitializeEndpoints and disposed first in Dispose, so
    /// OnEndpointChanged stops firing during teardown.
    /// </summary>
    private IDisposable _endpointSubscription;
    private IDisposable _endpointFailedSubscription;
    private ImmutableSortedSet<Uri> _endpoints;
    private ValueProviderSwitch<Uri> _endpointSwitch;
    private EventBacklog _eventBacklog;
    private EventLog _eventLog;
    private HttpChannel _httpChannel;
    private readonly Foundation.Common.Tracking.Distribution.Events.GlobalPropertiesEventBuilder _globalPropertiesEventBuilder;
    private readonly INetworkStateAwareness _networkStateAwareness;
    /// <summary>
    /// Injected under the key "IsTrafficDiverted" and handed to the EventBacklog unchanged.
    /// </summary>
    private readonly IValueProvider<Bool> _isTrafficDiverted;

    [MethodImpl(MethodImplOptions.NoInlining)]
    static EventTrackingService()
    {
      KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.DAPGNLFKEPOAHOCCADGIEGBCMMFLLDMCCEAE();
      Logger = LogManager.GetCurrentClassLogger();
      EventLongevity = TimeSpan.FromDays(1);
      MaxConnectionLease = TimeSpan.FromSeconds(60);
      MaxIdleTime = TimeSpan.FromSeconds(100);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public EventTrackingService(Foundation.Common.Tracking.Distribution.Events.GlobalPropertiesEventBuilder globalPropertiesEventBuilder, INetworkStateAwareness networkStateAwareness, [global::Foundation.Vpn.Sdk.IoC.KeyAttribute("IsTrafficDiverted")] IValueProvider<Bool> isTrafficDiverted)
    {
      KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.DAPGNLFKEPOAHOCCADGIEGBCMMFLLDMCCEAE();
      _globalPropertiesEventBuilder = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(globalPropertiesEventBuilder, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(2500));
      _networkStateAwareness = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(networkStateAwareness, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(2560));
      _isTrafficDiverted = PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(isTrafficDiverted, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(2606));
      // Removed again in Dispose; without that, the awareness service would keep this instance
      // alive and keep cycling a disposed provider.
      NetworkStateAwareness.IsTrafficDivertedChanged += new ValueEventHandler<bool>(OnTrafficDivertedChanged);
      // Must run before InitializeEventLog, which reads _endpointSwitch.Value for the channel's
      // first address.
      InitializeEndpoints();
      InitializeEventLog();
    }

    private Foundation.Common.Tracking.Distribution.Events.GlobalPropertiesEventBuilder GlobalPropertiesEventBuilder
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _globalPropertiesEventBuilder;
      }
    }

    private INetworkStateAwareness NetworkStateAwareness
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _networkStateAwareness; }
    }
    private IValueProvider<Bool> IsTrafficDiverted
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return _isTrafficDiverted; }
    }

    # region IDisposable implementation
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
      _endpointFailedSubscription?.Dispose();
      _endpointSubscription?.Dispose();
      if (_eventBacklog != null)
      {
        // Waits synchronously for the asynchronous disposal before the synchronous Dispose, so
        // Dispose returns only after that disposal has finished.
        _eventBacklog.DisposeAsync().AsTask().Wait();
        _eventBacklog.Dispose();
      }
      _eventLog?.Dispose();
      _httpChannel?.Dispose();
      if (NetworkStateAwareness != null)
      {
        // Removal matches the handler added in the constructor because both delegates wrap the
        // same method on the same instance.
        NetworkStateAwareness.IsTrafficDivertedChanged -= new ValueEventHandler<bool>(OnTrafficDivertedChanged);
      }
      _endpointSwitch?.Dispose();
      _eventLog?.Dispose();
      _endpointProvider?.Dispose();
    }
    # endregion

    # region IEventQueue implementation
    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task Flush()
    {
      try
      {
        // Passes true to the log's Flush. Any exception is logged and swallowed, so callers of
        // Flush never see a failure.
        await _eventLog.Flush(true).ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        Logger.Error(ex, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(6322));
      }
    }
    # endregion

    # region IEventTracker implementation
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Track(string e, IReadOnlyDictionary<string, object> o)
    {
      // Events pass through the builders added in InitializeEventLog before reaching the backlog.
      _eventLog.Track(e, o);
    }
    # endregion

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeEndpoints()
    {
      // The ordinal absolute-URI comparer orders the set and collapses any duplicate addresses
      // into one entry.
      ImmutableSortedSet<Uri>.Builder builder = ImmutableSortedSet.CreateBuilder(Comparer.AbsoluteUriOrdinal);
      builder.Add(new Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(2644)));
      builder.Add(new Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(2780)));
      builder.Add(new Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(2918)));
      builder.Add(new Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3056)));
      _endpoints = builder.ToImmutable();
      // Shuffling the list means separate instances start at, and cycle through, the endpoints in
      // different orders.
      _endpointProvider = new CyclingValueProvider<Uri>(_endpoints.ToReadOnlyList().Shuffle());
      _endpointSwitch = new ValueProviderSwitch<Uri>(_endpointProvider);
      // The switch reports the provider's value changes to OnEndpointChanged, which keeps the
      // channel's base address in step with the cycled endpoint.
      _endpointSwitch.TryObserveValueChanged(new ValueEventHandler<Uri>(OnEndpointChanged), ref _endpointSubscription);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeEventLog()
    {
      string storagePath = Path.Combine(Path.GetTempPath(), OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3194));
      // Batches hold at most 30 events, each event is tried at most 10 times, and events older
      // than one day (EventLongevity) fall under the longevity limit.
      DistributionPolicy policy = new DistributionPolicy
      {
        BatchLimit = 30,
        Longevity = EventLongevity,
        MaxBufferQuiescence = TimeSpan.FromSeconds(60),
        MaxSendAttempts = 10
      };
      IBatchAdapterFactory batchAdapterFactory = new FPAKKFJGJDGACODGDAFDJEPIDIONCPCCBOKE();
      // Uses the same 1048576 bytes (1 MiB) figure as the channel's MaxPayloadSize.
      IEventRecordSerializationStrategy serializationStrategy = new DefaultEventRecordSerializationStrategy(1048576L);
      IEventSerializer eventSerializer = new LGLGEGHGKDHILBGODIDAKFKHLNOODECCKAIN();
      IEventStorage storage = new FileEventStorage(serializationStrategy, storagePath);
      ChannelParameters channelParameters = new ChannelParameters
      {
        CertificateValidator = CertificateValidator.CreateDefaultPredicate(GetType()),
        MaxConnectionLease = MaxConnectionLease,
        MaxPayloadSize = 1048576L,
        MaxIdleTime = MaxIdleTime
      };
      // The channel starts on the switch's current endpoint; later changes reach it only through
      // UpdateBaseAddress.
      _httpChannel = new HttpChannel(_endpointSwitch.Value, channelParameters);
      _eventBacklog = new EventBacklog(policy, _httpChannel, IsTrafficDiverted, storage, batchAdapterFactory, eventSerializer);
      _eventBacklog.EndpointFailed += new ValueEventHandler<Uri>(OnEndpointFailed);
      // Wraps the unsubscribe in a disposable so Dispose can detach OnEndpointFailed through the
      // same path as the other subscriptions.
      _endpointFailedSubscription = Disposable.Create(new Action(UnsubscribeEndpointFailed));
      IEventBacklog backlog;
      // A quirk flag chooses whether the log writes through a logging decorator. _eventBacklog
      // always keeps the undecorated instance, so failure events and disposal use it directly.
      if (Quirks.Instance.Get<bool>(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3234)).Value)
      {
        backlog = new LoggingEventBacklogDecorator(_eventBacklog);
      }
      else
        backlog = _eventBacklog;
      // The log feeds whichever backlog was chosen above and gets a 60-second time span.
      _eventLog = new EventLog(backlog, TimeSpan.FromSeconds(60));
      // Builders are added in order: sequence number, Unix timestamp, then the injected
      // global-properties builder.
      _eventLog.AddEventBuilder(new SequenceNumberEventBuilder(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3256), OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3278), 1L));
      _eventLog.AddEventBuilder(new UnixTimestampEventBuilder(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3294)));
      _eventLog.AddEventBuilder(GlobalPropertiesEventBuilder);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEndpointChanged(object sender, ValueEventArgs<Uri> args)
    {
      PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(args.Value, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3306));
      // The null-conditional is needed because this handler is subscribed in InitializeEndpoints,
      // before InitializeEventLog creates the channel.
      _httpChannel?.UpdateBaseAddress(args.Value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEndpointFailed(object sender, ValueEventArgs<Uri> args)
    {
      Uri failedEndpoint = args.Value;
      // Cycle returns the next endpoint, which is logged with the failed one; the change event
      // from the switch then updates the channel.
      Uri nextEndpoint = _endpointProvider.Cycle();
      Logger.Warn(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(3320), failedEndpoint, nextEndpoint);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnTrafficDivertedChanged(object sender, ValueEventArgs<bool> args)
    {
      // Cycles on every diversion change, whether the new value is true or false, so the next send
      // uses a different endpoint.
      _endpointProvider.Cycle();
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void UnsubscribeEndpointFailed()
    {
      // Runs when _endpointFailedSubscription is disposed, detaching the handler added in
      // InitializeEventLog.
      _eventBacklog.EndpointFailed -= new ValueEventHandler<Uri>(OnEndpointFailed);
    }
  }
}
