/*
 * Supplies the service name and executable name for the background service. The name is built once
 * in the constructor from the product instance's primary canonical name and version, so it does
 * not follow later changes; the executable name is fixed.
 */
using Foundation.Annotations;
using Foundation.Sdk;
using Vpn.Client.Sdk;
using Vpn.Client.Sdk.Management;

namespace Velbelor.Client.Desktop
{
    internal sealed class VelbelorServiceNameInfo : IServiceNameInfo
    {
        #region Variables

        private readonly string _serviceName;
        private readonly string _serviceExecutableName;

        #endregion

        #region Constructors

        public VelbelorServiceNameInfo(IProductInstance productInstance)
        {
            Check.NotNull(productInstance, nameof(productInstance));

            _serviceName = (string)new ServiceNameBuilder(productInstance.PrimaryCanonicalName, productInstance.Version, 3);
            _serviceExecutableName = "Believe.exe";
        }

        #endregion

        #region IServiceNameInfo members

        public string ServiceName => _serviceName;

        public string ServiceExecutableName => _serviceExecutableName;

        #endregion
    }
}
