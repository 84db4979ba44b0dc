/*
 * Declares asynchronous lookups of the payment popup URL, the trial URL and the available
 * products.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Velbelor.Windows.Logic.Settings;


namespace Velbelor.Windows.Logic.Payments
{
    public interface IPaymentsService
    {
        Task<string> GetPaymentPopupUrl();
        Task<string> GetPaymentOptionTrialUrl();
        Task<ICollection<Foundation.UnifiedApi.Response.Config.Types.Product>> GetAvailableProducts();

    }
}
