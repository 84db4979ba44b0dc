using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using NLog;

namespace Foundation.Common.Web
{
    /// <summary>
    /// Represents an HTTP communication channel for a RESTful interface.
    /// </summary>
    public sealed class HttpChannel : IDisposable
    {
        private static readonly ILogger Log =
            LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Contains the resolved IP addresses organized by host name.
        /// </summary>
        internal static readonly
            ConcurrentDictionary<Uri, IPAddress[]> ResolvedBaseUriAddresses =
            new ConcurrentDictionary<Uri, IPAddress[]>();

        /// <summary>
        /// 4096 &lt;&lt; 3 = 32768 bytes.
        /// </summary>
        internal const int MaxPayloadSize = 4096 << 3;

        internal const int DefaultTimeoutMs = 6000;
        internal static readonly
            TimeSpan DefaultTimeout = TimeSpan.FromMilliseconds(DefaultTimeoutMs);

        internal const int AbortTimeoutMs = 45000;
        internal static readonly
            TimeSpan AbortTimeout = TimeSpan.FromMilliseconds(AbortTimeoutMs);

        internal const int MaxIdleTimeMs = 15000;
        internal const int MaxConnectionLeaseMs = 24000;

        /// <summary>
        /// Represents the underlying HTTP client component.
        /// </summary>
        private RefCountedHttpClient httpClient;

        internal NameValueCollection InternalQueryParameters { get; set; }

        internal HttpClient InternalHttpClient
            => Interlocked.CompareExchange(ref httpClient, null, null);

        /// <summary>
        /// Gets the default HTTP headers collection which is passed on every
        /// performed request unless it's overwritten within the concrete
        /// request instance.
        /// </summary>
        public HttpRequestHeaders DefaultRequestHeaders
            => InternalHttpClient?.DefaultRequestHeaders;

        /// <summary>
        /// Gets the base address or rather the URI which was passed to the
        /// private constructor when initializing the instance.
        /// </summary>
        public Uri BaseAddress => InternalHttpClient?.BaseAddress;

        /// <summary>
        /// Gets the message handler factory.
        /// </summary>
        /// <value>
        /// The message handler factory.
        /// </value>
        public IHttpChannelMessageHandlerFactory MessageHandlerFactory {
            get;
        }

        private ChannelParameters Parameters { get; set; }

        public HttpChannel(
            [NotNull] Uri baseEndpoint,
            [NotNull] IHttpChannelMessageHandlerFactory messageHandlerFactory,
            ChannelParameters parameters) : this(baseEndpoint, messageHandlerFactory, parameters, null)
        {
        }

        internal HttpChannel(
            [NotNull] Uri baseEndpoint,
            [NotNull] IHttpChannelMessageHandlerFactory messageHandlerFactory,
            ChannelParameters parameters,
            NameValueCollection queryParameters)
        {
            Check.NotNull(baseEndpoint, nameof(baseEndpoint));
            Check.NotNull(messageHandlerFactory, nameof(messageHandlerFactory));

            // Relative URIs are turned into HTTPS; any scheme other than http or https throws.
            baseEndpoint = FixupBaseUri(baseEndpoint);

            ResolveNonCachedUri(baseEndpoint);

            MessageHandlerFactory = messageHandlerFactory;

            // We need a separate instance of parameters to prevent side effects
            Parameters = parameters?.Clone() ?? new ChannelParameters();

            InternalQueryParameters = queryParameters;

            Log.Debug(CultureInfo.InvariantCulture,
                "Initializing HttpChannel with base address {0}.",
                baseEndpoint.ScramblePassword());

            // true allows the initially null field; the first client is built here.
            UpdateHttpClient(baseEndpoint, true);
        }

        /// <summary>
        /// Fixes up the base URI so that relative HTTPS Uri's can also be used.
        /// </summary>
        /// <param name="c">The uri</param>
        /// <returns></returns>
        private static Uri FixupBaseUri(Uri c)
        {
            if (!c.IsAbsoluteUri)
            {
                var uriBuilder = new UriBuilder(Uri.UriSchemeHttps, c.ToString());
                Log.Error(
                    $"The base address '{c}' is not absolute, assuming '{uriBuilder.Uri}'.");

                return uriBuilder.Uri;
            }

            if (!string.Equals(c.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(c.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentOutOfRangeException(nameof(c), c,
                    "Argument is not a HTTP(S) URI.");
            }
            return c;
        }

        /// <summary>
        /// Disposes the specified parameter.
        /// </summary>
        /// <param name="c">The c.</param>
        private static void SafeRelease(RefCountedHttpClient c)
        {
            Log.Trace(CultureInfo.InvariantCulture, "Called for {0}.", c);

            try
            {
                // Release may dispose the client; failures are only logged so the swap path never
                // throws.
                c.Release();
            }
            catch (Exception e)
            {
                Log.Error(e,
                    CultureInfo.InvariantCulture,
                    "Unable to dispose '{0}'.",
                    c);
            }
        }

        /// <summary>
        /// Resolves and cache domains collection.
        /// </summary>
        /// <param name="defaultDomains">The default domains.</param>
        public static void ResolveAndCacheDomainsCollection(
            IReadOnlyCollection<Uri> defaultDomains)
        {
            if (defaultDomains != null)
            {
                foreach (var uri in defaultDomains)
                    ResolveNonCachedUri(FixupBaseUri(uri));
            }
        }

        /// <summary>
        /// async void: callers never wait for the lookup, and the cache may still be empty right
        /// after construction. Only SocketException is caught here.
        /// </summary>
        static async void ResolveNonCachedUri(Uri address)
        {
            try
            {
                // Only the first resolution of an address is stored. Later changes of the host's
                // IP addresses are not refreshed in this cache.
                if (ResolvedBaseUriAddresses.ContainsKey(address))
                    return;

                // ConfigureAwait(false) keeps the continuation off the caller's synchronisation
                // context.
                var host = await Dns.GetHostEntryAsync(address.Host)
                    .ConfigureAwait(false);

                ResolvedBaseUriAddresses.TryAdd(address, host.AddressList);
            }
            catch (SocketException e)
            {
                Log.Error($"There is an issue resolving the hostname '{address.ScramblePassword()}': {e.Message}");
            }
        }

        /// <summary>
        /// Updates the base address of the HTTP channel.
        /// </summary>
        /// <param name="baseEndpoint">The base endpoint.</param>
        public void UpdateBaseAddress([NotNull] Uri baseEndpoint)
        {
            baseEndpoint = FixupBaseUri(Check.NotNull(baseEndpoint, nameof(baseEndpoint)));
            ResolveNonCachedUri(baseEndpoint);

            Log.Debug(CultureInfo.InvariantCulture,
                      "Updating base address {0}.",
                      baseEndpoint.ScramblePassword());

            UpdateHttpClient(baseEndpoint, false);
        }

        /// <summary>
        /// Updates the dispatching parameters by resetting the instance of the
        /// HTTP client.
        /// </summary>
        /// <remarks>
        /// Any reference to the old instance used so far is released and will
        /// cause a disposal in its <see cref="RefCountedHttpClient.Release"/>
        /// method, once the reference count reached zero. 
        /// </remarks>
        /// <param name="parameters">The parameters.</param>

        public void UpdateParameters(ChannelParameters parameters)
        {
            Log.Debug(CultureInfo.InvariantCulture, "Updating parameters.");

            // We need a separate instance of the parameters to prevent
            // side effects by targets below.
            Parameters = parameters?.Clone() ?? new ChannelParameters();

            UpdateHttpClient(null, false);
        }

        /// <summary>
        /// Recycles the HTTP client in any case.
        /// </summary>
        /// <remarks>
        /// Any reference to the old instance used so far is released will
        /// cause a disposal in its <see cref="RefCountedHttpClient.Release"/>
        /// method, once the reference count reached zero. 
        /// </remarks>
        /// <param name="wait">If <c>true</c> the caller blocks until all pending requests have been processed.
        /// Using the return value is mandatory in that case since the method uses the asynchronous pattern
        /// internally.</param>
        public async Task Recycle(bool wait)
        {
            Log.Trace(CultureInfo.InvariantCulture, "Called, wait = {0}", wait);

            // Invalidate the old client and dispose handler because of
            // underlying connection limits
            var httpClient = UpdateHttpClient(null, false);

            if (!wait)
                return;

            Log.Trace(CultureInfo.InvariantCulture,
                      "Waiting until all open requests have processed (old client = {0}).",
                      httpClient);

            // Completes when the old client's reference count reaches zero, meaning every request
            // created from it has released it.
            await httpClient.Disposing.ConfigureAwait(false);
        }

        /// <summary>
        /// Creates a new client request.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="uri">The URI.</param>
        /// <returns></returns>
        public HttpChannelRequest CreateRequest(HttpMethod method, Uri uri)
        {
            return CreateRequest(method, uri, null);
        }

        /// <summary>
        /// Creates a new client request.
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="uri">The URI.</param>
        /// <param name="content">The content.</param>
        /// <returns></returns>
        public HttpChannelRequest CreateRequest(HttpMethod method, Uri uri, HttpContent content)
        {
            Check.NotNull(method, nameof(method));
            Check.NotNull(uri, nameof(uri));

            // Only relative URIs are accepted, so every request goes to BaseAddress.
            if (uri.IsAbsoluteUri)
            {
                throw new ArgumentOutOfRangeException(nameof(uri), uri,
                    "Argument is an absolute, external URI.");
            }

            var v = Interlocked.CompareExchange(ref httpClient, null, null);

            if (v == null)
                throw new ObjectDisposedException(nameof(HttpChannel));

            // AddRef returning one or less means the client's count had already fallen to zero and
            // it is being torn down. Re-read the field: if it still holds the same client, the
            // channel itself is gone; otherwise another thread swapped in a new client, so retry
            // with that one.
            while (v.AddRef() <= 1) // Disposal in progress if zero or less?
            {
                var x = Interlocked.CompareExchange(ref httpClient, v, v);

                if (x == v)
                    throw new ObjectDisposedException(v.GetType().Name);

                v = x;
            }

            try
            {
                // We're protected by reference counting here!

                var request = new HttpRequestMessage(method, uri);

                if (content != null)
                    request.Content = content;

                // Extra query arguments are appended to every request URI on top of whatever the
                // relative URI already contains.
                if (InternalQueryParameters != null)
                {
                    var uriBuilder = new UriBuilder(new Uri(v.BaseAddress, request.RequestUri));

                    foreach (var key in InternalQueryParameters.AllKeys)
                        uriBuilder.AddQueryArgument(key, InternalQueryParameters[key]);

                    request.RequestUri = uriBuilder.Uri;
                }

                return new HttpChannelRequest(v, request)
                {
                    Timeout = Parameters.Timeout
                };
            }
            catch (ObjectDisposedException e)
            {
                SafeRelease(v);
                Log.Error(e);
                // Callers see a single exception type naming the channel, whichever inner object
                // was disposed.
                throw new ObjectDisposedException(nameof(HttpChannel));
            }
            catch
            {
                SafeRelease(v);
                throw;
            }
        }

        public void Dispose()
        {
            // Exchange makes Dispose idempotent; a second call finds null and does nothing.
            Interlocked.Exchange(ref httpClient, null)?.Dispose();
        }

        private bool OnRemoteCertificateValidation(object sender,
                                                   X509Certificate cert,
                                                   X509Chain chain,
                                                   SslPolicyErrors errors)
        {
            // Single indirection makes it possible to write tests

            var v = Parameters.CertificateValidator;

            // A configured validator fully replaces the default check, including accepting
            // certificates with policy errors.
            if (v != null)
                return v(cert, chain, errors);

            if (errors == SslPolicyErrors.None)
                return true;

            // Without a custom validator, certificates with validation
            // policy errors are logged and rejected.

            if (sender is HttpWebRequest request)
            {
                var a = request.Address; // still the original request URI?
                var u = request.RequestUri; // on the destination server?        

                // Address differs from RequestUri after a redirect; the log then names both.
                if (a == u)
                {
                    Log.Warn(CultureInfo.InvariantCulture,
                             "The validation of SSL certificate for URI {0} failed with code {1}.",
                             u, errors);
                }
                else
                {
                    Log.Warn(CultureInfo.InvariantCulture,
                             "The validation of SSL certificate for address {0} " +
                             "(requesting destination server at URI {1}) failed with code {2}.",
                             a, u, errors);
                }
            }

            // Without a validator, any policy error rejects the connection.
            return false;
        }

        RefCountedHttpClient UpdateHttpClient(Uri baseAddress, bool initializing)
        {
            var currentHttpClient = Interlocked.CompareExchange(ref httpClient, null, null);

            // Dispose sets the field to null, so a null here after construction means the channel
            // was disposed. Only the constructor may start from null.
            if (!initializing && currentHttpClient == null)
                throw new ObjectDisposedException(nameof(HttpChannel));

            RefCountedHttpClient h = null;

            // Lock-free replace loop. A new client is built at most once and then offered with
            // CompareExchange. If another thread swapped first, the loop re-checks against the
            // winner. When the winner already has the wanted base address, the unused new client
            // is released instead of leaking.
            for (;;)
            {
                // Skips rebuilding when the address is unchanged. When the caller passes null,
                // this comparison only matches a client whose BaseAddress is also null, so
                // UpdateParameters and Recycle normally fall through and build a fresh client.
                if (currentHttpClient != null 
                    && currentHttpClient.BaseAddress == baseAddress) // Fast no-op?
                {
                    if (h != null)
                        SafeRelease(h);

                    return currentHttpClient;
                }

                if (h == null)
                {
                    // A null address means "keep the current one"; only parameters or handlers are
                    // refreshed.
                    if (baseAddress == null)
                        baseAddress = currentHttpClient.BaseAddress;

                    // configure the connection settings of the endpoint

                    var servicePoint = ServicePointManager.FindServicePoint(baseAddress);

                    // ServicePoint settings are shared by every client that targets the same
                    // scheme, host and port, so they apply beyond this channel.
                    servicePoint.ConnectionLimit = 4;
                    servicePoint.Expect100Continue = false;
                    servicePoint.UseNagleAlgorithm = false;
                    // Keep-alive probes start after 5000 ms of idle time and repeat every 1000 ms.
                    servicePoint.SetTcpKeepAlive(true, 5000, 1000);

                    var maxIdleTime = (int)Parameters.MaxIdleTime.TotalMilliseconds;

                    if (maxIdleTime < -1 || maxIdleTime > int.MaxValue)
                    {
                        Log.Warn("The {0} value of {1} is out of range ({2} ms).",
                                 "ServicePoint", "MaxIdleTime", maxIdleTime);
                        // Clamps to -1, which ServicePoint treats as an infinite idle time.
                        maxIdleTime = maxIdleTime < -1 ? -1 : int.MaxValue;
                    }

                    servicePoint.MaxIdleTime = maxIdleTime;
                    // Limits how long a pooled connection lives, so DNS changes are picked up on
                    // reconnect.
                    servicePoint.ConnectionLeaseTimeout = (int)Parameters.MaxConnectionLease.TotalMilliseconds;

                    var handler = MessageHandlerFactory.Create(OnRemoteCertificateValidation);

                    // The client-wide timeout is never below AbortTimeout (45000 ms); for example,
                    // a 6000 ms parameter still yields 45000 ms. Shorter per-request limits come
                    // from the Timeout set on each HttpChannelRequest in CreateRequest.
                    h = new RefCountedHttpClient(servicePoint, handler, true)
                    {
                        BaseAddress = baseAddress,
                        MaxResponseContentBufferSize = Parameters.MaxPayloadSize,
                        Timeout = Parameters.Timeout < AbortTimeout 
                                ? AbortTimeout
                                : Parameters.Timeout
                    };

                    // configure request headers to be sent

                    var defaultRequestHeaders = h.DefaultRequestHeaders;

                    // Headers are set once per client, so new values take effect only after the
                    // client is rebuilt.
                    defaultRequestHeaders.Authorization = Parameters.AuthorizationHeader;
                    defaultRequestHeaders.ExpectContinue = false;
                    defaultRequestHeaders.Accept.Add(Parameters.AcceptedMediaType);

                    defaultRequestHeaders.CacheControl = new CacheControlHeaderValue { 
                            NoCache = true, 
                            NoStore = true, 
                            NoTransform = true
                        };

                    // We want to identify ourselves regardless!

                    const string userAgentHeaderName = "User-Agent";
                    var value = HttpHeaderUtility.SystemUserAgent;

                    // Added without validation so a user-agent string the parser rejects is still
                    // sent.
                    if (!defaultRequestHeaders.TryAddWithoutValidation(userAgentHeaderName, value))
                        Log.Error(CultureInfo.InvariantCulture, "Unable to add '{0}' HTTP header.", value);
                }

                // Set a new reference and swap if nobody else did it in the
                // meantime

                var x = Interlocked.CompareExchange(ref httpClient, h, currentHttpClient);

                if (x == currentHttpClient)
                {
                    if (x != null)
                        SafeRelease(x);

                    // Returns the old client, not the new one. Recycle relies on this to await the
                    // old client's Disposing task.
                    return x;
                }

                currentHttpClient = x;
            }
        }
    }
}
