using System.Threading;
using System.Threading.Tasks;
using Foundation.Common.Rpc.Subscription;

namespace Foundation.Vpn.Api
{
    /// <summary>
    /// The calls of the product's backend API that the services make.
    /// </summary>
    public interface IApiClient
    {
        Task<SubscriptionStatus> QuerySubscription();

        Task<SubscriptionConfiguration> QuerySubscriptionConfiguration();

        Task<DeviceLinkStatus> LinkDevice(string email);

        Task<SubscriptionStatus> SignOut();

        Task<Bandwidth> QueryBandwidthFor24Hours(CancellationToken cancellationToken);

        Task<BandwidthStatus> SubmitBandwidthLimitReached(CancellationToken cancellationToken);
    }
}
