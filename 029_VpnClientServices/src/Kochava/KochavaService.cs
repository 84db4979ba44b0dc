/*
 * Sends a one-time tracking request to a configured endpoint and records in the data container
 * whether it succeeded. TryTrackAsync skips the request when a successful result is already
 * stored. Otherwise it posts a JSON body built from the product instance and stores the outcome. A
 * false outcome is stored as well, and because only a stored true skips the request, a later call
 * sends again. Network, HTTP and parse failures all become false rather than exceptions.
 */
namespace Velbelor.Windows.Services.Kochava
{
    using System;
    using System.Globalization;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Foundation.Common.Data;
    using Foundation.Common.Serialization;
    using Foundation.Common.Threading;
    using Foundation.Common.Web;
    using Foundation.Vpn.Sdk;
    using NLog;

    internal sealed class KochavaService : IKochavaService
    {
        private const string KochavaStorageKey = "KochavaTrack";

        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Read once, when the type is first used; the app setting takes precedence over the
        /// built-in default.
        /// </summary>
        private static readonly Uri KochavaApiEndpoint = new Uri(System.Configuration.ConfigurationManager.AppSettings["KochavaTrackUrl"] ?? "https://control.kochava.com/track/json");

        public KochavaService(IDataContainer dataContainer, IProductInstance productInstance)
        {
            DataContainer = dataContainer;
            ProductInstance = productInstance;
        }

        private IDataContainer DataContainer { get; }

        private IProductInstance ProductInstance { get; }

        public async Task<bool> TryTrackAsync()
        {
            await ContextEx.SwitchToThreadPool();

            // Returns false when tracking is already done, the same value as a failed attempt, so
            // callers cannot tell the two apart from the result.
            if (DataContainer.TryRead(KochavaStorageKey, out bool isTracked) && isTracked)
            {
                return false;
            }

            var success = await Track();

            try
            {
                // Write failures are only logged and the result is still returned, so the next
                // call sends again.
                DataContainer.Write(KochavaStorageKey, success);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to store Kochava tracking result to the data contrainer");
            }

            return success;
        }

        private async Task<bool> Track()
        {
            var body = CreateRequestBody();
            // A new HttpClient is created for each call and disposed together with the request and
            // its content.
            using (var client = new HttpClient())
            using (var message = new HttpRequestMessage(HttpMethod.Post, KochavaApiEndpoint))
            using (var content = new ByteArrayContent(body))
            {
                // Disables Expect: 100-continue, so the body is sent with the headers instead of
                // waiting for an interim reply.
                message.Headers.ExpectContinue = false;
                message.Headers.Accept.ParseAdd("application/json");
                // A rejected User-Agent value is logged, and the request is still sent without it.
                if (!message.Headers.UserAgent.TryParseAdd(HttpHeaderUtility.SystemUserAgent))
                {
                    Logger.Error(CultureInfo.InvariantCulture, "Failed to set User-Agent header value to '{0}'", HttpHeaderUtility.SystemUserAgent);
                }

                message.Content = content;

                try
                {
                    using (var response = await client.SendAsync(message))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            Logger.Error("Kochava track request failed");
                            return false;
                        }

                        var responseBody = await response.Content.ReadAsStringAsync();
                        if (string.IsNullOrWhiteSpace(responseBody))
                        {
                            Logger.Error("Kochava tracker returned empty response");
                            return false;
                        }

                        var kr = ObjectFormatter.FromJson<KochavaResponse>(responseBody);
                        // Only a success value of exactly 1 counts; 0 or any other number gives
                        // false. A reply that cannot be parsed throws into the catch below and
                        // also gives false.
                        return kr.Success == 1;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Failed to send Kochava track request");
                    return false;
                }
            }
        }

        private byte[] CreateRequestBody()
        {
            // The request object built from ProductInstance is serialized to JSON and sent as
            // UTF-8 bytes.
            string body = ObjectFormatter.FormatToJson(new KochavaRequest(ProductInstance));
            return Encoding.UTF8.GetBytes(body);
        }
    }
}
