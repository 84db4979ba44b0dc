/*
 * Contract that asynchronously fetches a provider's payment configuration.
 */
using System.Threading.Tasks;

namespace Foundation.Vpn.Common
{
    public interface IPaymentManager
    {
        Task<IPaymentConfiguration> QueryPaymentConfiguration();
    }
}
