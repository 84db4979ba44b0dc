/*
 * Wraps the Unified API request and response messages in task-returning methods. Each public
 * operation builds a request message, sends it through one shared ApiHttpChannel via the common
 * Invoke method, and maps the response with a static AutoMapper instance into a client-side type.
 * The channel carries a DeviceInfo built from ClientMetadata at construction, and several
 * operations write the server-returned token back into it. A nested observer keeps that DeviceInfo
 * and the base address in step with later metadata and endpoint changes, and copies channel token
 * updates back into the metadata. Invoke reports every call to an optional per-call continuation
 * and to two events, and it turns transport and server errors into UnifiedApiException.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Foundation.Annotations;
using Foundation.Backend.Common;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Common.Extensions;
using Foundation.Common.Rpc.Authentication.Vpn;
using Foundation.Common.Rpc.Subscription;
using Foundation.Common.Web;
using Foundation.UnifiedApi.Rpc;
using Foundation.Vpn.Api;
using NLog;
using BandwidthStatus = Foundation.Common.Rpc.Subscription.BandwidthStatus;

namespace Foundation.UnifiedApi
{
    /// <summary>
    /// A client backend for communicating with the Unified API backend.
    /// </summary>
    public sealed class UnifiedApiClient : IDisposable, IApiInvocationFailureObservable, IApiClient
    {
        /// <summary>
        /// Shared by every instance and by the nested observer. It is assigned once in the static
        /// constructor, so the mapping configuration cannot vary between clients.
        /// </summary>
        internal static readonly IMapper Mapper;
        private static readonly ILogger Logger;
        /// <summary>
        /// Owned by this instance and disposed in Dispose. Every operation sends through it, and
        /// sign-in, sign-up, sign-out, purchase and status calls overwrite the Token in its
        /// DeviceInfo.
        /// </summary>
        private readonly ApiHttpChannel _channel;
        /// <summary>
        /// Holds the change subscriptions that keep the channel in sync with the endpoint and
        /// metadata. It is disposed before the channel.
        /// </summary>
        private readonly IDisposable _targetChangeObservation;

        /// <summary>
        /// Null arguments are rejected by Check.NotNull before anything is created. The base
        /// endpoint is read only once here. Later endpoint changes reach the channel only if the
        /// provider also implements IValueChangedProvider&lt;Uri&gt;, which TargetChangeObservation
        /// checks for.
        /// </summary>
        public UnifiedApiClient([NotNull] IValueProvider<Uri> baseEndpoint, [NotNull] IHttpChannelFactory channelFactory, [NotNull] ClientMetadata metadata, [NotNull] IUnifiedApiCustomHeaderInjecting apiCustomHeaderInjecting)
        {
            Check.NotNull(baseEndpoint, "baseEndpoint");
            Check.NotNull(channelFactory, "channelFactory");
            Check.NotNull(metadata, "metadata");
            Check.NotNull(apiCustomHeaderInjecting, "apiCustomHeaderInjecting");

            var deviceInfo = InitializeDeviceInfo(metadata);

            // The channel receives a clone of the DeviceInfo, and the local instance is not kept.
            // All later changes therefore go through Channel.UpdateDeviceInfo.
            _channel = new ApiHttpChannel(baseEndpoint.Value, channelFactory, deviceInfo.Clone(), null, apiCustomHeaderInjecting);
            // Created after the channel because it subscribes to the channel's
            // AuthorizationTokenUpdated event. It reads the same metadata instance, so later value
            // changes overwrite the fields set by InitializeDeviceInfo.
            _targetChangeObservation = new TargetChangeObservation(baseEndpoint, metadata, Channel);
        }

        /// <summary>
        /// The form 018's BnVpnServiceProvider calls: the default HTTP channel and no custom headers.
        /// </summary>
        public UnifiedApiClient([NotNull] IValueProvider<Uri> baseEndpoint, [NotNull] ClientMetadata metadata)
            : this(baseEndpoint, new HttpChannelFactory(new HttpChannelMessageHandlerFactory()), metadata, new UnifiedApiCustomHeaderInjectorDefault())
        {
        }

        /// <summary>
        /// Raised synchronously only after a response arrives without server error info. It is not
        /// raised when the channel call throws or when the response carries an error code.
        /// </summary>
        public event EventHandler<ApiOperationInvokedEventArgs> OperationInvoked;
        /// <summary>
        /// Raised whenever the channel call throws, including when the caller's own token is
        /// cancelled. Its argument holds the exception that is then thrown to the caller.
        /// </summary>
        public event EventHandler<ApiOperationInvocationFailedEventArgs> OperationInvocationFailed;

        internal ApiHttpChannel Channel { get { return _channel; } }

        /// <summary>
        /// Reads each metadata value once and converts it into the wire-level DeviceInfo. A null
        /// provider or null value becomes an empty string for the string fields built this way, and
        /// a null PackageVersion gives AppVersion 0. Platform is always Windows, whatever
        /// OperatingSystemName says. Example: metadata whose DeviceHash is null and whose Tag
        /// provider returns null yields Hash "" and Channel "".
        /// </summary>
        internal static DeviceInfo InitializeDeviceInfo(ClientMetadata metadata)
        {
            var authorizationToken = metadata.AuthorizationToken;
            var deviceHash = metadata.DeviceHash;
            var deviceId = metadata.DeviceId;
            var packageVersion = metadata.PackageVersion;
            var languageCodeIso2 = metadata.LanguageCodeIso2;
            var tag = metadata.Tag;
            var timeZone = metadata.TimeZone;

            return new DeviceInfo
            {
                Token = (authorizationToken != null ? authorizationToken.Value : null) ?? string.Empty,
                Hash = (deviceHash != null ? deviceHash.Value : null) ?? string.Empty,
                BnProxyDeviceId = (deviceId != null ? deviceId.Value : null) ?? string.Empty,
                AppVersion = (packageVersion != null ? packageVersion.ToAppVersionInt32() : 0),
                PackageName = metadata.PackageName ?? string.Empty,
                Language = (languageCodeIso2 != null ? languageCodeIso2.Value : null) ?? string.Empty,
                Channel = (tag != null ? tag.Value : null) ?? string.Empty,
                Make = metadata.HardwareManufacturer ?? string.Empty,
                Model = metadata.HardwareModel ?? string.Empty,
                OsName = metadata.OperatingSystemName ?? string.Empty,
                Platform = DeviceInfo.Types.Platform.Windows,
                Timezone = timeZone.Value ?? string.Empty
            };
        }

        /// <summary>
        /// The overloads without a continuation pass null. For such calls only the OperationInvoked
        /// and OperationInvocationFailed events report the outcome.
        /// </summary>
        public Task<SubscriptionStatus> SignIn(SignInInfo info)
        {
            return SignIn(info, null);
        }

        /// <summary>
        /// A null info is rejected before any request is built. The SignInInfo is mapped into a
        /// SigninRequest. After a successful response, the returned token is stored in the channel,
        /// and the JWT and JWTRefresh values are copied onto the mapped status.
        /// </summary>
        public async Task<SubscriptionStatus> SignIn(SignInInfo info, Func<IApiOperationMetadata, Task> continuation)
        {
            var request = Mapper.Map<SigninRequest>(Check.NotNull(info, "info"));
            var response = await Invoke(request, continuation);

            // This line runs only when Invoke returned without throwing. A failed sign-in, whether
            // from transport or from server error info, therefore leaves the previous token in the
            // channel.
            Channel.UpdateDeviceInfo(x => x.Token = response.Token);

            var status = Mapper.Map<SubscriptionStatus>(response.UserStatus);
            status.JWTToken = response.JWT;
            status.JWTRefreshToken = response.JWTRefresh;
            return status;
        }

        public Task<SubscriptionStatus> SignIn(string token)
        {
            return SignIn(token, null);
        }

        /// <summary>
        /// Sends an existing token and stores the token returned in its place. Unlike the
        /// SignInInfo form, no JWT values are copied onto the result.
        /// </summary>
        public async Task<SubscriptionStatus> SignIn(string token, Func<IApiOperationMetadata, Task> continuation)
        {
            var request = new SigninWithTokenRequest { Token = token };
            var response = await Invoke(request, continuation);

            Channel.UpdateDeviceInfo(x => x.Token = response.Token);

            return Mapper.Map<SubscriptionStatus>(response.UserStatus);
        }

        public Task SetPassword(string password)
        {
            return SetPassword(password, null);
        }

        /// <summary>
        /// A null password is rejected before a request is built. The response is discarded, so
        /// completing without an exception is the only success signal.
        /// </summary>
        public async Task SetPassword(string password, Func<IApiOperationMetadata, Task> continuation)
        {
            Check.NotNull(password, "password");
            var request = new SetPasswordRequest { Password = password };
            await Invoke(request, continuation);
        }

        public Task<SubscriptionStatus> SignUp(SignUpInfo info)
        {
            return SignUp(info, null);
        }

        /// <summary>
        /// A null info is rejected before mapping. The returned token replaces the channel token
        /// only after a successful response.
        /// </summary>
        public async Task<SubscriptionStatus> SignUp(SignUpInfo info, Func<IApiOperationMetadata, Task> continuation)
        {
            var request = Mapper.Map<SignupRequest>(Check.NotNull(info, "info"));
            var response = await Invoke(request, continuation);

            Channel.UpdateDeviceInfo(x => x.Token = response.Token);

            return Mapper.Map<SubscriptionStatus>(response.UserStatus);
        }

        public Task<SubscriptionStatus> SignOut()
        {
            return SignOut(null);
        }

        /// <summary>
        /// The returned token is stored unconditionally, even when it is empty. If the response
        /// lacks a user status or a token, this method makes a second round trip through
        /// QuerySubscription. That call sends a StatusRequest with whatever token was just stored,
        /// and it overwrites the token again from the status response.
        /// </summary>
        public async Task<SubscriptionStatus> SignOut(Func<IApiOperationMetadata, Task> continuation)
        {
            var request = new SignoutRequest();
            var response = await Invoke(request, continuation);

            Channel.UpdateDeviceInfo(x => x.Token = response.Token);

            // Example: a response with UserStatus set but Token "" still takes this path. The
            // caller then receives the status from the second call, not the mapped sign-out
            // status.
            if (response.UserStatus == null || string.IsNullOrEmpty(response.Token))
            {
                Logger.Error("Response from SignOut contains no user status or access token; fetching subscription status now.");
                return await QuerySubscription();
            }

            return Mapper.Map<SubscriptionStatus>(response.UserStatus);
        }

        public Task<StoreConfig> QueryStoreConfig()
        {
            return QueryStoreConfig(null);
        }

        /// <summary>
        /// The whole response message, not a nested part of it, is mapped into StoreConfig.
        /// </summary>
        public async Task<StoreConfig> QueryStoreConfig(Func<IApiOperationMetadata, Task> continuation)
        {
            var request = new WinStoreAuthRequest();
            var response = await Invoke(request, continuation);

            return Mapper.Map<StoreConfig>(response);
        }

        /// <summary>
        /// Takes the continuation as an optional parameter instead of a separate overload. The
        /// response is discarded.
        /// </summary>
        public async Task PassWatchCreate(Func<IApiOperationMetadata, Task> continuation = null)
        {
            var request = new PasswatchRequest();
            await Invoke(request, continuation);
        }

        public Task<DeviceLinkStatus> LinkDevice(string email)
        {
            return LinkDevice(email, null);
        }

        /// <summary>
        /// Maps only the LinkStatus part of the response. The channel token is left unchanged.
        /// </summary>
        public async Task<DeviceLinkStatus> LinkDevice(string email, Func<IApiOperationMetadata, Task> continuation)
        {
            var request = new BNLinkRequest { Email = email };
            var response = await Invoke(request, continuation);

            return Mapper.Map<DeviceLinkStatus>(response.LinkStatus);
        }

        public Task<DeviceLinkStatus> MagicLinkRequest(string email)
        {
            return MagicLinkRequest(email, null);
        }

        /// <summary>
        /// Uses a different request type from LinkDevice but returns the same DeviceLinkStatus
        /// shape, mapped from LinkStatus.
        /// </summary>
        public async Task<DeviceLinkStatus> MagicLinkRequest(string email, Func<IApiOperationMetadata, Task> continuation)
        {
            var request = new Vpn360MagicLinkRequest { Email = email };
            var response = await Invoke(request, continuation);

            return Mapper.Map<DeviceLinkStatus>(response.LinkStatus);
        }

        public Task<PurchaseReceipt> Purchase(string plan, PaymentDetails details)
        {
            return Purchase(plan, details, null);
        }

        /// <summary>
        /// A null details argument is rejected before any request is built. The visitor fills in
        /// the payment fields that match the concrete PaymentDetails type. The channel token is
        /// replaced only when the response token is not null or whitespace, so a receipt without a
        /// token keeps the current session token.
        /// </summary>
        public async Task<PurchaseReceipt> Purchase(string plan, PaymentDetails details, Func<IApiOperationMetadata, Task> continuation)
        {
            Check.NotNull(details, "details");

            var request = new PurchaseRequest { Plan = plan };
            // The visitor writes into this same request instance, so it must run before Invoke
            // sends the request.
            details.Accept(new SetPurchaseRequestDetailsVisitor(request));
            var response = await Invoke(request, continuation);

            if (!string.IsNullOrWhiteSpace(response.Token))
            {
                Channel.UpdateDeviceInfo(x => x.Token = response.Token);
            }

            return Mapper.Map<PurchaseReceipt>(response);
        }

        public Task<PurchaseReceipt> SubmitUpsellDecision(UpsellProduct product, bool accept)
        {
            return SubmitUpsellDecision(product, accept, null);
        }

        /// <summary>
        /// A null product is rejected first. The product's upsell type goes through the mapper, and
        /// the boolean selects the accept or reject option in the request.
        /// </summary>
        public async Task<PurchaseReceipt> SubmitUpsellDecision(UpsellProduct product, bool accept, Func<IApiOperationMetadata, Task> continuation)
        {
            Check.NotNull(product, "product");

            var request = new UpsellPurchaseRequest { UpsellSessionId = product.SessionId, UpsellType = Mapper.Map<UpsellData.Types.Type>(product.UpsellType), Option = accept ? UpsellPurchaseRequest.Types.Option.accept : UpsellPurchaseRequest.Types.Option.reject };
            var response = await Invoke(request, continuation);

            return Mapper.Map<PurchaseReceipt>(response);
        }

        public Task<SubscriptionStatus> QuerySubscription()
        {
            return QuerySubscription(null, CancellationToken.None);
        }

        public Task<SubscriptionStatus> QuerySubscription(Func<IApiOperationMetadata, Task> continuation)
        {
            return QuerySubscription(continuation, CancellationToken.None);
        }

        public Task<SubscriptionStatus> QuerySubscription(CancellationToken cancellationToken)
        {
            return QuerySubscription(null, cancellationToken);
        }


        /// <summary>
        /// The cancellation token is passed through Invoke to the channel. The channel token is
        /// always replaced with the one in the status response.
        /// </summary>
        public async Task<SubscriptionStatus> QuerySubscription(Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            var request = new StatusRequest();
            var response = await Invoke(request, cancellationToken, continuation);

            Channel.UpdateDeviceInfo(x => x.Token = response.Token);

            return Mapper.Map<SubscriptionStatus>(response.UserStatus);
        }

        public Task<SubscriptionConfiguration> QuerySubscriptionConfiguration()
        {
            return QuerySubscriptionConfiguration(null, CancellationToken.None);
        }

        public Task<SubscriptionConfiguration> QuerySubscriptionConfiguration(Func<IApiOperationMetadata, Task> continuation)
        {
            return QuerySubscriptionConfiguration(continuation, CancellationToken.None);
        }

        public Task<SubscriptionConfiguration> QuerySubscriptionConfiguration(CancellationToken cancellationToken)
        {
            return QuerySubscriptionConfiguration(null, cancellationToken);
        }

        /// <summary>
        /// The whole ConfigRequest response is mapped into SubscriptionConfiguration.
        /// </summary>
        public async Task<SubscriptionConfiguration> QuerySubscriptionConfiguration(Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            var request = new ConfigRequest();
            var response = await Invoke(request, cancellationToken, continuation);

            return Mapper.Map<SubscriptionConfiguration>(response);
        }

        public Task<String> QueryServiceDiscovery(string country)
        {
            return QueryServiceDiscovery(country, null, CancellationToken.None);
        }

        public Task<String> QueryServiceDiscovery(string country, Func<IApiOperationMetadata, Task> continuation)
        {
            return QueryServiceDiscovery(country, continuation, CancellationToken.None);
        }

        public Task<String> QueryServiceDiscovery(string country, CancellationToken cancellationToken)
        {
            return QueryServiceDiscovery(country, null, cancellationToken);
        }

        /// <summary>
        /// The country string is sent as given, and the response's RawData string is returned
        /// without parsing.
        /// </summary>
        public async Task<String> QueryServiceDiscovery(string country, Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            var request = new SDRequest { RequestedCountry = country };
            var response = await Invoke(request, cancellationToken, continuation);
            return response.RawData;
        }

        public Task<Bandwidth> QueryBandwidthFor24Hours()
        {
            return QueryBandwidthFor24Hours(null, CancellationToken.None);
        }

        public Task<Bandwidth> QueryBandwidthFor24Hours(Func<IApiOperationMetadata, Task> continuation)
        {
            return QueryBandwidthFor24Hours(continuation, CancellationToken.None);
        }

        public Task<Bandwidth> QueryBandwidthFor24Hours(CancellationToken cancellationToken)
        {
            return QueryBandwidthFor24Hours(null, cancellationToken);
        }

        /// <summary>
        /// The whole BandwidthRequest response is mapped into Bandwidth.
        /// </summary>
        public async Task<Bandwidth> QueryBandwidthFor24Hours(Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            var request = new BandwidthRequest();
            var response = await Invoke(request, cancellationToken, continuation);

            return Mapper.Map<Bandwidth>(response);
        }

        public Task<BandwidthStatus> SubmitBandwidthLimitReached()
        {
            return SubmitBandwidthLimitReached(null, CancellationToken.None);
        }

        public Task<BandwidthStatus> SubmitBandwidthLimitReached(Func<IApiOperationMetadata, Task> continuation)
        {
            return SubmitBandwidthLimitReached(continuation, CancellationToken.None);
        }

        public Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken cancellationToken)
        {
            return SubmitBandwidthLimitReached(null, cancellationToken);
        }

        /// <summary>
        /// The whole response is mapped into the subscription-level BandwidthStatus selected by the
        /// using alias.
        /// </summary>
        public async Task<BandwidthStatus> SubmitBandwidthLimitReached(Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            var request = new BandwidthLimitReachedRequest();
            var response = await Invoke(request, cancellationToken, continuation);

            return Mapper.Map<BandwidthStatus>(response);
        }

        public Task AcknowledgeImc(string id)
        {
            return AcknowledgeImc(id, null, CancellationToken.None);
        }

        public Task AcknowledgeImc(string id, Func<IApiOperationMetadata, Task> continuation)
        {
            return AcknowledgeImc(id, continuation, CancellationToken.None);
        }

        public Task AcknowledgeImc(string id, CancellationToken cancellationToken)
        {
            return AcknowledgeImc(id, null, cancellationToken);
        }

        /// <summary>
        /// Sends the message id as given and discards the response.
        /// </summary>
        public async Task AcknowledgeImc(string id, Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            var request = new ClientNotificationAcknowledgeRequest { MessageId = id };
            await Invoke(request, cancellationToken, continuation);
        }

        public Task<string> QueryVpnAuthenticationToken()
        {
            return QueryVpnAuthenticationToken(null, CancellationToken.None);
        }

        public Task<string> QueryVpnAuthenticationToken(Func<IApiOperationMetadata, Task> continuation)
        {
            return QueryVpnAuthenticationToken(continuation, CancellationToken.None);
        }

        public Task<string> QueryVpnAuthenticationToken(CancellationToken cancellationToken)
        {
            return QueryVpnAuthenticationToken(null, cancellationToken);
        }

        /// <summary>
        /// Sends a VPNAuthRequest without setting TokenType and returns only the JWT from the
        /// response.
        /// </summary>
        public async Task<string> QueryVpnAuthenticationToken(Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            var request = new VPNAuthRequest();
            var response = await Invoke(request, cancellationToken, continuation);

            return response.JWT;
        }

        /// <summary>
        /// Sets TokenType through the mapper and passes no continuation. The caller's tag is passed
        /// to Invoke, which copies it into the OperationInvoked and OperationInvocationFailed event
        /// arguments so handlers can correlate the call.
        /// </summary>
        public async Task<VpnAuthenticationResult> QueryVpnAuthentication(VpnAuthenticationTokenType authenticationTokenType, object tag, CancellationToken cancellationToken)
        {
            var request = new VPNAuthRequest
            {
                TokenType = Mapper.Map<VPNAuthRequest.Types.TokenType>(authenticationTokenType)
            };
            // The tag is passed by name because the continuation position is null.
            // CallerMemberName still fills the operation as "QueryVpnAuthentication".
            var response = await Invoke(request, cancellationToken, null, tag: tag);

            return Mapper.Map<VpnAuthenticationResult>(response);
        }

        public Task<RedeemStatus> SubmitRedeemRequest(RedeemInfo redeemInfo, CancellationToken cancellationToken)
        {
            return SubmitRedeemRequest(redeemInfo, null, cancellationToken);
        }

        public Task<RedeemStatus> SubmitRedeemRequest(RedeemInfo redeemInfo)
        {
            return SubmitRedeemRequest(redeemInfo, null);
        }

        public Task<RedeemStatus> SubmitRedeemRequest(RedeemInfo redeemInfo, Func<IApiOperationMetadata, Task> continuation)
        {
            return SubmitRedeemRequest(redeemInfo, continuation, CancellationToken.None);
        }

        /// <summary>
        /// A null redeemInfo is rejected first, and only its Code is sent. The result is mapped
        /// from the response's ResponseStatus.
        /// </summary>
        public async Task<RedeemStatus> SubmitRedeemRequest(RedeemInfo redeemInfo, Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            Check.NotNull(redeemInfo, "redeemInfo");
            var request = new RedeemRequest();
            request.Code = redeemInfo.Code;
            var response = await Invoke(request, cancellationToken, continuation);

            return Mapper.Map<RedeemStatus>(response.ResponseStatus);
        }

        public Task<GoogleSigninStatus> SubmitGoogleSigninRequest(GoogleSigninInfo googleSigninInfo)
        {
            return SubmitGoogleSigninRequest(googleSigninInfo, null, CancellationToken.None);
        }

        public Task<GoogleSigninStatus> SubmitGoogleSigninRequest(GoogleSigninInfo googleSigninInfo, Func<IApiOperationMetadata, Task> continuation)
        {
            return SubmitGoogleSigninRequest(googleSigninInfo, continuation, CancellationToken.None);
        }

        public Task<GoogleSigninStatus> SubmitGoogleSigninRequest(GoogleSigninInfo googleSigninInfo, CancellationToken cancellationToken)
        {
            return SubmitGoogleSigninRequest(googleSigninInfo, null, cancellationToken);
        }

        /// <summary>
        /// A null googleSigninInfo is rejected first, and only its IdToken is sent. The result is
        /// mapped from ResponseStatus.
        /// </summary>
        public async Task<GoogleSigninStatus> SubmitGoogleSigninRequest(GoogleSigninInfo googleSigninInfo, Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            Check.NotNull(googleSigninInfo, "googleSigninInfo");
            var request = new GoogleSigninRequest();
            request.IdToken = googleSigninInfo.IdToken;
            var response = await Invoke(request, cancellationToken, continuation);

            return Mapper.Map<GoogleSigninStatus>(response.ResponseStatus);
        }

        public Task<SubscriptionStatus> SubmitAVUserSignInRequest(AVUserSignInInfo avUserSignInInfo)
        {
            return SubmitAVUserSignInRequest(avUserSignInInfo, null, CancellationToken.None);
        }

        public Task<SubscriptionStatus> SubmitAVUserSignInRequest(AVUserSignInInfo avUserSignInInfo, Func<IApiOperationMetadata, Task> continuation)
        {
            return SubmitAVUserSignInRequest(avUserSignInInfo, continuation, CancellationToken.None);
        }

        public Task<SubscriptionStatus> SubmitAVUserSignInRequest(AVUserSignInInfo avUserSignInInfo, CancellationToken cancellationToken)
        {
            return SubmitAVUserSignInRequest(avUserSignInInfo, null, cancellationToken);
        }

        /// <summary>
        /// A null argument is rejected first. The device hash and token are sent as AvHash and
        /// AvToken. The JWT pair is copied onto the mapped status, and the channel token is left
        /// unchanged.
        /// </summary>
        public async Task<SubscriptionStatus> SubmitAVUserSignInRequest(AVUserSignInInfo avUserSignInInfo, Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            Check.NotNull(avUserSignInInfo, "avUserSignInInfo");
            var request = new USigninRequest();
            request.AvHash = avUserSignInInfo.DeviceHash;
            request.AvToken = avUserSignInInfo.Token;
            var response = await Invoke(request, cancellationToken, continuation);

            var status = Mapper.Map<SubscriptionStatus>(response.UserStatus);
            status.JWTToken = response.JWT;
            status.JWTRefreshToken = response.JWTRefresh;
            return status;
        }

        public Task<EliteToken> GetJwtToken(EliteTokenRequest eliteTokenRequest)
        {
            return GetJwtToken(eliteTokenRequest, null, CancellationToken.None);
        }

        public Task<EliteToken> GetJwtToken(EliteTokenRequest eliteTokenRequest, Func<IApiOperationMetadata, Task> continuation)
        {
            return GetJwtToken(eliteTokenRequest, continuation, CancellationToken.None);
        }

        public Task<EliteToken> GetJwtToken(EliteTokenRequest eliteTokenRequest, CancellationToken cancellationToken)
        {
            return GetJwtToken(eliteTokenRequest, null, cancellationToken);
        }

        /// <summary>
        /// A null argument is rejected first. The refresh token is sent, and both tokens from the
        /// response are returned. The channel's DeviceInfo is not touched.
        /// </summary>
        public async Task<EliteToken> GetJwtToken(EliteTokenRequest eliteTokenRequest, Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            Check.NotNull(eliteTokenRequest, "eliteTokenRequest");
            var request = new JwtRefreshRequest();
            request.JWTRefresh = eliteTokenRequest.JwtRefreshToken;
            var response = await Invoke(request, cancellationToken, continuation);

            var status = new EliteToken
            {
                JwtToken = response.JWT,
                JwtRefreshToken = response.JWTRefresh
            };
            return status;
        }

        /// <summary>
        /// The observer is detached first, so endpoint or metadata changes raised from this point
        /// on no longer reach the channel that is about to be disposed.
        /// </summary>
        public void Dispose()
        {
            _targetChangeObservation.Dispose();
            _channel.Dispose();
        }

        /// <summary>
        /// CallerMemberName fills the operation with the calling method's name. Example:
        /// SignIn(info, continuation) reports the operation "SignIn". The forwarding call passes
        /// that name on explicitly, so it is not replaced with "Invoke".
        /// </summary>
        internal Task<TRes> Invoke<TReq, TRes>(IRequestMessage<TReq, TRes> request, Func<IApiOperationMetadata, Task> continuation = null, [CallerMemberName] string operation = null) where TReq : IRequestMessage<TReq, TRes> where TRes : IResponseMessage<TRes>
        {
            return Invoke(request, CancellationToken.None, continuation, null, operation);
        }

        /// <summary>
        /// Sends the request and routes the outcome to the continuation and the events. Transport
        /// failures: continuation (except on cancellation), then OperationInvocationFailed, then
        /// the exception is thrown. Server error info: the exception is stored in the event args,
        /// the continuation runs, then the exception is thrown. Success: continuation, then
        /// OperationInvoked, then the response is returned.
        /// </summary>
        internal async Task<TRes> Invoke<TReq, TRes>(IRequestMessage<TReq, TRes> request, CancellationToken cancellationToken, Func<IApiOperationMetadata, Task> continuation = null, object tag = null, [CallerMemberName] string operation = null) where TReq : IRequestMessage<TReq, TRes> where TRes : IResponseMessage<TRes>
        {
            // Captured once so every UnifiedApiException thrown below carries the same resource.
            var resource = request.Resource;
            // One instance is built before sending and is completed later with Metadata and
            // possibly Exception. It is passed to both the continuation and OperationInvoked.
            var e = new ApiOperationInvokedEventArgs
            {
                OperationName = operation,
                Tag = tag,
                Resource = resource
            };

            TRes res;

            // Any exception leaving the inner block, whether wrapped or rethrown, raises
            // OperationInvocationFailed with that final exception and is then rethrown unchanged.
            try
            {
                try
                {
                    res = await Channel.Invoke(request, cancellationToken);
                    e.Metadata = res.ResponseMetadata;
                }
                catch (ApiChannelException x)
                {
                    // The channel's failure still carries response metadata, so the continuation
                    // sees it before the error is wrapped.
                    e.Metadata = x.ResponseMetadata;
                    await OnOperationInvoked(continuation, e);
                    throw new UnifiedApiException(x.Message, x) { Resource = resource };
                }
                catch (OperationCanceledException x)
                {
                    // Only the caller's own cancellation passes through as
                    // OperationCanceledException, and no continuation runs for it. Example: the
                    // caller passes CancellationToken.None and the channel throws a cancellation
                    // carrying another token. That cancellation is wrapped as UnifiedApiException.
                    if (x.CancellationToken == cancellationToken && cancellationToken.IsCancellationRequested)
                    {
                        throw;
                    }

                    throw new UnifiedApiException(x.Message, x) { Resource = resource };
                }
                catch (Exception x)
                {
                    // Exceptions other than channel and cancellation errors are logged at Fatal
                    // level, and their message is prefixed before wrapping.
                    Logger.Fatal(x, "Failed to perform operation.");
                    await OnOperationInvoked(continuation, e);
                    throw new UnifiedApiException(string.Concat("Failed to perform operation: ", x.Message), x) { Resource = resource };
                }
            }
            catch (Exception x)
            {
                OnOperationInvocationFailed(new ApiOperationInvocationFailedEventArgs(x, operation, tag));
                throw;
            }

            var status = res.ResponseStatus;

            try
            {
                // This branch handles a response that arrived but carries a server error. The
                // exception gets the error code and metadata and is stored on e, so the
                // continuation sees it. This throw is outside the outer try, so neither
                // OperationInvocationFailed nor OperationInvoked is raised for it.
                if (res.TryGetErrorInfo(out var code, out var description))
                {
                    var exception = new UnifiedApiException(description) { ErrorCode = code, Resource = resource };
                    exception.ResponseMetadata = res.ResponseMetadata;
                    e.Exception = exception;
                    throw exception;
                }
            }
            finally
            {
                // Runs on both the error and success paths. It is awaited, so the returned task
                // does not complete until the continuation's task does. Exceptions from the
                // continuation are swallowed by the helper, so they cannot replace the error
                // above.
                await OnOperationInvoked(continuation, e);
            }

            // Reached only when no error info was found, which makes this the success-only
            // notification.
            OnOperationInvoked(e);

            if (Logger.IsTraceEnabled)
            {
                Logger.Trace("GetResponse: Request hashcode = {0}", request.GetHashCode(), res.ResponseMetadata);
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("GetResponse: Request hashcode = {0}", request.GetType().Name, res.ResponseMetadata);
            }

            return res;
        }

        public Task<SupportChatConfig> QuerySupportChatConfig(SupportChatParameters supportChatParameters)
        {
            return QuerySupportChatConfig(supportChatParameters, null, CancellationToken.None);
        }

        public Task<SupportChatConfig> QuerySupportChatConfig(SupportChatParameters supportChatParameters, Func<IApiOperationMetadata, Task> continuation)
        {
            return QuerySupportChatConfig(supportChatParameters, continuation, CancellationToken.None);
        }

        public Task<SupportChatConfig> QuerySupportChatConfig(SupportChatParameters supportChatParameters, CancellationToken cancellationToken)
        {
            return QuerySupportChatConfig(supportChatParameters, null, cancellationToken);
        }

        /// <summary>
        /// The parameters are mapped into the request's ParameterList. The Uri constructor runs
        /// after Invoke has already reported success, so a null or non-absolute AccountChatURL
        /// throws the Uri constructor's own exception, not a UnifiedApiException.
        /// </summary>
        public async Task<SupportChatConfig> QuerySupportChatConfig(SupportChatParameters supportChatParameters, Func<IApiOperationMetadata, Task> continuation, CancellationToken cancellationToken)
        {
            var request = new AdaChatConfigRequest();
            request.ParameterList = Mapper.Map<AdaChatConfigRequest.Types.AdaChatConfigParameterList>(supportChatParameters);
            var response = await Invoke(request, cancellationToken, continuation);
            return new SupportChatConfig
            {
                AccountChatURL = new Uri(response.AccountChatURL)
            };
        }


        /// <summary>
        /// The delegate is copied to a local first, so an unsubscribe between the null check and
        /// the call cannot leave it null. Handler exceptions are logged and not thrown, so a
        /// failing subscriber cannot turn a successful call into a failure.
        /// </summary>
        private void OnOperationInvoked(ApiOperationInvokedEventArgs e)
        {
            try
            {
                var operationInvoked = OperationInvoked;
                if (operationInvoked != null) operationInvoked(this, e);
            }
            catch (Exception x)
            {
                Logger.Error(x, "Error while invoking event '{0}'.", "OperationInvoked");
            }
        }

        /// <summary>
        /// Called from a catch block just before the rethrow. Swallowing handler exceptions here
        /// keeps the original exception as the one the caller receives.
        /// </summary>
        private void OnOperationInvocationFailed(ApiOperationInvocationFailedEventArgs e)
        {
            try
            {
                var operationInvocationFailed = OperationInvocationFailed;
                if (operationInvocationFailed != null) operationInvocationFailed(this, e);
            }
            catch (Exception x)
            {
                Logger.Error(x, "Error while invoking event '{0}'.", "OperationInvocationFailed");
            }
        }

        /// <summary>
        /// Invokes the specified continuation asynchronously, awaiting its result and catching missions exceptions.
        /// </summary>
        /// <param name="continuation">The continuation to be invoked asynchronously.</param>
        /// <param name="args">The argument to be provided to the continuation.</param>
        /// <returns>A task that will get resolved once the continuation has been invoked and the resulting task has been resolved.</returns>
        private static async Task OnOperationInvoked(Func<IApiOperationMetadata, Task> continuation, IApiOperationMetadata args)
        {
            try
            {
                // A null continuation makes this a completed no-op, which lets callers pass null
                // freely.
                if (continuation != null)
                {
                    await continuation(args);
                }
            }
            catch (Exception x)
            {
                UnifiedApiClient.Logger.Error(x, "An exception occurred while invoking user continuation.");
            }
        }

        /// <summary>
        /// Runs before any instance or static member is used, so Mapper and Logger are set before
        /// the first constructor call.
        /// </summary>
        static UnifiedApiClient()
        {
            Mapper = TypeMapper.Create();
            Logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// In its constructor it subscribes to every metadata provider and to the endpoint provider
        /// that implements IValueChangedProvider, and to the channel's token event. Dispose removes
        /// the same handlers in reverse order. Providers without the change interface are read only
        /// once, by InitializeDeviceInfo.
        /// </summary>
        private sealed class TargetChangeObservation : IDisposable
        {
            private readonly IValueProvider<Uri> _baseEndpoint;
            private readonly ClientMetadata _metadata;
            private readonly ApiHttpChannel _channel;

            public TargetChangeObservation(IValueProvider<Uri> baseEndpoint, ClientMetadata metadata, ApiHttpChannel channel)
            {
                _baseEndpoint = baseEndpoint;
                _metadata = metadata;
                _channel = channel;

                // The as-cast skips providers that cannot raise changes, and a null provider also
                // yields null here, so neither one causes an exception.
                var baseEndpointChangedProvider = BaseEndpoint as IValueChangedProvider<Uri>;

                if (baseEndpointChangedProvider != null)
                {
                    baseEndpointChangedProvider.ValueChanged += OnBaseEndpointChanged;
                }

                var languageCodeIso2ChangedProvider = Metadata.LanguageCodeIso2 as IValueChangedProvider<string>;

                if (languageCodeIso2ChangedProvider != null)
                {
                    languageCodeIso2ChangedProvider.ValueChanged += OnLanguageCodeIso2ValueChanged;
                }

                var deviceHashChangedProvider = Metadata.DeviceHash as IValueChangedProvider<string>;

                if (deviceHashChangedProvider != null)
                {
                    deviceHashChangedProvider.ValueChanged += OnDeviceHashValueChanged;
                }

                var deviceIdChangedProvider = Metadata.DeviceId as IValueChangedProvider<string>;

                if (deviceIdChangedProvider != null)
                {
                    deviceIdChangedProvider.ValueChanged += OnDeviceIdValueChanged;
                }

                var tagChangedProvider = Metadata.Tag as IValueChangedProvider<string>;

                if (tagChangedProvider != null)
                {
                    tagChangedProvider.ValueChanged += OnTagValueChanged;
                }

                var timeZoneChanged = Metadata.TimeZone as IValueChangedProvider<string>;

                if (timeZoneChanged != null)
                {
                    timeZoneChanged.ValueChanged += OnUserTimeZoneValueChanged;
                }

                var authorizationTokenChangedProvider = Metadata.AuthorizationToken as IValueChangedProvider<string>;

                if (authorizationTokenChangedProvider != null)
                {
                    authorizationTokenChangedProvider.ValueChanged += OnAuthorizationTokenValueChanged;
                }

                // Subscribed without a check because the constructor always receives the channel
                // that UnifiedApiClient has just created.
                Channel.AuthorizationTokenUpdated += OnTransportAccessTokenUpdated;
            }

            private IValueProvider<Uri> BaseEndpoint { get { return _baseEndpoint; } }

            private ClientMetadata Metadata { get { return _metadata; } }

            private ApiHttpChannel Channel { get { return _channel; } }

            /// <summary>
            /// The providers are cast again from Metadata instead of reusing references from the
            /// constructor. Handlers are therefore removed from whatever instances the metadata
            /// returns at disposal time.
            /// </summary>
            public void Dispose()
            {
                Channel.AuthorizationTokenUpdated -= OnTransportAccessTokenUpdated;

                var authorizationTokenChangedProvider = Metadata.AuthorizationToken as IValueChangedProvider<string>;

                if (authorizationTokenChangedProvider != null)
                {
                    authorizationTokenChangedProvider.ValueChanged -= OnAuthorizationTokenValueChanged;
                }

                var timeZoneChanged = Metadata.TimeZone as IValueChangedProvider<string>;

                if (timeZoneChanged != null)
                {
                    timeZoneChanged.ValueChanged -= OnUserTimeZoneValueChanged;
                }

                var tagChangedProvider = Metadata.Tag as IValueChangedProvider<string>;

                if (tagChangedProvider != null)
                {
                    tagChangedProvider.ValueChanged -= OnTagValueChanged;
                }

                var deviceIdChangedProvider = Metadata.DeviceId as IValueChangedProvider<string>;

                if (deviceIdChangedProvider != null)
                {
                    deviceIdChangedProvider.ValueChanged -= OnDeviceIdValueChanged;
                }

                var deviceHashChangedProvider = Metadata.DeviceHash as IValueChangedProvider<string>;

                if (deviceHashChangedProvider != null)
                {
                    deviceHashChangedProvider.ValueChanged -= OnDeviceHashValueChanged;
                }

                var languageCodeIso2ChangedProvider = Metadata.LanguageCodeIso2 as IValueChangedProvider<string>;

                if (languageCodeIso2ChangedProvider != null)
                {
                    languageCodeIso2ChangedProvider.ValueChanged -= OnLanguageCodeIso2ValueChanged;
                }

                var baseEndpointChangedProvider = BaseEndpoint as IValueChangedProvider<Uri>;

                if (baseEndpointChangedProvider != null)
                {
                    baseEndpointChangedProvider.ValueChanged -= OnBaseEndpointChanged;
                }
            }

            private void OnAuthorizationTokenValueChanged(object sender, ValueEventArgs<string> e)
            {
                // A null value becomes an empty string, matching how InitializeDeviceInfo treats a
                // missing token.
                Channel.UpdateDeviceInfo(x => x.Token = e.Value ?? string.Empty);
            }

            private void OnBaseEndpointChanged(object sender, ValueEventArgs<Uri> e)
            {
                // The new Uri is passed to the channel as given, and no check is made here.
                Channel.UpdateBaseAddress(e.Value);
            }

            private void OnLanguageCodeIso2ValueChanged(object sender, ValueEventArgs<string> e)
            {
                // A null value becomes an empty string, as in InitializeDeviceInfo.
                Channel.UpdateDeviceInfo(x => x.Language = e.Value ?? string.Empty);
            }

            private void OnDeviceHashValueChanged(object sender, ValueEventArgs<string> e)
            {
                // The hash is updated first, and then the token is cleared in a separate update.
                // Later requests go out with an empty token until a response, such as one from
                // SignIn or QuerySubscription, stores a new token.
                Channel.UpdateDeviceInfo(x => x.Hash = e.Value ?? string.Empty);
                Channel.UpdateDeviceInfo(x => x.Token = string.Empty);
            }

            private void OnDeviceIdValueChanged(object sender, ValueEventArgs<string> e)
            {
                // A null value becomes an empty string, as in InitializeDeviceInfo.
                Channel.UpdateDeviceInfo(x => x.BnProxyDeviceId = e.Value ?? string.Empty);
            }

            private void OnTagValueChanged(object sender, ValueEventArgs<string> e)
            {
                // A null value becomes an empty string, as in InitializeDeviceInfo.
                Channel.UpdateDeviceInfo(x => x.Channel = e.Value ?? string.Empty);
            }

            private void OnUserTimeZoneValueChanged(object sender, ValueEventArgs<string> e)
            {
                // A null value becomes an empty string, as in InitializeDeviceInfo.
                Channel.UpdateDeviceInfo(x => x.Timezone = e.Value ?? string.Empty);
            }

            /// <summary>
            /// Copies the channel's new token into the metadata. If the provider raises
            /// ValueChanged for this assignment, OnAuthorizationTokenValueChanged writes the same
            /// string back into the channel. When the metadata has no AuthorizationToken provider,
            /// only a warning is logged.
            /// </summary>
            private void OnTransportAccessTokenUpdated(object sender, ValueEventArgs<string> e)
            {
                if (Metadata.AuthorizationToken != null)
                {
                    Metadata.AuthorizationToken.Value = e.Value ?? string.Empty;
                }
                else
                {
                    UnifiedApiClient.Logger.Warn<string, string>(CultureInfo.InvariantCulture, "Attempted to assign a new value to '{0}' of '{1}', but the metadata instance is no longer available.", "AuthorizationToken", "ClientMetadata");
                }
            }
        }
    }
}
