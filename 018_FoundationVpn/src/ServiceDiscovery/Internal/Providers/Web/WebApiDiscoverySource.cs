/*
 * Fetches discovery sections for a VPN location from a web API and broadcasts them to the rest of
 * the app. QuerySections builds a JSON body from the section metadata and posts it through one
 * HttpChannel to the current endpoint. It checks the shape of the response, parses the sections,
 * publishes a SectionsArrivedEvent and returns them. Every call fills in one report and tracks it,
 * whether it succeeds or fails. On failure the cycling endpoint provider moves to the next
 * endpoint, and its change notification repoints the channel's base address. A change in traffic
 * diversion recycles the channel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Diagnostics;
using Foundation.Common.Events;
using Foundation.Common.IO;
using Foundation.Common.Security;
using Foundation.Common.Tracking;
using Foundation.Common.Web;
using Foundation.Extensions;
using Foundation.Premium;
using Foundation.Vpn.Common;
using Foundation.Vpn.Networking;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.ServiceDiscovery.Internal.Embedded;
using Foundation.Vpn.ServiceDiscovery.Internal.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Formatting = Newtonsoft.Json.Formatting;
using FileFormatException = Foundation.Common.IO.FileFormatException;

namespace Foundation.Vpn.ServiceDiscovery.Internal.Providers.Web {
  internal sealed class WebApiDiscoverySource : IServiceDiscoverySource, IDisposable {
    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    private static readonly TimeSpan ErrorsExpiryInterval = TimeSpan.FromMinutes(1D);

    /// <summary>
    /// The endpoint list is read once, shuffled, and becomes the starting order; Cycle advances
    /// through it.
    /// </summary>
    private readonly CyclingValueProvider<Uri> _endpointProvider =
      new CyclingValueProvider<Uri>(Endpoints.AsReadOnly().Shuffle());

    /// <summary>
    /// The setting ServiceDiscoveryUrl (App.config) points discovery at one server, here the
    /// backend stand-in; without it the embedded endpoints are used.
    /// </summary>
    private static Uri[] Endpoints =>
      System.Configuration.ConfigurationManager.AppSettings["ServiceDiscoveryUrl"] is string url
        ? new[] { new Uri(url) }
        : ServiceDiscoveryResource.ServiceDiscoveryEndpoints;

    private readonly HttpChannel _httpChannel;
    private readonly IDisposable _endpointBinding;
    /// <summary>
    /// Maps each section key to a count. Entries are added only while trace logging is on, and the
    /// expiry timer empties it every minute.
    /// </summary>
    private readonly ConcurrentDictionary<string, int> _errorBag = new ConcurrentDictionary<string, int>();
    /// <summary>
    /// Created only when trace logging is on; otherwise it stays null, which is why Dispose uses a
    /// null check.
    /// </summary>
    private readonly Timer _expiryTimer;

    private readonly IProductInstance _product;
    private readonly INetworkStateAwareness _networkStateAwareness;
    private readonly IMetaEventTracker _eventTracker;
    private readonly IUserStatus _userStatus;
    private readonly IEventBus _eventBus;
    private readonly IServiceDiscoveryReportFactory _reportFactory;

    private IProductInstance Product => _product;
    private INetworkStateAwareness NetworkStateAwareness => _networkStateAwareness;
    private IMetaEventTracker EventTracker => _eventTracker;
    private IUserStatus UserStatus => _userStatus;
    private IEventBus EventBus => _eventBus;
    private IServiceDiscoveryReportFactory ReportFactory => _reportFactory;

    public WebApiDiscoverySource(IProductInstance product,
      INetworkStateAwareness networkStateAwareness,
      IMetaEventTracker eventTracker,
      IUserStatus userStatus,
      IEventBus eventBus,
      IServiceDiscoveryReportFactory reportFactory
    ) {
      _product = Check.NotNull(product, nameof(product));
      _networkStateAwareness = Check.NotNull(networkStateAwareness, nameof(networkStateAwareness));
      _eventTracker = Check.NotNull(eventTracker, nameof(eventTracker));
      _userStatus = Check.NotNull(userStatus, nameof(userStatus));
      _eventBus = Check.NotNull(eventBus, nameof(eventBus));
      _reportFactory = Check.NotNull(reportFactory, nameof(reportFactory));

      // Settings: a 15 s timeout, a response cap of 128 * 1024 = 131072 bytes, and JSON as the
      // accepted media type.
      ChannelParameters channelParameters = new ChannelParameters {
        Timeout = TimeSpan.FromSeconds(15D),
        MaxPayloadSize = 128L * 1024,
        AcceptedMediaType = MediaType.Json,
        MaxIdleTime = TimeSpan.FromSeconds(5D),
        CertificateValidator = CertificateValidator.CreateDefaultPredicate(typeof(WebApiDiscoverySource))
      };

      // The channel starts at the provider's current endpoint; later changes arrive through the
      // binding made on the next line.
      _httpChannel = new HttpChannel(_endpointProvider.Value, new HttpChannelMessageHandlerFactory(), channelParameters);
      _endpointProvider.TryObserveValueChanged(OnEndpointValueChanged, out _endpointBinding);
      NetworkStateAwareness.IsTrafficDivertedChanged += OnIsTrafficDivertedChanged;

      if (Logger.IsTraceEnabled)
        _expiryTimer = new Timer(OnExpiryIntervalElapsed, null, ErrorsExpiryInterval, ErrorsExpiryInterval);
    }

    /// <summary>
    /// Returns the parsed sections and publishes them before returning. Cancellation propagates
    /// unchanged, while transport and format failures are wrapped in ServiceDiscoveryException; any
    /// failure cycles to the next endpoint.
    /// </summary>
    public async Task<ICollection<Section>> QuerySections(VpnLocation virtualLocation,
      IReadOnlyCollection<SectionMetadata> items, CancellationToken cancellationToken) {
      Check.NotNull(virtualLocation, nameof(virtualLocation));
      Check.NotNull(items, nameof(items));

      cancellationToken.ThrowIfCancellationRequested();

      // prepare request parameters:
      cancellationToken.ThrowIfCancellationRequested();
      // The request body is an object with one property per section key; see CreateSectionToken
      // for each value.
      string requestContent = CreateResponseJson(items);

      if(Logger.IsTraceEnabled)
        Logger.Trace(CultureInfo.InvariantCulture, "Sending payload:\n{0}", requestContent);
      
      HttpContent request = new StringContent(requestContent);
      request.Headers.ContentType = MediaType.Json;

      cancellationToken.ThrowIfCancellationRequested();

      // Stays null if the request is never created, so the catch-all below may report null
      // location parts.
      Uri requestLocation = null;

      ValueStopwatch stopwatch = ValueStopwatch.StartNew();
      IServiceDiscoveryReport report = ReportFactory.Create();
      report.Duration = TimeDuration.Zero;
      report.Reason = Messages.TrackReasonDiscoverySource;
      // A provisional domain taken from the base address; it is replaced by the full request URI's
      // authority once the request exists.
      report.ServerDomain = _httpChannel.BaseAddress.Authority;
      // Notes hold each key with its token as given, even when CreateSectionToken substitutes a
      // generated value in the body.
      DynamicBag notes = new DynamicBag();
      foreach (SectionMetadata metadata in items)
        notes.Add(metadata.Key, metadata.Token);

      report.Notes = notes;

      // The inner try records error details and always tracks the report; the outer try cycles the
      // endpoint for every exception, including the wrapped ones rethrown from inside.
      try {
        try {
          JToken responseToken;
          using(HttpChannelRequest channelRequest = _httpChannel.CreateRequest(HttpMethod.Post, new Uri(CreateRelativeQuery(virtualLocation), UriKind.Relative), request)) {
            requestLocation = channelRequest.AbsoluteUri;
            report.ServerDomain = requestLocation.Authority;

            try {
              HttpChannelResponse response = await channelRequest.Invoke(cancellationToken).ConfigureAwait(false);

              response.EnsureSuccessStatusCode();

              IPEndPoint endpoint = response.Metadata.RemoteEndPoint;
              if(endpoint != null) {
                report.ServerIP = endpoint.Address;
                report.ServerPort = endpoint.Port;
              }

              responseToken = await response.ReadAsJson(cancellationToken).ConfigureAwait(false);
            }
            finally {
              // Runs even if Invoke or the body read throws, so the report's duration covers both
              // the send and the read.
              report.Duration = stopwatch.Elapsed;
            }
          }

          if(Logger.IsTraceEnabled) {
            Logger.Trace(CultureInfo.InvariantCulture, "Received payload:{0}{1}", Environment.NewLine, responseToken);

            foreach (string key in items.Select(i => i.Key))
              _errorBag.AddOrUpdate(key, 1, (s, i) => i + 1);
          }

          // The root must be a JSON object, and its sections property must also be an object;
          // otherwise FileFormatException leads to a ParseError report.
          if (responseToken.Type != JTokenType.Object)
            throw new FileFormatException(requestLocation,
              string.Format(CultureInfo.InvariantCulture, Messages.FileFormatExceptionResponseRootType,
                responseToken.Type));
          
          JToken sections = ((JObject) responseToken)[ServiceDiscoveryDocument.SectionsKey];
          if(sections == null || sections.Type != JTokenType.Object) {
            string reason =
              string.Format(CultureInfo.InvariantCulture, Messages.FileFormatExceptionResponseMissingElement,
                ServiceDiscoveryDocument.SectionsKey);
            throw new FileFormatException(requestLocation, reason);
          }

          Section[] discoveredSections =
            ServiceDiscoveryDocument.EnumerateSections((JObject) sections).ToArray();
          // A publish failure other than disposal propagates to the outer catch, so the endpoint
          // can still be cycled after a successful HTTP response.
          await PublishSectionsArrived(discoveredSections, cancellationToken).ConfigureAwait(false);

          return discoveredSections;
        }
        catch (OperationCanceledException) {
          report.ErrorCategory = ServiceDiscoveryReportCategory.Canceled;
          // If the caller's token was not cancelled, the cancellation is recorded as a request
          // timeout.
          report.ErrorCode = cancellationToken.IsCancellationRequested
            ? Messages.ErrorCodeDiscoveryCanceled
            : Messages.ErrorCodeRequestTimeOut;

          throw;
        }
        catch (HttpChannelException ex) {
          ResponseMetadata metadata = ex.ResponseMetadata;

          IPEndPoint endpoint = metadata.RemoteEndPoint;
          if(endpoint != null) {
            report.ServerIP = endpoint.Address;
            report.ServerPort = endpoint.Port;
          }

          report.ErrorCategory = ServiceDiscoveryReportCategory.Canceled;

          // The metadata's exception is preferred to the base exception. A WebException gives its
          // status name, for example "ConnectFailure".
          Exception exception = metadata.Exception ?? ex.GetBaseException();
          if(exception is WebException webException)
            report.ErrorCode = webException.Status.ToString();
          else if(exception is TimeoutException)
            report.ErrorCode = Messages.ErrorCodeRequestTimeOut;
          else
            report.ErrorCode = exception.Message;

          throw new ServiceDiscoveryException(report.ErrorCode, ex);
        }
        catch (FileFormatException ex) {
          report.ErrorCategory = ServiceDiscoveryReportCategory.ParseError;
          report.ErrorCode = ex.Message;
          throw new ServiceDiscoveryException(ex.Message, ex);
        }
        finally {
          // Exactly one report is tracked per call, on success and on failure alike.
          EventTracker.Track(report);
        }
      }
      catch (OperationCanceledException) {
        _endpointProvider.Cycle();
        throw;
      }
      catch (ServiceDiscoveryException) {
        _endpointProvider.Cycle();
        throw;
      }
      catch (Exception ex) {
        // Exceptions not handled above are reported with the request URI and its parts before the
        // endpoint is cycled.
        ExceptionPolicy.ReportException(ex, new Dictionary<string, object> {
          [WebApiDiscoverySourceKeys.RequestLocation] = requestLocation,
          [WebApiDiscoverySourceKeys.RequestServer] = requestLocation?.Authority,
          [WebApiDiscoverySourceKeys.RequestPath] = requestLocation?.LocalPath,
          [WebApiDiscoverySourceKeys.RequestQuery] = requestLocation?.Query
        });

        // move to next endpoint for faulted request
        _endpointProvider.Cycle();
        throw;
      }
    }

    /// <summary>
    /// The event handler is removed and the binding disposed before the channel, so no recycle or
    /// base-address update reaches a disposed channel.
    /// </summary>
    public void Dispose() {
      NetworkStateAwareness.IsTrafficDivertedChanged -= OnIsTrafficDivertedChanged;

      _endpointBinding?.Dispose();
      _httpChannel.Dispose();
      _expiryTimer?.Dispose();
      _endpointProvider.Dispose();
    }

    /// <summary>
    /// A token is used as given unless it is missing or JSON null. Otherwise the method builds {id,
    /// generated_at} with Unix seconds, for example 1970-01-01T00:01:40Z becomes 100, and 0 when
    /// there is no timestamp.
    /// </summary>
    private static JToken CreateSectionToken(SectionMetadata metadata) {
      JToken token = metadata.Token;
      if (token != null && token.Type != JTokenType.Null)
        return token;

      string id = metadata.Id;
      TimeOffset generatedAt = metadata.GeneratedAt;
      long generatedAtSeconds = generatedAt == null ? 0L : Chrono.ToUnixTimeSeconds(generatedAt);

      return new JObject {
        { "id", id },
        { "generated_at", generatedAtSeconds }
      };
    }

    private static string CreateResponseJson(IEnumerable<SectionMetadata> items) {
      JObject root = new JObject();
      foreach (SectionMetadata metadata in items)
        root.Add(metadata.Key, CreateSectionToken(metadata));

      // JObject.Add throws on a repeated key, so duplicate section keys fail here, before the
      // request is sent or any endpoint is cycled.
      return root.ToString(Formatting.None);
    }

    /// <summary>
    /// A disposed event bus is only logged, so the sections are still returned. Any other publish
    /// failure is logged and rethrown.
    /// </summary>
    private async Task PublishSectionsArrived(Section[] discoveredSections, CancellationToken publishCancellationToken) {
      try {
        await EventBus.PublishAsync(
          new SectionsArrivedEvent(discoveredSections),
          publishCancellationToken).ConfigureAwait(false);
      }
      catch (ObjectDisposedException e) {
        Logger.Error(e, Messages.DiscoveryPublishingOfSectionsFailed, Messages.DiscoveryPublishingOfSectionFailedReasonDisposed);
      }
      catch (Exception e) {
        Logger.Error(e, Messages.DiscoveryPublishingOfSectionsFailed, Messages.DiscoveryPublishingOfSectionFailedReasonDisposed);
        throw;
      }
    }

    private void OnExpiryIntervalElapsed(object state) {
      // Snapshots the keys, so keys added during the sweep remain until the next tick.
      ImmutableArray<string> keys = _errorBag.Keys.ToImmutableArray();
      foreach (string key in keys) {
        _errorBag.TryRemove(key, out int count);
        Logger.Trace("Removed content '{0}' ({1}) from error bag.", key, count);
      }
    }

    private void OnIsTrafficDivertedChanged(object sender, ValueEventArgs<bool> e) {
      // Blocks the thread raising the event until the channel has been recycled.
      _httpChannel.Recycle(true).Wait();
    }

    private void OnEndpointValueChanged(object sender, ValueEventArgs<Uri> e) {
      // Invoked when the provider cycles, so the next request goes to the new endpoint.
      _httpChannel.UpdateBaseAddress(e.Value);
    }

    /// <summary>
    /// Builds the relative query. A missing discovery channel yields an empty doorway_id, the brand
    /// is lowercased, the version keeps three parts (e.g. 5.2.1), and premium is "1" or "0".
    /// </summary>
    private string CreateRelativeQuery(VpnLocation location) => string.Format(CultureInfo.InvariantCulture,
      "api/v2/discover/vpn/content?doorway_id={0}&brand={1}&product_version={2}&device_token={3}&location={4}&premium={5}",
      WebUtility.UrlEncode(Product.ServiceDiscoveryChannel?.Value),
      WebUtility.UrlEncode(Product.Brand.ToLowerInvariant()),
      Product.Version.ToString(3),
      WebUtility.UrlEncode(Product.DeviceHash.Value),
      WebUtility.UrlEncode(location.Code),
      UserStatus.IsPremium ? "1" : "0");
  }
}
