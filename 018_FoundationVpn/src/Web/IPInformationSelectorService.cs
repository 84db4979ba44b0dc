/*
 * Asks each injected IP information service in turn and stops at the first answer whose connected
 * flag matches the network state's traffic-diverted flag. IPInformationException failures are
 * collected and do not stop the loop. If no service answers, it throws with the collected errors.
 */
namespace Foundation.Vpn.Web;

using Foundation.Annotations;
using Foundation.Networking.Web;
using Foundation.Vpn.Networking;
using NLog;

internal sealed class IPInformationSelectorService(IEnumerable<IIPInformationService> services, INetworkStateAwareness networkState) : IIPInformationService
{
    public async Task<IIPInformation> GetIPInformationAsync(CancellationToken cancellationToken)
    {
        IIPInformation? result = null;
        var errors = new List<Exception>();
        foreach (IIPInformationService service in this.services)
        {
            try
            {
                result = await service.GetIPInformationAsync(cancellationToken).ConfigureAwait(false);
                // A null IsConnected counts as a mismatch, so the loop moves on to the next
                // service.
                if (result.IsConnected.HasValue && result.IsConnected.Value == this.networkState.IsTrafficDiverted)
                {
                    break;
                }

                Logger.Warn("IP address {IPAddress} has not changed when connected state changed to {ConnectedState}", result, this.networkState.IsTrafficDiverted);
            }
            catch (IPInformationException exception)
            {
                // Only IPInformationException is collected; any other exception type ends the
                // method at once.
                errors.Add(exception);
            }
        }

        // Result is null only if no service answered. Otherwise the latest answer is returned,
        // even a mismatched one. Example: the first service throws, the second reports not
        // connected while traffic is diverted, and the third throws, so the second answer is
        // returned.
        if (result is null)
        {
            if (errors.Count > 0)
            {
                throw new IPInformationException("No services left to try GetIPInformation().", new AggregateException(errors));
            }

            throw new IPInformationException("No services left to try GetIPInformation().");
        }

        return result;
    }

    private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    private readonly IEnumerable<IIPInformationService> services = Check.NotNull(services);
    private readonly INetworkStateAwareness networkState = Check.NotNull(networkState);
}
