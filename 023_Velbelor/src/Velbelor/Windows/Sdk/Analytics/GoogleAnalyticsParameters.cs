/*
 * Supplies the Google Analytics tracking id and client identification. The constructor reads the
 * tracking id from a quirk setting, builds a client-id provider and passes it to the
 * identification factory. The client id is read from a secure data-container entry. When that
 * entry holds Guid.Empty, a new id is made by hashing the device hash. If that fails, the machine
 * GUID is used, and if the container itself fails, a constant Guid.Empty is used.
 */
using Foundation.Analytics.GA.Parameters;
using Foundation.Analytics.Identification;
using Foundation.Common.Data;
using Foundation.Common.Debugging;
using Foundation.Common.Security;
using Foundation.Extensions;
using Foundation.Vpn.Sdk;
using Foundation.Vpn.Sdk.IoC;
using NLog;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace Velbelor.Windows.Sdk.Analytics
{
    internal sealed class GoogleAnalyticsParameters : BaseGoogleAnalyticsParameters
    {
        private static readonly ILogger _logger;

        /// <summary>
        /// Quirk group for "WinVpn.GA", read by every constructor call; the static constructor sets
        /// it before any instance exists.
        /// </summary>
        private static readonly QuirkContainer _quirks;

        private readonly string _trackingId;

        private readonly IAnalyticsIdentification _identification;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GoogleAnalyticsParameters([Container("/")] IDataContainer dataContainer, IProductInstance productInstance, IAnalyticsIdentificationFactory identificationFactory)
        {
            if (dataContainer == null)
            {
                throw new ArgumentNullException(nameof(dataContainer));
            }
            if (productInstance == null)
            {
                throw new ArgumentNullException(nameof(productInstance));
            }
            if (identificationFactory == null)
            {
                throw new ArgumentNullException(nameof(identificationFactory));
            }
            // A missing quirk value falls back to the fixed placeholder string.
            _trackingId = _quirks.Get<string>("WinVpn.GA.TrackingId").Value ?? "GA_TRACKING_ID";
            IValueProvider<Guid> clientIdProvider = CreateClientIdProvider(dataContainer, productInstance.DeviceHash);
            _identification = identificationFactory.Client(clientIdProvider);
        }

        public override string TrackingId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _trackingId;
            }
        }

        public override IAnalyticsIdentification Identification
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _identification;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IValueProvider<Guid> CreateClientIdProvider(IDataContainer container, IValueProvider<string> hashProvider)
        {
            try
            {
                // Guid.Empty is both the default and the marker for "no id yet".
                Valuable<Guid> clientId = container.CreateSecureValuable("Ga.ClientId.Guid", Guid.Empty);
                // Only an Empty value triggers generation, so an id already stored is returned
                // unchanged.
                if (clientId.Value == Guid.Empty)
                {
                    clientId.Value = GenerateClientId(hashProvider);
                }
                return clientId;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, CultureInfo.InvariantCulture, "Unable to access machine guid securely. Error: {0}", new object[1] { ex });
            }
            // Reached only after an exception; analytics then carries a constant Empty client id.
            return ValueProvider.Create(Guid.Empty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static GoogleAnalyticsParameters()
        {
            _logger = LogManager.GetCurrentClassLogger();
            _quirks = Quirks.Instance["WinVpn.GA"];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Guid GenerateClientId(IValueProvider<string> hashProvider)
        {
            try
            {
                // The Guid(byte[]) constructor needs exactly 16 bytes, which is the length of an
                // MD5 digest. Hashing is deterministic, so the same device hash always gives the
                // same id.
                return new Guid(Encoding.UTF8.GetBytes(hashProvider.Value).ComputeHash<MD5Cng>());
            }
            catch (Exception ex)
            {
                _logger.Error(ex, CultureInfo.InvariantCulture, "Unable to generate client id. Error: {0}", new object[1] { ex });
            }
            // Any failure, such as a null device hash making GetBytes throw, falls back to the
            // machine GUID.
            return MachineGuid.Value;
        }
    }
}
