/*
 * Implements the base bandwidth service over an API client and reports each call's request,
 * response or error to the bandwidth report under a fixed operation name.
 */
using Foundation.Annotations;
using Foundation.Vpn.Api;
using Foundation.Common.Rpc.Subscription;
using Foundation.Vpn.BandwidthLimit.Reporting;
using Foundation.Vpn.Networking;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Foundation.Vpn.BandwidthLimit
{
    /// <summary>
    /// Represents a service that gets and reports information on how much bandwidth is left
    /// </summary>
    internal sealed class Bandwidth24HoursServiceElite : Bandwidth24HoursService
    {
        readonly IApiClient apiClient;

        public Bandwidth24HoursServiceElite(IApiClient apiClient, INetworkStateAwareness networkStateAwareness, IBandwidthLogger bandwidthLogger, IBandwidthReport bandwidthReport)
            : base(networkStateAwareness, bandwidthLogger, bandwidthReport)
        {
            this.apiClient = Check.NotNull(apiClient, nameof(apiClient));
        }

        /// <summary>
        /// Fixed value: this class always declares the consumer backend mode.
        /// </summary>
        public override VpnBackendMode VpnBackendMode => VpnBackendMode.Consumer;

        IApiClient ApiClient => apiClient;

        protected override async Task<BandwidthStatus> QueryBandwidthFor24HoursInternal(CancellationToken token)
        {
            try
            {
                BandwidthReport.ApiRequest("queryBandwidthFor24Hours");
                // The query response from the API is unwrapped to its Status, whereas the submit
                // call below returns a BandwidthStatus directly.
                var result = (await ApiClient.QueryBandwidthFor24Hours(token).ConfigureAwait(false)).Status;
                BandwidthReport.ApiResponse("queryBandwidthFor24Hours", result);
                return result;
            }
            catch (Exception ex)
            {
                BandwidthReport.ApiError("queryBandwidthFor24Hours", ex);
                // Rethrows with the original stack trace after reporting, so the base class skips
                // its own logging and status reporting for a failed call.
                throw;
            }
        }

        protected override async Task<BandwidthStatus> SubmitBandwidthLimitReachedInternal(CancellationToken token)
        {
            try
            {
                BandwidthReport.ApiRequest("submitBandwidthLimitReached");
                var result = await ApiClient.SubmitBandwidthLimitReached(token).ConfigureAwait(false);
                // A successful response is reported before it is returned, so the base class's
                // logging and change reporting always come after this entry.
                BandwidthReport.ApiResponse("submitBandwidthLimitReached", result);
                return result;
            }
            catch (Exception ex)
            {
                // Same pattern as the query: record the failure under the operation name, then let
                // the exception reach the caller unchanged.
                BandwidthReport.ApiError("submitBandwidthLimitReached", ex);
                throw;
            }
        }
    }
}
