/*
 * Exposes the available products and the subscription info, each with a change event that carries
 * the new value. Two asynchronous calls, one per subject, refresh the subscription configuration
 * and the subscription info.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Common;

namespace Velbelor.Windows.Services.Subscription
{
    public interface ISubscriptionService
    {
        event ValueEventHandler<ICollection<ProductInfo>> AvailableProductsChanged;

        event ValueEventHandler<SubscriptionInfo> SubscriptionInfoChanged;

        ICollection<ProductInfo> AvailableProducts { get; }

        SubscriptionInfo SubscriptionInfo { get; }

        Task UpdateSubscriptionConfiguration();

        Task UpdateSubscriptionInfo();
    }
}
