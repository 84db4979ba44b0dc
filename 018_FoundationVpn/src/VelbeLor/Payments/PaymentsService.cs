/*
 * Fetches a payment configuration from the server once, then serves popup links and products from
 * it. GetConfig builds a protobuf Config request carrying device info and encrypts it with a new
 * AesCipher. It posts the request to the config endpoint with the cipher's IV basis in the path,
 * then decrypts the reply with the same cipher and parses it as ResponseConfig. The parsed config
 * is kept in a static field, and all the public methods read it through GetCachedConfig.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Google.ProtocolBuffers;
using Foundation.Vpn.VelbeLor.UnifiedApi.Request;
using VpnSdk;
using Env = System.Environment;
using ResponseConfig = Foundation.Vpn.VelbeLor.UnifiedApi.Response.Config;

namespace Foundation.Vpn.VelbeLor.Payments
{
    /// <summary>
    /// Service that provides links for payments
    /// </summary>
    public class PaymentsService : IPaymentsService
    {
        /// <summary>
        /// Config cache
        /// </summary>
        static ResponseConfig _configCache;

        /// <summary>
        /// Private constructor
        /// </summary>
        PaymentsService()
        {
        }

        /// <summary>
        /// Lazy init field
        /// </summary>
        static readonly Lazy<PaymentsService> InstanceField = new Lazy<PaymentsService>(() => new PaymentsService());

        /// <summary>
        /// Gets singleton instance
        /// </summary>
        public static IPaymentsService Instance => InstanceField.Value;

        /// <summary>
        /// Gets cached config, or get a new one
        /// </summary>
        static async Task<ResponseConfig> GetCachedConfig()
        {
            // The cache is assigned only after GetConfig succeeds, so a failed fetch leaves it
            // null and the next call tries again. Overlapping first calls can each send a request.
            return _configCache ?? (_configCache = await GetConfig());
        }

        /// <summary>
        /// Send a request to the server, get and decrypt a response
        /// </summary>
        /// <returns></returns>
        static async Task<ResponseConfig> GetConfig()
        {
            using (var client = new HttpClient())
            {
                var request = Config.CreateBuilder()
                    .SetDeviceInfo(CreateDeviceInfo()).Build();

                // One cipher instance handles both directions, so the reply is decrypted with the
                // same per-instance IV whose basis goes into the URL.
                var aes = new AesCipher();
                var data = aes.Encrypt(request.ToByteArray());

                var content = new ByteArrayContent(data);

                var msg = new HttpRequestMessage
                {
                    Content = content,
                    Method = HttpMethod.Post,
                    RequestUri = new Uri($"{Utility.EliteEndpoint}/1/o:{aes.InitializationVectorBasis}/config")
                };

                var response = await client.SendAsync(msg);

                var responseContent = await response.Content.ReadAsByteArrayAsync();
                var decryptedContent = aes.Decrypt(responseContent);

                return ResponseConfig.ParseFrom(decryptedContent);
            }
        }

        /// <summary>
        /// Create device info for a request
        /// </summary>
        /// <returns></returns>
        static UnifiedApi.Request.DeviceInfo CreateDeviceInfo()
        {
            var builder = UnifiedApi.Request.DeviceInfo.CreateBuilder();
            // Platform, package, model, make and language are fixed values; only the hash, app
            // version and OS string come from runtime values.
            builder.SetPlatform(UnifiedApi.Request.DeviceInfo.Types.Platform.WINDOWS)
                .SetHash(DeviceHash.Value)
                .SetPackageName("com.velbelor.windows")
                .SetAppVersion(Utility.AppVersionInt)
                .SetModel("Windows")
                .SetMake("Windows")
                .SetOsName(Env.OSVersion.VersionString)
                .SetLanguage("en");

            return builder.Build();
        }

        /// <summary>
        /// Gets link for opening general payment popup.
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetPaymentPopupUrl()
        {
            var config = await GetCachedConfig();
            // After the first successful fetch, these getters return without any network request.
            return config.PaymentPopupGeneral.Url;
        }

        /// <summary>
        /// Gets link for opening opt-in payment popup.
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetPaymentOptionTrialUrl()
        {
            var config = await GetCachedConfig();
            return config.PaymentPopupOptin.Url;
        }

        /// <summary>
        /// Gets list of products, that are available
        /// </summary>
        /// <returns></returns>
        public async Task<ICollection<ResponseConfig.Types.Product>> GetAvailableProducts()
        {
            var config = await GetCachedConfig();
            return config.ProductsList;
        }
    }
}
