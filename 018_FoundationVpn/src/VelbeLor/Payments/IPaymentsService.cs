/*
 * Gives asynchronous access to payment popup links and the list of available products, each
 * delivered as a task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ResponseConfig = Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config;

namespace Foundation.Vpn.VelbeLor.Payments
{
    /// <summary>
    /// PaymentsService implements this and reads all three answers from one cached server config.
    /// </summary>
    public interface IPaymentsService
    {
        /// <summary>
        /// Gets link for opening general payment popup.
        /// </summary>
        /// <returns></returns>
        Task<string> GetPaymentPopupUrl();

        /// <summary>
        /// Gets link for opening opt-in payment popup.
        /// </summary>
        /// <returns></returns>
        Task<string> GetPaymentOptionTrialUrl();

        /// <summary>
        /// Gets list of products, that are available
        /// </summary>
        /// <returns></returns>
        Task<ICollection<ResponseConfig.Types.Product>> GetAvailableProducts();
    }
}
