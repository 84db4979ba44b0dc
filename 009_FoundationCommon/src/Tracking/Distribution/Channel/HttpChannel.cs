/*
 * Sends batches of event records to an HTTP endpoint by POST, where the endpoint address can
 * change while the channel is in use. SendAsync serializes a batch through an adapter from the
 * factory into an in-memory stream, gzip-compressed if enabled, then posts it with the client
 * currently held in the httpClient field. If the post fails, the batch's records are returned to
 * the caller. When the endpoint provider reports a change, the client is swapped atomically and
 * the current cancellation token is cancelled. Clients are reference counted, so a post that is in
 * progress keeps its client alive until it ends. When embedded certificates are enabled, a server
 * certificate with policy errors is checked against them, and the verdict is cached by thumbprint.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Security;
using Foundation.Common.Threading;
using Foundation.Common.Tracking.Distribution.Storage;
using Foundation.Common.Web;
using NLog;

namespace Foundation.Common.Tracking.Distribution.Channel
{
    public sealed class HttpChannel: IChannel, IDisposable
    {
        private static readonly NLog.ILogger Logger;

        /// <summary>
        /// Shared read-only empty list returned after a successful send, meaning no records are
        /// left for the caller to keep.
        /// </summary>
        private static readonly IReadOnlyCollection<EventRecord> EmptyCollection;

        private readonly IBatchAdapterFactory batchAdapterFactory;

        /// <summary>
        /// Capacity given to every batch from CreateEmptyBatch; the constructor rejects zero or
        /// negative values.
        /// </summary>
        private readonly int batchLimit;

        private readonly bool useGZip;

        /// <summary>
        /// Null unless useEmbeddedCertificates was set; while null, clients get no custom
        /// certificate validation handler.
        /// </summary>
        private readonly X509Certificate2[] encryptionCertificates;

        /// <summary>
        /// Maps a certificate thumbprint to its validation verdict; entries are never removed, so a
        /// verdict lasts as long as the channel.
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> certificateThumbprints;

        /// <summary>
        /// Unsubscribes from the provider's change event on Dispose; it is null when the provider
        /// does not report changes.
        /// </summary>
        private readonly IDisposable endpointChange;

        /// <summary>
        /// Current client, read and replaced only through Interlocked, so concurrent sends and
        /// endpoint changes always see a whole reference.
        /// </summary>
        private HttpChannel.SharedHttpClient httpClient;

        /// <summary>
        /// Token source for every post; it is cancelled and replaced on an endpoint change, so
        /// posts still using the old address are abandoned.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
         
        private ValueEventHandler<System.Uri> endpointFailed;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpChannel(IValueProvider<System.Uri> endpointUri, int batchLimit, IBatchAdapterFactory batchAdapterFactory)
            : this(endpointUri, batchLimit, batchAdapterFactory, false, false)
        {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpChannel(IValueProvider<System.Uri> endpointUri, int batchLimit, IBatchAdapterFactory batchAdapterFactory, bool useGZip, bool useEmbeddedCertificates)
        {
            certificateThumbprints = new ConcurrentDictionary<string, bool>();

            Check.NotNull(endpointUri, nameof(endpointUri));

            if (batchLimit <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(batchLimit), batchLimit, @"Batch limit must be > 0.");
            }

            this.batchLimit = batchLimit;

            this.batchAdapterFactory = Check.NotNull(batchAdapterFactory, nameof(batchAdapterFactory));

            this.useGZip = useGZip;

            // Only providers that also report changes get a subscription; otherwise the first
            // Value is used for the channel's whole life.
            if (endpointUri is IValueChangedProvider<System.Uri> endpointUrlsChange)
            {
                endpointUrlsChange.ValueChanged += this.EndpointsValueChanged;
                this.endpointChange = Disposable.Create(() => endpointUrlsChange.ValueChanged -= this.EndpointsValueChanged);
            }

            // The token source must exist before the first send reads its token.
            this.CreateCancellationTokenSource();

            if (useEmbeddedCertificates)
            {
                this.encryptionCertificates = EncryptionResource.AllCertificates;
            }

            // allowNew is true because httpClient is still null here; the later call from
            // MoveToNewEndpoint passes false and throws when no client is held.
            this.ReplaceHttpClient(endpointUri.Value, true);
        }

        public event ValueEventHandler<System.Uri> EndpointFailed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Lock-free add: combine the handler with a snapshot and publish it with
                // CompareExchange, retrying if another thread changed the field in between.
                ValueEventHandler<System.Uri> original;

                ValueEventHandler<System.Uri> latest = this.endpointFailed;
                do
                {
                    original = latest;
                    ValueEventHandler<System.Uri> desired = (ValueEventHandler<System.Uri>)Delegate.Combine(original, value);

                    latest = Interlocked.CompareExchange(ref this.endpointFailed, desired, original);
                } 
                while (!ReferenceEquals(latest, original));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                // Same retry loop as add, using Delegate.Remove on the snapshot.
                ValueEventHandler<System.Uri> original;

                ValueEventHandler<System.Uri> latest = this.endpointFailed;
                do
                {
                    original = latest;
                    ValueEventHandler<System.Uri> desired = (ValueEventHandler<System.Uri>)Delegate.Remove(original, value);

                    latest = Interlocked.CompareExchange(ref this.endpointFailed, desired, original);
                } 
                while (!ReferenceEquals(latest, original));
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IBatch CreateEmptyBatch() => new LimitedListBatch(this.batchLimit);
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<IReadOnlyCollection<EventRecord>> SendAsync(EventTrigger why, IBatch batch)
        {
            Check.NotNull(batch, nameof(batch));

            // The whole batch is buffered in memory so that PostAsync can size and copy it.
            using (MemoryStream stream = new MemoryStream())
            {
                if (this.useGZip)
                {
                    // leaveOpen is true so that disposing the gzip stream writes its final block
                    // without closing the memory stream; the block must end before the rewind, or
                    // the compressed data would be incomplete.
                    using (GZipStream gzipStream = new GZipStream(stream, CompressionMode.Compress, true))
                    {
                        await this.WriteBatchAsync(gzipStream, batch);
                    }
                }
                else
                {
                    await this.WriteBatchAsync(stream, batch);
                }

                // Rewind so that the post reads the serialized batch from its first byte.
                stream.Seek(0, SeekOrigin.Begin);

                bool success = await this.SendAsync(stream);

                // A false result covers any failure, including cancellation and exceptions, so
                // every record in the batch goes back to the caller.
                return success 
                    ? EmptyCollection 
                    : batch.ToCollection();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private static SharedHttpClient CreateHttpClient(System.Uri uri, HttpMessageHandler handler)
        {
            Check.NotNull(uri, nameof(uri));
            
            // Connection settings for the URI's service point are applied before the client is
            // created.
            SetupServicePoint(uri);

            // A handler is passed only when certificate validation is needed; otherwise the
            // default HttpClient handler is used.
            SharedHttpClient client = handler != null 
                ? new SharedHttpClient(handler)
                : new SharedHttpClient();

            client.BaseAddress = uri;
            // Each request is limited to 20 seconds.
            client.Timeout = TimeSpan.FromSeconds(20);

            SetupHttpRequestHeader(client.DefaultRequestHeaders);

            return client;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void DisposeHttpClient(SharedHttpClient client)
        {
            try
            {
                // Release drops one reference, and the client is disposed only when the count
                // reaches zero. Errors are logged rather than thrown, so the callers in finally
                // blocks and in the swap loop keep going.
                client?.Release();        
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Unable to dispose client.");
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private void CreateCancellationTokenSource() =>
            Interlocked.Exchange(ref this.cancellationTokenSource, new CancellationTokenSource())?.Dispose();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EndpointsValueChanged(object origin, ValueEventArgs<System.Uri> args)
        {
            System.Uri latest = args.Value;

            Check.NotNull(latest, "endpointUri");

            // The client is moved first, so posts started after the Cancel below pick up the new
            // address.
            this.MoveToNewEndpoint(latest);

            this.cancellationTokenSource.Cancel();
            this.CreateCancellationTokenSource();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task WriteBatchAsync(Stream stream, IBatch batch)
        {
            IBatchAdapter adapter = this.batchAdapterFactory.CreateStreamAdapter(stream, false);

            await adapter.WriteBatch(batch);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<bool> SendAsync(Stream stream)
        {
            // Never throws: cancellation and any exception turn into false, which lets the caller
            // return the batch.
            try
            {
                Logger.Trace(CultureInfo.InvariantCulture, "Sending {0} bytes to {1}", stream.Length, this.httpClient.BaseAddress);
                
                if (await this.PostAsync(stream, this.cancellationTokenSource.Token))
                {
                    Logger.Trace("Successfully sent bytes.");
                    return true;
                }

                Logger.Trace("Failed sending bytes.");
            }
            catch (OperationCanceledException)
            {
                Logger.Trace("Data sending was canceled.");
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Error sending bytes.");
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private void ReplaceHttpClient(System.Uri uri, bool allowNew)
        {
            // CompareExchange with null for both arguments acts as an atomic read of the field.
            SharedHttpClient current = Interlocked.CompareExchange(ref this.httpClient, null, null);
            
            if (!allowNew && current == null)
            {
                throw new ObjectDisposedException(nameof(HttpChannel));
            }

            SharedHttpClient replacement = null;
            // Retry loop: stop if the held client already has the target address, disposing any
            // replacement built earlier; otherwise build a replacement once and try to swap it in.
            // For example, if threads A and B both move to X and A swaps first, B's
            // CompareExchange returns A's client at X, so B disposes its own replacement and
            // returns.
            for (;;)
            {
                if (current != null && current.BaseAddress == uri)
                {
                    if (replacement != null)
                    {
                        DisposeHttpClient(replacement);
                    }

                    return;
                }

                if (replacement == null)
                {
                    WebRequestHandler handler = null;

                    if (this.encryptionCertificates != null)
                    {
                        handler = new WebRequestHandler
                        {
                            ServerCertificateValidationCallback = this.ValidateCertificate
                        };
                    }

                    replacement = CreateHttpClient(uri, handler);
                }

                SharedHttpClient exchanged = Interlocked.CompareExchange(ref this.httpClient, replacement, current);

                if (ReferenceEquals(exchanged, current))
                {
                    // This releases the channel's initial reference on the old client; posts still
                    // holding it keep it alive until they release it.
                    if (exchanged != null)
                    {
                        DisposeHttpClient(exchanged);
                    }

                    break;
                }

                current = exchanged;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private async Task<bool> PostAsync(Stream stream, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The await on SwitchToThreadPool is reached only when a synchronization context is
            // present.
            if (SynchronizationContext.Current != null)
            {
                await new SwitchToThreadPool();
            }

            SharedHttpClient client = Interlocked.CompareExchange(ref this.httpClient, null, null);

            if (client == null)
            {
                throw new ObjectDisposedException(nameof(HttpChannel));
            }

            // Acquire returns the incremented count, so 1 or less means the count had already
            // fallen to zero and the client was released and disposed. If the field still holds
            // that client, the channel is treated as disposed.
            while (client.Acquire() <= 1)
            {
                if (ReferenceEquals(Interlocked.CompareExchange(ref this.httpClient, client, client), client))
                {
                    throw new ObjectDisposedException(client.GetType().Name);
                }
            }

            // Every exit path runs the finally block, which gives back the reference acquired
            // above.
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage())
                {
                    request.RequestUri = client.BaseAddress;
                    request.Method = HttpMethod.Post;

                    // Send time as Unix milliseconds, formatted with the invariant culture.
                    request.Headers.Add("Tracking-SentOn", Chrono.ToUnixTimeMilliseconds(DateTime.UtcNow).ToString(CultureInfo.InvariantCulture));
                    request.Headers.TransferEncodingChunked = true;

                    // Copying into a separate buffer lets the caller's stream position be
                    // restored, and the request content owns its own stream; its capacity is taken
                    // from the source length.
                    using (MemoryStream requestStream = new MemoryStream((int) stream.Length))
                    {
                        long position = stream.Position;
                        // 81920 is the copy buffer size.
                        await stream.CopyToAsync(requestStream, 81920, cancellationToken);
                        
                        stream.Seek(position, SeekOrigin.Begin);
                        requestStream.Seek(0, SeekOrigin.Begin);

                        using (StreamContent content = new StreamContent(requestStream))
                        {
                            request.Headers.TryAddWithoutValidation("User-Agent", HttpHeaderUtility.SystemUserAgent);

                            if (this.useGZip)
                            {
                                // Matches the compression applied in SendAsync when useGZip is
                                // set.
                                content.Headers.Add("Content-Encoding", "gzip");
                            }

                            request.Content = content;

                            cancellationToken.ThrowIfCancellationRequested();

                            HttpResponseMessage response = await client.SendAsync(request, cancellationToken);

                            // Only 200 counts as success; any other status, including other 2xx
                            // codes, returns false.
                            return response.StatusCode == HttpStatusCode.OK;
                        }
                    }
                }
            }
            catch (ObjectDisposedException exception)
            {
                // After logging, a disposed client is reported as the channel being disposed; the
                // caller's general catch turns this into false.
                Logger.Error(exception);
                throw new ObjectDisposedException(nameof(HttpChannel));
            }
            catch (OperationCanceledException exception)
            {
                // Rethrows unchanged if this token was not cancelled, such as on an HttpClient
                // timeout, or if the exception already carries this token; otherwise it is
                // rewrapped to carry the channel's token.
                if (!cancellationToken.IsCancellationRequested)
                {
                    throw;
                }

                if (exception.CancellationToken == cancellationToken)
                {
                    throw;
                }

                throw new OperationCanceledException(exception.Message, exception, cancellationToken);
            }
            catch (HttpRequestException exception)
            {
                Logger.Error(exception, "Unable to send batch.");
                // Subscribers to EndpointFailed get the address of the client that failed, which
                // may no longer be the current one.
                this.SendEndpointFailed(client.BaseAddress);

                return false;
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Unknown exception thrown while sending data.");

                return false;
            }
            finally 
            {
                // This releases this post's reference; the client is disposed only if that was the
                // last reference.
                DisposeHttpClient(client);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MoveToNewEndpoint(System.Uri uri)
        {
            Check.NotNull(uri, nameof(uri));
            
            Logger.Trace(CultureInfo.InvariantCulture, "Moving to new endpoint {0}.", uri);

            // allowNew is false, so this throws ObjectDisposedException if no client is held.
            this.ReplaceHttpClient(uri, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendEndpointFailed(System.Uri resource) => this.endpointFailed.SafeEmit(this, resource);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Unsubscribing first stops later endpoint changes from swapping clients; the client
            // is then disposed directly rather than through Release.
            this.endpointChange?.Dispose();
            this.httpClient?.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // A certificate with no policy errors is accepted. Otherwise the cached verdict for
            // its thumbprint is used, or it is checked against the embedded certificates and the
            // result is cached.
            if (errors != SslPolicyErrors.None)
            {
                // A null certificate, or one that is not an X509Certificate2, has no thumbprint
                // and is rejected.
                string thumbprint = (certificate as X509Certificate2)?.Thumbprint;
                if (thumbprint == null)
                {
                    Logger.Trace(CultureInfo.InvariantCulture, "No thumbprint for certificate!");
                    return false;
                }

                if (this.certificateThumbprints.TryGetValue(thumbprint, out bool result))
                {
                    return result;
                }

                result = Certificates.ValidateCertificate((X509Certificate2)certificate, chain, this.encryptionCertificates, Logger);
                // If two threads validate the same certificate at once, TryAdd keeps the first
                // stored verdict.
                this.certificateThumbprints.TryAdd(thumbprint, result);

                return result;
            }

            return true;
        }

        static HttpChannel()
        {
            Logger = NLog.LogManager.GetCurrentClassLogger();
            EmptyCollection = new List<EventRecord>().AsReadOnly();
        }

        /// <summary>
        /// HttpClient with a reference count that starts at 1 for the channel's own ownership. Each
        /// post calls Acquire and then Release, and the Release that brings the count to zero
        /// disposes the client.
        /// </summary>
        private sealed class SharedHttpClient : HttpClient
        {
            private int referenceCount;
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SharedHttpClient()
            {
                this.referenceCount = 1;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public SharedHttpClient(HttpMessageHandler handler)
                : base(handler)
            {
                this.referenceCount = 1;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public int Acquire() => Interlocked.Increment(ref this.referenceCount);

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Release()
            {
                if (Interlocked.Decrement(ref this.referenceCount) == 0)
                {
                    this.Dispose(true);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetupServicePoint(System.Uri uri)
        {
            // The settings apply to the service point that ServicePointManager keeps for this URI,
            // and every request in the process that uses that service point shares them. At most 4
            // connections are allowed, Expect 100-continue and Nagle are off, keep-alive probes
            // start after 5000 ms idle and repeat every 1000 ms, and connections are recycled
            // after 60000 ms.
            ServicePoint servicePoint = ServicePointManager.FindServicePoint(uri);
            servicePoint.ConnectionLimit = 4;
            servicePoint.Expect100Continue = false;
            servicePoint.UseNagleAlgorithm = false;
            servicePoint.SetTcpKeepAlive(true, 5000, 1000);
            servicePoint.ConnectionLeaseTimeout = 60000;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetupHttpRequestHeader(HttpRequestHeaders headers)
        {
            // These defaults go on every request from the client: no Expect continue, and a
            // cache-control of no-cache, no-store and no-transform.
            headers.ExpectContinue = false;
            headers.CacheControl = new CacheControlHeaderValue
            {
                NoCache = true,
                NoStore = true,
                NoTransform = true
            };

            string userAgent = HttpHeaderUtility.SystemUserAgent;
            // The header is added without validation; if that fails, a warning is logged and the
            // client is still used.
            if (!headers.TryAddWithoutValidation("User-Agent", userAgent))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Tried to set user agent to {0}, but failed!", userAgent);
            }
        }
    }
}
