using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Foundation.Common;
using Foundation.Common.Rpc.Subscription;
using Foundation.UnifiedApi;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.VelbeLor
{
    /// <summary>A payment manager implementation for VelbeLor.</summary>
    public sealed class BnPaymentManager : IPaymentManager
    {
        /// <summary>The payment configuration.</summary>
        private readonly Task<IPaymentConfiguration> _paymentConfiguration;

        /// <summary>Initializes a new instance of the BnPaymentManager class.</summary>
        /// <param name="unifiedApiClient">The unified api client.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BnPaymentManager(UnifiedApiClient unifiedApiClient)
        {
            Guard.ThrowIfNullArgument(unifiedApiClient);

            // The query starts here, once per instance; every later caller shares this single task
            // and its result or fault.
            _paymentConfiguration = Initialize(unifiedApiClient);
        }

        /// <summary>Query payment configuration.</summary>
        /// <returns>The payment configuration.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task<IPaymentConfiguration> QueryPaymentConfiguration()
        {
            // The same task is returned each time, so a failed load is never retried by this
            // instance.
            return _paymentConfiguration;
        }

        /// <summary>Initializes. </summary>
        /// <param name="apiClient">The api client.</param>
        /// <returns>An asynchronous result.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Task<IPaymentConfiguration> Initialize(UnifiedApiClient apiClient)
        {
            // If the query faults, x.Result throws an AggregateException inside the continuation,
            // so the returned task faults too; a null configuration faults it through the
            // constructor's guard.
            return apiClient.QuerySubscriptionConfiguration()
                .ContinueWith(
                    x => (IPaymentConfiguration) new BnPaymentConfiguration(x.Result));
        }
    }
}
