/*
 * Supplies the analytics tracking id and a per-device client identity. The tracking id comes from
 * the debug quirk override when one is set, and from the constant otherwise. The client id is a
 * GUID kept as a secure value in the data container. When it is missing, it is derived from the
 * device hash, so the same id comes back even after the stored value is lost.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Foundation.Analytics.GA.Parameters;
using Foundation.Analytics.Identification;
using Foundation.Annotations;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.Security;
using Foundation.Extensions;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.Sdk.IoC;

namespace Velbelor.Windows.Sdk
{
    internal sealed class GoogleAnalyticsParameters : BaseGoogleAnalyticsParameters
    {
        private const string ClientIdKeyName = @"ClientId";
        private const string DebugOverridesSectionKey = @"analytics";
        private const string TrackingIdKey = @"trackingId";
        private const string VelbelorTrackingId = @"YOUR_TRACKING_ID";
        private static readonly QuirkContainer DebugOverrides = Quirks.Instance[DebugOverridesSectionKey];

        public GoogleAnalyticsParameters([Container("/")] IDataContainer dataContainer, IProductInstance productInstance, IAnalyticsIdentificationFactory analyticsIdentificationFactory)
        {
            dataContainer.NotNull(nameof(dataContainer));
            productInstance.NotNull(nameof(productInstance));
            analyticsIdentificationFactory.NotNull(nameof(analyticsIdentificationFactory));

            TrackingId = DebugOverrides.Get<string>(TrackingIdKey).Value ?? VelbelorTrackingId;

            var clientId = CreateClientIdProvider(dataContainer, productInstance.DeviceHash);
            Identification = analyticsIdentificationFactory.Client(clientId);
        }

        public override string TrackingId { get; }
        public override IAnalyticsIdentification Identification { get; }

        [NotNull]
        private static IValueProvider<Guid> CreateClientIdProvider(IDataContainer container, IValueProvider<string> hashProvider)
        {
            Guid GenerateGuid()
            {
                try
                {
                    // MD5 yields exactly the 16 bytes the Guid constructor needs, so the same
                    // device hash always gives the same id; any failure here, such as a null hash
                    // value, falls back to MachineGuid.
                    return new Guid(Encoding.UTF8.GetBytes(hashProvider.Value).ComputeHash<MD5Cng>());
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, CultureInfo.InvariantCulture, @"{0}: Failed to generate client id.", nameof(GenerateGuid));
                }

                return MachineGuid.Value;
            }

            try
            {
                var clientIdProvider = container.CreateSecureValuable(ClientIdKeyName, Guid.Empty);

                // Guid.Empty is the default given when the valuable is created, so it marks an id
                // not yet generated; only in that case is a new one assigned through the provider.
                if (clientIdProvider.Value == Guid.Empty)
                    clientIdProvider.Value = GenerateGuid();

                return clientIdProvider;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, CultureInfo.InvariantCulture, @"{0}: Failed to create client id provider.", nameof(CreateClientIdProvider));
            }

            // If the container fails, a provider holding Guid.Empty is returned instead of
            // throwing, so construction still succeeds.
            return ValueProvider.Create(Guid.Empty);
        }

        private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
