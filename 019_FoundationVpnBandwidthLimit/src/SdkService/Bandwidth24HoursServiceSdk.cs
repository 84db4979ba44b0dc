/*
 * Fetches the 24-hour traffic status from the SDK backend. It logs in through the unified
 * authentication service to get an access token, calls the backend's remaining-traffic RPC,
 * converts the response to a BandwidthStatus, and records the request, response or error in the
 * bandwidth report. The periodic query and the limit-reached submission both take this same path.
 * Failures are logged and rethrown, so callers see them.
 */
using Foundation.Common.Rpc.Subscription;
using Foundation.UnifiedAuthentication;
using Foundation.Vpn.BandwidthLimit.Reporting;
using Foundation.Vpn.Networking;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.BandwidthLimit.SdkService
{
    internal sealed class Bandwidth24HoursServiceSdk : Bandwidth24HoursService
    {
        /// <summary>
        /// Passed to Login on every query; the trigger marks the login as a silent task rather than
        /// one started by the user.
        /// </summary>
        private static readonly Common.Reason AuthenticationReason = new Common.Reason("TrafficLimit24Hours", Common.Reason.ReasonTrigger.SilentTaskRequired);
        private readonly IUnifiedAuthenticationStateService _unifiedAuthenticationStateService;

        public Bandwidth24HoursServiceSdk(INetworkStateAwareness networkStateAwareness, IBandwidthLogger bandwidthLogger, IBandwidthReport bandwidthReport, IUnifiedAuthenticationStateService unifiedAuthenticationStateService) : base(networkStateAwareness, bandwidthLogger, bandwidthReport)
        {
            _unifiedAuthenticationStateService = Annotations.Check.NotNull(unifiedAuthenticationStateService, nameof(unifiedAuthenticationStateService));
        }

        public override VpnBackendMode VpnBackendMode { get => VpnBackendMode.Sdk; }
        protected override async Task<BandwidthStatus> QueryBandwidthFor24HoursInternal(CancellationToken token)
        {
            return await GetRemainingTrafficAsync(token);
        }
        /// <summary>
        /// Does the same server read as the query, so reaching the limit sends nothing extra from
        /// this class; it only refreshes the status.
        /// </summary>
        protected override async Task<BandwidthStatus> SubmitBandwidthLimitReachedInternal(CancellationToken token)
        {
            return await GetRemainingTrafficAsync(token);
        }

        private async Task<BandwidthStatus> GetRemainingTrafficAsync(CancellationToken token)
        {
            try
            {
                // The token is obtained before ApiRequest is reported, so a login failure reaches
                // ApiError below with no ApiRequest before it.
                var accessToken = await GetAccessToken(AuthenticationReason, token);
                this.BandwidthReport.ApiRequest(nameof(GetRemainingTrafficAsync));
                var response = await UnifiedSDK.Tunnel.SdkProvider.BackendProvider.GetRemainingTrafficAsync(new UnifiedSDK.Core.RPC.Vpn.GetRemainingTrafficRequest { AccessToken = accessToken }).ConfigureAwait(false);
                Logger.Info("Get remaining traffice result: " + Foundation.Common.Serialization.ObjectFormatter.FormatToJson(response));
                // An unlimited account becomes BandwidthStatus.Default; otherwise the fields are
                // derived as in SdkHelper.ToBandwidthStatus.
                var result = response.ToBandwidthStatus();
                this.BandwidthReport.ApiResponse(nameof(GetRemainingTrafficAsync), result);
                Logger.Info($"Bandwidth query 24 hours result: {result}");

                return result;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to call GetRemainingTrafficAsync");
                this.BandwidthReport.ApiError(nameof(GetRemainingTrafficAsync), e);
                // A bare throw keeps the original stack trace after the error has been logged and
                // reported.
                throw;
            }
        }

        private async Task<string> GetAccessToken(Common.Reason authReason, CancellationToken token)
        {
            try
            {
                // Login runs on every call, and only the AccessToken of the returned state is
                // used.
                var unifiedAuthState = await _unifiedAuthenticationStateService.Login(authReason, token);

                return unifiedAuthState.AccessToken;
            }
            catch (Exception e)
            {
                Logger.Error(e, "Failed to get access token from unified authentication service");

                throw;
            }
        }
    }
}
