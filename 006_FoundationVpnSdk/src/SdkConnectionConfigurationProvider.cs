/*
 * Builds the SDK connection configuration afresh on each GetConfiguration call. It picks the
 * server address from a Bool value provider that the constructor fetches once, looks up the
 * current primary network interface, and combines both with the product instance's device hash and
 * version. The flag's Value is read inside GetServerUrl on every call instead of being copied into
 * a field, so each call sees what the provider returns at that moment.
 */
using System;
using Foundation.Annotations;
using Foundation.Common;
using Foundation.Common.Data;
using Foundation.Networking;
using Foundation.Sdk;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;

namespace Foundation.Vpn.Sdk
{
    /// <inheritdoc cref="ISdkConnectionConfigurationProvider"/>
    internal class SdkConnectionConfigurationProvider : ISdkConnectionConfigurationProvider
    {
        private readonly IProductInstance _productInstance;

        private readonly INetworkInterfaceCatalog _networkInterfaceCatalog;

        private readonly ILogger<SdkConnectionConfigurationProvider> _logger;

        /// <summary>
        /// Handle fetched from the catalog under the key "UseProdServerAddress"; only the handle is
        /// stored here, never the Bool it yields.
        /// </summary>
        private readonly IValueProvider<Bool> _useProdServerAddress;

        /// <summary>
        /// Create instance of <see cref="SdkConnectionConfigurationProvider"/>.
        /// </summary>
        /// <param name="productInstance">Instance of <see cref="IProductInstance"/>.</param>
        /// <param name="valueProviderCatalog">Instance of <see cref="IValueProviderCatalog"/>.</param>
        /// <param name="networkInterfaceCatalog">Instance of <see cref="INetworkInterfaceCatalog"/>.</param>
        /// <param name="logger">Instance of <see cref="ILogger{Foundation.Vpn.Sdk.SdkConnectionConfigurationProvider}"/>.</param>
        public SdkConnectionConfigurationProvider([NotNull] IProductInstance productInstance, IValueProviderCatalog valueProviderCatalog, INetworkInterfaceCatalog networkInterfaceCatalog, [NotNull] ILogger<SdkConnectionConfigurationProvider> logger)
        {
            Check.NotNull(productInstance, "productInstance");
            Check.NotNull(valueProviderCatalog, "valueProviderCatalog");
            Check.NotNull(networkInterfaceCatalog, "networkInterfaceCatalog");
            Check.NotNull(logger, "logger");

            _productInstance = productInstance;
            _networkInterfaceCatalog = networkInterfaceCatalog;
            _logger = logger;

            _useProdServerAddress = valueProviderCatalog.Get<Bool>("UseProdServerAddress");
        }

        private string GetServerUrl()
        {
            // A true value yields the https address; false yields the onion address over http.
            if (_useProdServerAddress.Value)
                return "https://setup.ccb.fenrivan.com";

            return "http://6ackbhjzirjbh6xkg73naypgvfv3fll455sygex5bzfmnpg6rcpwy3ad.onion";
        }

        /// <inheritdoc/>
        [return: NotNull]
        public ISdkConnectionConfiguration GetConfiguration()
        {
            Uri uri = new Uri(GetServerUrl());

            // The Try result is discarded, so whatever the out variable holds on failure is passed
            // on; SdkConnectionInfo maps a null interface to Loopback.
            _networkInterfaceCatalog.TryGetCurrentPrimaryNetworkInterface(out var currentPrimaryNetworkInterface);

            // DeviceHash.Value is read here on each call, together with Version, so every
            // configuration reflects the product instance at that time.
            return new SdkConnectionConfiguration(uri, _productInstance.DeviceHash.Value, _productInstance.Version)
            {
                PrimaryNetworkInterface = currentPrimaryNetworkInterface
            };
        }
    }
}
