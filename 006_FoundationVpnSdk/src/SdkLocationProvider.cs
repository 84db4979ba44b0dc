/*
 * Supplies VPN locations by reading the current connection configuration from the configuration
 * provider on each call and passing it to the SDK instance, returning the SDK's task unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation.Annotations;

namespace Foundation.Vpn.Sdk
{
    internal class SdkLocationProvider : IVpnLocationProvider
    {
        private readonly ISdkInstance _sdkInstance;
        private readonly ISdkConnectionConfigurationProvider _configurationProvider;

        public SdkLocationProvider(ISdkInstance sdkInstance, ISdkConnectionConfigurationProvider configurationProvider)
        {
            Check.NotNull(sdkInstance, nameof(sdkInstance));
            Check.NotNull(configurationProvider, nameof(configurationProvider));

            _sdkInstance = sdkInstance;
            _configurationProvider = configurationProvider;
        }

        public Task<IEnumerable<VpnLocation>> GetLocationsAsync()
        {
            // The configuration is read on every call, so each request uses the configuration
            // current at that moment.
            var configuration = _configurationProvider.GetConfiguration();

            return _sdkInstance.GetLocationsAsync(configuration);
        }
    }
}
