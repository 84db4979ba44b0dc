/*
 * Gives payment popup URLs and the product list, all read from one configuration object that comes
 * from a server. A lazily created singleton exposes the service. Each public getter awaits the
 * cached config. On first use, that config is fetched by posting encoded device details and
 * parsing the decoded reply.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Foundation.UnifiedApi.Request;
using Foundation.UnifiedApi.Response;
using Velbelor.Windows.Common;
using Config = Foundation.UnifiedApi.Response.Config;

namespace Velbelor.Windows.Logic.Payments {
    public class PaymentsService : IPaymentsService {
        // ReSharper disable once InconsistentNaming
        private static readonly Lazy<PaymentsService> _instance = new Lazy<PaymentsService>(() => new PaymentsService());

        public static IPaymentsService Instance {
            get { return _instance.Value; }
        }

        /// <summary>
        /// Stays null until a fetch succeeds, so after a failed fetch the next call tries again.
        /// </summary>
        private static Config _cachedConfig;

        private PaymentsService() { }

        private static async Task<Config> GetConfigFromCache() {
            // Calls that come in while the first fetch is still pending also see null and send
            // their own requests, and the last one to finish is the one kept.
            return _cachedConfig ?? (_cachedConfig = await RetrieveConfigFromServer());
        }

        private static async Task<Config> RetrieveConfigFromServer() {
            using (var httpClient = new HttpClient()) {
                Foundation.UnifiedApi.Request.Config unifiedApiRequest = Foundation.UnifiedApi.Request.Config.CreateBuilder()
                                                 .SetDeviceInfo(CreateDeviceInfo())
                                                 .Build();

                // The same helper instance encodes the body, supplies the last path segment of the
                // URL and decodes the reply, so all three steps must share it.
                var obfuscator = new Obfuscator();
                byte[] reqBytes = unifiedApiRequest.ToByteArray();
                byte[] obfuscatedReqBytes = obfuscator.Obfuscate(reqBytes);

                var msg = new HttpRequestMessage {
                                                     Content = new ByteArrayContent(obfuscatedReqBytes),
                                                     Method = HttpMethod.Post,
                                                     RequestUri = new Uri(String.Format("{0}/config/{1}", Utility.EliteEndpoint, obfuscator.ObfuscateString()))
                                                 };

                HttpResponseMessage response = await httpClient.SendAsync(msg);

                byte[] respBytes = await response.Content.ReadAsByteArrayAsync();
                byte[] deobfuscatedRespBytes = obfuscator.Deobfuscate(respBytes);
                var parsedResponse = Config.ParseFrom(deobfuscatedRespBytes);

                return parsedResponse;
            }
        }

        /// <summary>
        /// Describes this client to the server with the Windows platform, the user hash, the app
        /// version and the OS version string.
        /// </summary>
        private static DeviceInfo CreateDeviceInfo() {
            return DeviceInfo.CreateBuilder()
                                .SetPlatform(DeviceInfo.Types.Platform.WINDOWS)
                                .SetHash(UserHash.Value)
                                .SetPackageName("com.fenrivan")
                                .SetAppVersion(Utility.AppVersionInt)
                                .SetModel("Windows {0}")
                                .SetMake("Windows {0}")
                                .SetOsName(Environment.OSVersion.VersionString)
                                .SetLanguage("en")
                                .Build();
        }

        /// <summary>
        /// After the first successful fetch, each getter reads from memory with no network call.
        /// </summary>
        public async Task<string> GetPaymentPopupUrl() {
            return (await GetConfigFromCache()).PaymentPopupGeneral.Url;
        }

        public async Task<string> GetPaymentOptionTrialUrl() {
            return (await GetConfigFromCache()).PaymentPopupOptin.Url;
        }

        public async Task<System.Collections.Generic.ICollection<Config.Types.Product>> GetAvailableProducts() {
            return (await GetConfigFromCache()).ProductsList;
        }
    }
}
