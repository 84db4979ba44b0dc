/*
 * Declares building a PayPal URL and listening on a port for purchase completion.
 */
using System;

namespace Velbelor.Windows.Logic.PayPal
{
    public interface IPayPalService
    {
        Uri GetPaypalUrl(string deviceId, int packageId);
        void StartListeningForPurchaseCompletion(int port);
    }
}
