/*
 * Wraps one HTTP request bound to a reference-counted client, so callers can add headers and
 * extend the timeout before sending. Each Invoke sends a buffered clone of the stored message,
 * which leaves the stored message reusable for later calls. If a send fails with an
 * HttpRequestException wrapping a WebException, the request is retried against each pre-resolved
 * IP address configured for the client's base address. Response metadata is attached to the client
 * around every send and freed afterwards, then passed through an optional filter into the
 * HttpChannelResponse. Dispose releases the stored message and the client reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Extensions;
using NLog;

namespace Foundation.Common.Web;

public sealed class HttpChannelRequest : IDisposable
{
    private const string NoResolvedAddressMessage = @"The request could not be completed with any resolved address";

    private static readonly ILogger Log = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Only the filter is guarded by _sync; the timeout field is read and written without the lock.
    /// </summary>
    private ResponseMetadataFilter? _responseMetadataFilter;
    private readonly object _sync = new();
    private TimeSpan _timeout;

    internal HttpChannelRequest(RefCountedHttpClient httpClient, HttpRequestMessage requestMessage)
    {
        HttpClient = httpClient;
        RequestMessage = requestMessage;
        // Captured once, so AbsoluteUri reflects the URI the request was built with.
        OriginalRequestUri = RequestMessage.RequestUri;
    }

    public Uri? AbsoluteUri
    {
        get
        {
            var requestUri = OriginalRequestUri;

            if (requestUri.IsAbsoluteUri)
            {
                return requestUri;
            }

            // A relative URI is combined with the base address, so a base ending in /api/ and a
            // relative items/1 give /api/items/1 on the base host. If combining fails, the base
            // address itself is returned, and that may be null.
            if (!Uri.TryCreate(HttpClient.BaseAddress, requestUri, out requestUri))
            {
                return HttpClient.BaseAddress;
            }

            return requestUri;
        }
    }

    public ResponseMetadataFilter? ResponseMetadataFilter
    {
        get
        {
            lock (_sync)
            {
                return _responseMetadataFilter;
            }
        }
        set
        {
            lock (_sync)
            {
                _responseMetadataFilter = value;
            }
        }
    }

    internal TimeSpan Timeout
    {
        get => _timeout;
        set => _timeout = value;
    }

    private RefCountedHttpClient HttpClient { get; }

    private HttpRequestMessage RequestMessage { get; }

    private Uri OriginalRequestUri { get; }

    /// <summary>
    /// Copies the method, URI, version, properties and headers, and buffers the content, so each
    /// send gets its own message.
    /// </summary>
    private static async Task<HttpRequestMessage> SafeCloneAsync(HttpRequestMessage source)
    {
        var clone = new HttpRequestMessage(source.Method, source.RequestUri)
        {
            Content = await SafeCloneAsync(source.Content).ConfigureAwait(false),
            Version = source.Version
        };

        foreach (var prop in source.Properties)
        {
            clone.Properties.Add(prop);
        }

        foreach (var (name, values) in source.Headers)
        {
            clone.Headers.TryAddWithoutValidation(name, values);
        }

        return clone;
    }

    private static async Task<HttpContent?> SafeCloneAsync([AllowNull] HttpContent source)
    {
        if (source is null)
        {
            return null;
        }

        // Reads the whole body into memory, which lets the copy be sent again for each retry
        // address.
        var content = new ByteArrayContent(await source.ReadAsByteArrayAsync().ConfigureAwait(false));

        foreach (var (name, values) in source.Headers)
        {
            content.Headers.TryAddWithoutValidation(name, values);
        }

        // Set explicitly after the header copy, so the clone reports the source's length rather
        // than one computed from the byte array.
        content.Headers.ContentLength = source.Headers.ContentLength;
        return content;
    }

    private ResponseMetadata? ApplyResponseMetadataFilter(ResponseMetadata responseMetadata, HttpResponseMessage responseMessage)
    {
        // A filter may return null, and that null then replaces the metadata handed to the
        // response.
        return ResponseMetadataFilter is { } filter ? filter(responseMetadata, responseMessage) : responseMetadata;
    }

    public void InflateTimeout(TimeSpan additionalTimeout)
    {
        // Negative values are rejected; zero leaves the timeout unchanged.
        if (additionalTimeout.Ticks < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(additionalTimeout), additionalTimeout, @"additionalTimeout must be non-negative");
        }

        // Additions accumulate: a timeout of 5s followed by InflateTimeout(2s) gives 7s for the
        // next Invoke.
        Timeout += additionalTimeout;
    }

    public HttpChannelRequest WithHeader(string name, string value)
    {
        Check.NotEmpty(name, nameof(name));
        Check.NotEmpty(value, nameof(value));
        // Added to the stored message, so every later Invoke carries this header.
        RequestMessage.Headers.Add(name, value);
        return this;
    }

    public HttpChannelRequest WithHeader(string name, IEnumerable<string> values)
    {
        Check.NotEmpty(name, nameof(name));
        Check.NotNull(values, nameof(values));
        RequestMessage.Headers.Add(name, values);
        return this;
    }

    public Task<HttpChannelResponse> Invoke()
    {
        return Invoke(CancellationToken.None);
    }

    public async Task<HttpChannelResponse> Invoke(CancellationToken cancellationToken)
    {
        // A fresh timeout source per call, linked with the caller's token; either one cancels the
        // send.
        using var cts = new CancellationTokenSource(Timeout);
        using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cts.Token, cancellationToken);
        var token = linkedTokenSource.Token;
        var responseMetadata = new ResponseMetadata();

        try
        {
            var timeoutWatch = Stopwatch.StartNew();
            HttpResponseMessage responseMessage;

            using (var requestMessage = await SafeCloneAsync(RequestMessage).ConfigureAwait(false))
            {
                // Paired with FreeMetadata in the finally block, so the metadata is detached even
                // when the send throws.
                RefCountedHttpClient.AttachMetadata(responseMetadata);
                try
                {
                    Log.Debug($"{requestMessage.RequestUri}");
                    // Returns once headers arrive; the body is left to be read through
                    // HttpChannelResponse.
                    responseMessage = await HttpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
                }
                catch (HttpRequestException exc) when (exc.InnerException is WebException)
                {
                    Log.Debug(exc.Message);
                    // When no resolver entry matches the base address, FirstOrDefault yields a
                    // default pair with a null Value, and the original exception is rethrown
                    // unchanged.
                    var dnsResolver = HttpClient.DnsResolvers!.FirstOrDefault(resolver => resolver.Key.Equals(HttpClient.BaseAddress));
                    if (dnsResolver.Value is null)
                    {
                        throw;
                    }

                    // Given the stored message rather than the failed clone, so each address gets
                    // a fresh clone.
                    responseMessage = await SendWithDnsResolverAsync(dnsResolver, responseMetadata, timeoutWatch, RequestMessage, token);
                }
                finally
                {
                    RefCountedHttpClient.FreeMetadata();
                }
            }

            return new HttpChannelResponse(this, responseMessage, ApplyResponseMetadataFilter(responseMetadata, responseMessage));
        }
        catch (OperationCanceledException cancelledException)
        {
            // The timeout source is checked first, so a timeout is reported as TimeoutException
            // even if the caller also cancelled.
            if (cts.IsCancellationRequested)
            {
                throw new TimeoutException($"Request to '{RequestMessage.RequestUri}' timed out after {Timeout.TotalMilliseconds}ms", cancelledException);
            }
            
            // The linked token is cancelled but the timeout is not, so the cancellation came from
            // the caller.
            if (token.IsCancellationRequested)
            {
                throw new OperationCanceledException($"Request to '{RequestMessage.RequestUri}' was cancelled", cancelledException);
            }

            throw;
        }
    }

    private async Task<HttpResponseMessage> SendWithDnsResolverAsync(KeyValuePair<Uri, IPAddress[]> dnsResolver, ResponseMetadata responseMetadata, Stopwatch timeoutWatch, HttpRequestMessage requestMessage, CancellationToken token)
    {
        HttpRequestException? requestException = null;
        // Addresses are tried in array order; an empty array falls through to the generic
        // exception below.
        foreach (var ipAddress in dnsResolver.Value)
        {
            try
            {
                RefCountedHttpClient.AttachMetadata(responseMetadata);
                timeoutWatch.Restart();
                using var resolvedRequestMessage = await SafeCloneAsync(requestMessage).ConfigureAwait(false);

                FinalizeRequestMessage(resolvedRequestMessage, ipAddress);
                try
                {
                    HttpChannelRequest.Log.Debug($"{resolvedRequestMessage.RequestUri}");
                    var responseMessage = await HttpClient.SendAsync(resolvedRequestMessage, HttpCompletionOption.ResponseHeadersRead, token);

                    // A response that arrives with a failure status is disposed,
                    // and the next address is tried.
                    if (responseMessage is { IsSuccessStatusCode: true })
                    {
                        // Only a success status ends the loop; a failure status is discarded
                        // without recording any exception.
                        return responseMessage;
                    }

                    responseMessage?.Dispose();
                }
                catch (HttpRequestException exc)
                {
                    HttpChannelRequest.Log.Debug(exc.Message);
                    // The wrapped exception is caught by the outer handler below, so the loop
                    // moves on and only the last address's failure is thrown. If every address
                    // returns a failure status without throwing, the thrown exception has no inner
                    // exception.
                    throw new HttpRequestException(NoResolvedAddressMessage, exc);
                }
                finally
                {
                    // Freed on every iteration, matching the AttachMetadata at the top of the
                    // loop.
                    RefCountedHttpClient.FreeMetadata();
                }
            }
            catch (HttpRequestException exc)
            {
                Log.Debug(exc.Message);
                requestException = exc;
            }
        }

        throw requestException ?? new HttpRequestException(NoResolvedAddressMessage);
    }

    /// <summary>
    ///     Final transform and annotate for the HttpRequestMessage prior to dispatch
    /// </summary>
    private void FinalizeRequestMessage(HttpRequestMessage httpRequestMessage, IPAddress ipAddress)
    {
        try
        {
            // Replaces only the host of the absolute URI with the IP literal, keeping the scheme,
            // port, path and query, so base port 8080 with path /a still targets port 8080 and
            // path /a on that address.
            var absoluteUri = new Uri(HttpClient.BaseAddress, httpRequestMessage.RequestUri);
            var builder = new UriBuilder(absoluteUri)
            {
                Host = ipAddress.ToString()
            };

            httpRequestMessage.RequestUri = builder.Uri;
            // Lets the server still see the base address's host name, even though the connection
            // goes to the IP address.
            httpRequestMessage.Headers.TryAddWithoutValidation("Host", HttpClient.BaseAddress?.Host);
        }
        catch(Exception exc) {
            Log.Debug(exc.Message);
            throw;
        }
    }

    public void Dispose()
    {
        RequestMessage.Dispose();
        // Gives up this request's reference on the shared client; it is called once per Dispose.
        HttpClient.Release();
    }
}
