using System.Linq;
using System.Runtime.CompilerServices;
using Foundation.Common;
using Foundation.Common.Rpc.Subscription;
using Foundation.Vpn.Common;

namespace Foundation.Vpn.VelbeLor
{
    /// <summary>A payment configuration implementation for VelbeLor.</summary>
    public sealed class BnPaymentConfiguration : IPaymentConfiguration
    {
        /// <summary>The products.</summary>
        private readonly Product[] _products;

        /// <summary>The trial product.</summary>
        private readonly Product _trialProduct;

        /// <summary>Initializes a new instance of the BnPaymentConfiguration class.</summary>
        /// <param name="subscriptionConfiguration">The subscription configuration.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BnPaymentConfiguration(SubscriptionConfiguration subscriptionConfiguration)
        {
            Guard.ThrowIfNullArgument(subscriptionConfiguration);
            Guard.ThrowIfNullArgument(subscriptionConfiguration.Products);

            // The array is stored by reference, so later changes to it show through Products.
            _products = subscriptionConfiguration.Products;
            // The first product marked IsOptinTrial is used; if none is marked, TrialProduct is
            // null.
            _trialProduct = subscriptionConfiguration.Products.FirstOrDefault(x => x.IsOptinTrial);
        }

        /// <summary>Gets the products.</summary>
        public Product[] Products
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _products; }
        }

        /// <summary>Gets the trial product.</summary>
        public Product TrialProduct
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _trialProduct; }
        }
    }
}
