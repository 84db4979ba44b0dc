/*
 * Sends protobuf request messages as HTTP POST bodies to a versioned resource path through an
 * HttpChannel, then parses the octet-stream reply into the response message type found in the
 * reflection descriptor. The current DeviceInfo sits in a field that is swapped atomically: every
 * invocation stamps the snapshot it reads onto the request, and updates clone, mutate and publish
 * it, raising AuthorizationTokenUpdated when the token changes. A response metadata filter copies
 * an Authorization header into the metadata properties. Most failures are logged and rethrown as
 * ApiChannelException carrying response metadata, while cancellation propagates unchanged. Dispose
 * disposes the underlying channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Extensions;
using Foundation.Common.IO;
using Foundation.Common.Threading;
using Foundation.Common.Web;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using NLog;
using CultureInfo = System.Globalization.CultureInfo;
using Stream = System.IO.Stream;
using FileFormatException = Foundation.Common.IO.FileFormatException;

namespace Foundation.UnifiedApi.Rpc
{
    internal sealed class ApiHttpChannel: IDisposable
    {
        internal const int MaxPayloadSize     = 16 * 1024; // 16 KB
        internal const int DefaultTimeoutMs   =  6 * 1000; //  6 Sec
        /// <summary>
        /// Channel-wide timeout; a single request can stretch it through its TimeoutInflation
        /// before it is sent.
        /// </summary>
        internal const int TimeoutMs          = 15 * 1000; // 15 Sec
        internal const int MaxIdleTimeMs      = 15 * 1000; // 15 Sec

        /// <summary>
        /// Used both as the Content-Type of every request body and as the accepted media type of
        /// the channel.
        /// </summary>
        internal static readonly MediaTypeWithQualityHeaderValue
             OctetStream                      = MediaTypeWithQualityHeaderValue.Parse("application/octet-stream");

        /// <summary>
        /// Decides whether a mutation changed anything, so what counts as a change depends entirely
        /// on DeviceInfo's own Equals.
        /// </summary>
        internal static readonly IEqualityComparer<DeviceInfo>
            DeviceInfoComparer                = EqualityComparer<DeviceInfo>.Default;

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Searched by CLR type to find the parser for each response type.
        /// </summary>
        private static readonly FileDescriptor Descriptor = UnifiedApiReflection.Descriptor;

        private readonly IUnifiedApiCustomHeaderInjecting HeaderInjecting;

        private HttpChannel m_httpChannel;
        /// <summary>
        /// Replaced as a whole instance, never edited in place; reads use CompareExchange with
        /// null/null, which returns the current value atomically without changing it.
        /// </summary>
        private DeviceInfo  m_deviceInfo;
        private NameValueCollection m_queryParameters;

        /// <summary>
        /// Raised with the new token only after an update has been published and its token differs
        /// ordinally from the one it replaced.
        /// </summary>
        public event ValueEventHandler<string> AuthorizationTokenUpdated;

        internal ApiHttpChannel([NotNull] Uri baseEndpoint, [NotNull] IHttpChannelFactory channelFactory, [NotNull] DeviceInfo deviceInfo, NameValueCollection queryParameters, [NotNull] IUnifiedApiCustomHeaderInjecting headerInjecting)
        {
            Check.NotNull(baseEndpoint, nameof(baseEndpoint));
            Check.NotNull(channelFactory, nameof(channelFactory));
            Check.NotNull(headerInjecting, nameof(headerInjecting));

            Logger.Info("Creating API http channel to {0} with {1}", baseEndpoint.ScramblePassword(), deviceInfo);

            // Timeout, payload limit and idle time come from the constants above and apply to
            // every request on this channel.
            ChannelParameters channelParameters = new ChannelParameters
            {
                Timeout        = TimeSpan.FromMilliseconds(TimeoutMs),
                MaxPayloadSize = MaxPayloadSize,
                MaxIdleTime    = TimeSpan.FromMilliseconds(MaxIdleTimeMs),
                AcceptedMediaType = OctetStream,

            };
            m_httpChannel = channelFactory.Create(baseEndpoint, channelParameters);
            m_deviceInfo = Check.NotNull(deviceInfo, nameof(deviceInfo));
            // Stored as given, with no copy and no null check.
            InternalQueryParameters = queryParameters;
            HeaderInjecting = headerInjecting;
        }

        internal NameValueCollection InternalQueryParameters
        {
            get => m_queryParameters;
            set => m_queryParameters = value;
        }

        /// <summary>
        /// Atomic read of the field, in the same way as m_deviceInfo.
        /// </summary>
        internal HttpChannel InternalHttpChannel => Interlocked.CompareExchange(ref m_httpChannel, null, null);

        /// <summary>
        /// Updates the device information of this channel while keeping the versions of the device information
        /// and the authorization token consistent for each channel instance. Registered event handlers, e.g. adding
        /// the updated authorization token to the header of a permanent channel
        /// </summary>
        /// <param name="mutator">
        /// Increments the version of the device information and the authorization token if the device information
        /// is mutated.
        /// </param>
        internal DeviceInfo UpdateDeviceInfoInternal(Action<DeviceInfo> mutator, out DeviceInfo disposedDeviceInfo)
        {
            // Snapshot that the loop starts from; disposedDeviceInfo is reassigned on both exits.
            DeviceInfo deviceInfo = Interlocked.CompareExchange(ref m_deviceInfo, null, null);
            disposedDeviceInfo = deviceInfo;

            string oldToken;
            // Optimistic retry: if another thread publishes between the read and the swap,
            // CompareExchange returns that newer instance and the mutator runs again on a fresh
            // clone of it. The mutator can therefore run more than once and should give the same
            // result when repeated. Example: A reads v1, B publishes v2, A's swap returns v2, so A
            // mutates a clone of v2.
            while(true)
            {
                // Captured on each pass so the comparison at the end is against the instance that
                // was actually replaced.
                oldToken = deviceInfo.Token;
                DeviceInfo clone = deviceInfo.Clone();
                mutator(clone);

                // No update required if the device informations are equal
                if(DeviceInfoComparer.Equals(clone, deviceInfo))
                {
                    // Null tells the caller that nothing changed and nothing was published.
                    disposedDeviceInfo = null;
                    return deviceInfo;
                }

                DeviceInfo refValue = Interlocked.CompareExchange(ref m_deviceInfo, clone, deviceInfo);
                if(refValue == deviceInfo)
                {
                    disposedDeviceInfo = deviceInfo;
                    deviceInfo = clone;
                    break;
                }

                deviceInfo = refValue;
            }

            // Ordinal comparison, so a change in case alone counts as a new token.
            if(!String.Equals(deviceInfo.Token, oldToken, StringComparison.Ordinal))
                AuthorizationTokenUpdated.Emit(this, deviceInfo.Token);

            return deviceInfo;
        }

        /// <summary>
        /// Updates the base address of this channel.
        /// </summary>
        /// <param name="baseEndpoint">The target API endpoint.</param>
        public void UpdateBaseAddress([NotNull] Uri baseEndpoint)
        {
            Check.NotNull(baseEndpoint, nameof(baseEndpoint));

            Logger.Info(CultureInfo.InvariantCulture, "Update API channel base address to {0}", baseEndpoint);
            m_httpChannel.UpdateBaseAddress(baseEndpoint);
        }
        
        public void UpdateDeviceInfo(Action<DeviceInfo> mutator)
        {
            if (mutator == null)
                throw new ArgumentNullException(nameof(mutator));

            // disposedDeviceInfo is null when the mutator changed nothing, so only real changes
            // are logged.
            DeviceInfo d = UpdateDeviceInfoInternal(mutator, out DeviceInfo disposedDeviceInfo);
            if(Logger.IsInfoEnabled)
            {
                if (disposedDeviceInfo != null)
                    Logger.Info(CultureInfo.InvariantCulture, "Device information for api channel updated. Old: {0}, New: {1}", disposedDeviceInfo, d);
            }
        }

        public Task<TRes> Invoke<TReq, TRes>(IRequestMessage<TReq, TRes> request) where TReq : IRequestMessage<TReq, TRes>
                                                                                  where TRes : IResponseMessage<TRes>
        {
            return Invoke<TReq, TRes>(request, CancellationToken.None);
        }

        public Task<TRes> Invoke<TReq, TRes>(IRequestMessage<TReq, TRes> request, System.Threading.CancellationToken cancellationToken) where TReq : IRequestMessage<TReq, TRes>
                                                                                                                                       where TRes : IResponseMessage<TRes>
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Resolved before the cancellation check, so an unsupported TRes throws
            // NotSupportedException synchronously even when the token is already cancelled.
            MessageDescriptor responseDescriptor = GetResponseDescriptor(typeof(TRes));

            // A cancelled token yields a cancelled task instead of throwing to the caller.
            if(cancellationToken.IsCancellationRequested)
                return Task.FromCanceled<TRes>(cancellationToken);

            return InvokeInternal<TRes>((IRequestMessage)request, responseDescriptor, cancellationToken);
        }

        public Task<IResponseMessage> DynamicInvoke(IRequestMessage request)
        {
            return DynamicInvoke(request, CancellationToken.None);
        }

        public Task<IResponseMessage> DynamicInvoke(IRequestMessage request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // Collects every closed IRequestMessage<,> the runtime type implements; a type
            // implementing it for two response types gets ArgumentOutOfRangeException.
            Type[] requestInterfaces = request.GetType().FindInterfaces(GetRequestMessageInterfaces, typeof(IRequestMessage<,>)); // Only one
            if(requestInterfaces.Length != 1)
                throw new ArgumentOutOfRangeException(nameof(request));

            // The second generic argument is the response type, e.g. IRequestMessage<FooReq,
            // FooRes> gives FooRes.
            Type responseType = requestInterfaces[0].GetGenericArguments()[1];
            MessageDescriptor responseDescriptor = GetResponseDescriptor(responseType);

            if(cancellationToken.IsCancellationRequested)
                return Task.FromCanceled<IResponseMessage>(cancellationToken);

            return InvokeInternal(request, responseDescriptor, cancellationToken);
        }


        #region Implementation

        private async Task<TRes> InvokeInternal<TRes>(IRequestMessage request, MessageDescriptor responseDescriptor, CancellationToken cancellationToken)
        {
            IResponseMessage response = await InvokeInternal(request, responseDescriptor, cancellationToken).ConfigureAwait(false);
            // The descriptor was chosen by matching ClrType to TRes, so the parsed message has
            // that type.
            return (TRes)response;
        }

        private async Task<IResponseMessage> InvokeInternal(IRequestMessage request, MessageDescriptor responseDescriptor, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // When a SynchronizationContext is set, the rest runs after awaiting
            // SwitchToThreadPool.
            if(SynchronizationContext.Current != null)
                await new SwitchToThreadPool();

            // Read once per call; an update that lands later affects only later calls.
            DeviceInfo deviceInfo = Interlocked.CompareExchange(ref m_deviceInfo, null, null);
            request.DeviceInfo = deviceInfo;

            if(Logger.IsTraceEnabled)
                Logger.Trace(CultureInfo.InvariantCulture, "Unified API invocation. Resource: {0}, Request-Hash: {1}, Request {2}", request.Resource, request.GetHashCode(), request);

            using RequestContentFilter contentFilter = RequestContentFilter.Create(request, true);
            // Example: Version "v2" and resource "devices/list" give the relative URI
            // "v2/devices/list", which the channel resolves against its base address.
            Uri uri = new Uri(request.Version + "/" + contentFilter.Resource.OriginalString, UriKind.Relative);
            using(HttpContent content = contentFilter.CreateRequestContent())
            {
                content.Headers.ContentType = OctetStream;

                // Runs after ContentType is set, so the injector sees that header and can replace
                // it.
                HeaderInjecting.Inject(content.Headers);
                using(HttpChannelRequest channelRequest = m_httpChannel.CreateRequest(HttpMethod.Post, uri: uri, content: content))
                {
                    // Lets the bearer token reach ResponseMetadata before the response is read.
                    channelRequest.ResponseMetadataFilter = ExtractAuthorizationToken;
                    HttpChannelResponse httpChannelResponse = null;
                    IResponseMessage response;
                    try
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        channelRequest.InflateTimeout(request.TimeoutInflation);
                        httpChannelResponse = await channelRequest.Invoke(cancellationToken).ConfigureAwait(false);

                        cancellationToken.ThrowIfCancellationRequested();
                        byte[] responseData = await httpChannelResponse.ReadAsByteArray().ConfigureAwait(false);
                        if(responseData.Length == 0)
                        {
                            // An unsuccessful status takes precedence; only an empty body with a
                            // success status becomes a format error.
                            httpChannelResponse.EnsureSuccessStatusCode();
                            throw new FileFormatException(channelRequest.AbsoluteUri, "No response data received from server");
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                        try
                        {
                            using Stream responseStream = contentFilter.CreateResponseStream(responseData);
                            response = (IResponseMessage)responseDescriptor.Parser.ParseFrom(responseStream);
                            if(Logger.IsTraceEnabled)
                                Logger.Trace(CultureInfo.InvariantCulture, "Unified API response. Resource: {0}, Request-Hash: {1}, Response: {2}", request.Resource, request.GetHashCode(), response);
                        }
                        catch(InvalidProtocolBufferException e)
                        {
                            throw new FileFormatException(channelRequest.AbsoluteUri, $"Unable to parse response to {responseDescriptor.ClrType}", e);
                        }
                        catch(Exception e) when(contentFilter.FilterException(e))
                        {
                            throw new FileFormatException(channelRequest.AbsoluteUri, contentFilter.GetMessage(e), e);
                        }
                        finally
                        {
                            // Runs whether parsing succeeded or failed; if it throws, its
                            // exception replaces any thrown from the try or catch blocks.
                            httpChannelResponse.EnsureSuccessStatusCode();
                        }

                        // A message with no ResponseStatus is treated as an empty reply.
                        if(response.ResponseStatus == null)
                        {
                            throw new FileFormatException(channelRequest.AbsoluteUri, "Received empty response");
                        }

                        // Copied onto the message so callers can read headers-derived data such as
                        // the BearerToken property.
                        response.ResponseMetadata = httpChannelResponse.Metadata;
                    }
                    catch(ObjectDisposedException e)
                    {
                        Logger.Error(e);
                        // Rethrown under this class's name; the original is only logged.
                        throw new ObjectDisposedException(nameof(ApiHttpChannel));
                    }
                    catch(FileFormatException e)
                    {
                        Logger.Error(e);
                        // Every FileFormatException in the try block is thrown after
                        // httpChannelResponse is assigned.
                        httpChannelResponse.MarkAsFailed(e);
                        throw new ApiChannelException(e.Message, e) { ResponseMetadata = httpChannelResponse.Metadata };
                    }
                    catch(HttpChannelException e)
                    {
                        Logger.Error(e);
                        Exception baseException = e.GetBaseException();
                        // Uses the innermost exception's message and keeps the metadata carried by
                        // the channel exception.
                        throw new ApiChannelException(baseException.Message, baseException) { ResponseMetadata = e.ResponseMetadata };
                    }
                    catch(OperationCanceledException)
                    {
                        // Cancellation surfaces unwrapped so callers can tell it apart from
                        // failures.
                        throw;
                    }
                    catch(Exception e)
                    {
                        Logger.Error(e, "Unified API invokation failed");
                        // Metadata is null when the failure happened before a response arrived.
                        throw new ApiChannelException(e.Message, e) { ResponseMetadata = httpChannelResponse?.Metadata };
                    }

                    return response;
                }
            }
        }
        #endregion

        
        /// <summary>
        /// Copies the first Authorization header value into the metadata properties under
        /// "BearerToken"; it does not change the stored DeviceInfo.
        /// </summary>
        private ResponseMetadata ExtractAuthorizationToken(ResponseMetadata metadata, HttpResponseMessage responseMessage)
        {
            if(responseMessage != null && responseMessage.Headers.Contains("Authorization"))
                ((IDictionary<string, object>)metadata.Properties).Add("BearerToken", responseMessage.Headers.GetValues("Authorization").First());

            return metadata;
        }

        static MessageDescriptor GetResponseDescriptor(Type responseType)
        {
            // Linear search over the file's message types; the first type whose ClrType matches
            // wins.
            MessageDescriptor descriptor = Descriptor.MessageTypes.FirstOrDefault(x => x.ClrType == responseType);
            if(descriptor == null)
                throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "Request of type {0} is not supported", responseType));

            return descriptor;
        }

        /// <summary>
        /// Matches a generic interface whose open definition is the type passed as criteria.
        /// </summary>
        static readonly TypeFilter GetRequestMessageInterfaces = (type, criteria) => type.IsGenericType && (object)type.GetGenericTypeDefinition() == criteria;

        public void Dispose()
        {
            m_httpChannel.Dispose();
        }
    }
}
