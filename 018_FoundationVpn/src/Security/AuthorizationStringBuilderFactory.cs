/*
 * Builds a new AuthorizationStringBuilder per call from the product's device hash and version,
 * leaving callers to add connection fields and dispose it.
 */
using Foundation.Common;
using Foundation.Vpn.Common;
using Foundation.Vpn.Sdk;

namespace Foundation.Vpn.Security
{
    internal sealed class AuthorizationStringBuilderFactory : IAuthorizationStringBuilderFactory
    {
        public AuthorizationStringBuilderFactory(
            IProductInstance product)
        {
            _product = Check.NotNull(product, nameof(product));
        }

        public AuthorizationStringBuilder Create()
        {
            return new AuthorizationStringBuilder(
                deviceHash: Product.DeviceHash.Value,
                version: Product.Version);
        }

        private IProductInstance Product => _product;
        private readonly IProductInstance _product;
    }
}
