/*
 * Fetches the user's public IP details as JSON and keeps the latest successfully parsed result.
 * The lookup URL comes from the UserIPLookupUrl app setting, or a built-in endpoint when that
 * setting is absent. Update sends a GET request, checks the status, body and deserialized object,
 * and assigns the result through the property setter. The setter raises UserIPInformationChanged
 * only when the new record differs under the record's equality. The HttpClient is built lazily on
 * first use, with shared service-point tuning and default headers. A failure at any step is logged
 * and leaves the previous value in place.
 */
namespace Velbelor.Windows.Services.UserIP
{
    using System;
    using System.Globalization;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using Foundation.Annotations;
    using Foundation.Common;
    using Foundation.Common.Serialization;
    using Foundation.Common.Threading;
    using Foundation.Common.Web;
    using NLog;

    internal sealed class UserIPInformationService : IUserIPInformationService
    {
        #region Constructors

        public UserIPInformationService()
        {
            // Update is async void, so construction does not wait; UserIPInformation stays Default
            // until a response has been handled.
            Update();
        }

        #endregion

        #region Constants, fields

        /// <summary>
        /// Read once, when the type initializes; later changes to the app setting are not seen.
        /// </summary>
        private static readonly string IPApiJsonEndpoint = System.Configuration.ConfigurationManager.AppSettings["UserIPLookupUrl"] ?? "http://ip-api.com/json";
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        private HttpClient _client;
        /// <summary>
        /// Starts at Default, so the getter returns a non-null value even before the first lookup
        /// succeeds.
        /// </summary>
        private UserIPInformation _userIPInformation = UserIPInformation.Default;

        #endregion

        #region Properties

        /// <summary>
        /// Built on first access and reused for every later Update.
        /// </summary>
        private HttpClient Client => _client ?? (_client = CreateClient(new Uri(IPApiJsonEndpoint)));
        
        public UserIPInformation UserIPInformation
        {
            get
            {
                return _userIPInformation;
            }
            private set
            {
                // Compares only country, country code and query, so a response that changes only
                // the city raises no event.
                if (Equals(_userIPInformation, value))
                {
                    return;
                }

                _userIPInformation = value;
                OnUserIPInformationChanged(value);
            }
        }

        #endregion

        #region IUserIPInformation implementation

        public async void Update()
        {
            // Moves the rest of the method onto the thread pool so the caller, including the
            // constructor, does not run the request setup.
            await default(SwitchToThreadPool);
            
            using (var requestMessage = new HttpRequestMessage())
            {
                // The request has no URI of its own, so it goes to the client's BaseAddress.
                requestMessage.Method = HttpMethod.Get;

                try
                {
                    using (var responseMessage = await Client.SendAsync(requestMessage))
                    {
                        // Any status code outside the success range is logged, and the stored
                        // value is kept.
                        if (!responseMessage.IsSuccessStatusCode)
                        {
                            Logger.Warn(
                                CultureInfo.InvariantCulture,
                                "Failed to update user IP information, response = {0}",
                                responseMessage.StatusCode);
                            return;
                        }

                        var responseString = await responseMessage
                            .Content
                            .ReadAsStringAsync();

                        if (string.IsNullOrEmpty(responseString))
                        {
                            Logger.Warn(
                                CultureInfo.InvariantCulture,
                                "Failed to update user IP information - got empty response from user IP service");
                            return;
                        }

                        // The deserializer may return null for a body that does not parse; that
                        // case is checked next.
                        var userIp = ObjectFormatter.FromJson<UserIPInformation>(responseString);
                        if (userIp == null)
                        {
                            Logger.Warn(
                                CultureInfo.InvariantCulture,
                                "Failed to deserialize user IP service response: '{0}'",
                                responseString);
                            return;
                        }

                        // The setter decides whether subscribers are notified.
                        UserIPInformation = userIp;
                    }
                }
                catch (Exception exception)
                {
                    // Also catches the TaskCanceledException thrown when the 20-second client
                    // timeout expires.
                    Logger.Error(exception, "Failed to update user IP information");
                }
            }
        }

        #endregion

        #region IUserIPInformation events

        public event ValueEventHandler<UserIPInformation> UserIPInformationChanged;

        private void OnUserIPInformationChanged(UserIPInformation userIPInformation)
        {
            Check.NotNull(userIPInformation, "userIPInformation");

            UserIPInformationChanged?.Invoke(this, new ValueEventArgs<UserIPInformation>(userIPInformation));
        }

        #endregion

        #region HttpClient helpers

        private static HttpClient CreateClient(Uri baseUri)
        {
            Check.NotNull(baseUri, "baseUri");
            
            // Applied before the client is built, so it affects the service point that this and
            // later requests to the same host use.
            ConfigureServicePoint(baseUri);

            var client = new HttpClient
            {
                BaseAddress = baseUri,
                Timeout = TimeSpan.FromSeconds(20)
            };

            ConfigureHeaders(client.DefaultRequestHeaders);

            return client;
        }

        private static void ConfigureServicePoint(Uri uri)
        {
            // FindServicePoint returns the process-wide service point for the URI's scheme, host
            // and port, so these settings apply to every request there.
            var servicePoint = ServicePointManager.FindServicePoint(uri);

            // Up to 4 parallel connections, no 100-continue handshake and no Nagle batching.
            // Keep-alive probes start after 5000 ms idle and repeat every 1000 ms. Connections are
            // closed and reopened after 60000 ms, so a new DNS answer can take effect.
            servicePoint.ConnectionLimit = 4;
            servicePoint.Expect100Continue = false;
            servicePoint.UseNagleAlgorithm = false;
            servicePoint.SetTcpKeepAlive(true, 5000, 1000);
            servicePoint.ConnectionLeaseTimeout = 60000;
        }

        private static void ConfigureHeaders(HttpRequestHeaders headers)
        {
            headers.ExpectContinue = false;
            // Asks caches neither to serve, store nor transform the response.
            headers.CacheControl = new CacheControlHeaderValue
            {
                NoCache = true,
                NoStore = true,
                NoTransform = true
            };

            var userAgent = HttpHeaderUtility.SystemUserAgent;

            if (!headers.Accept.TryParseAdd("application/json"))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Failed to set accept MIME content type to '{0}'", "application/json");
            }

            // Added without validation so that the format of the system user-agent string cannot
            // cause the header to be rejected.
            if (!headers.TryAddWithoutValidation("User-Agent", userAgent))
            {
                Logger.Warn(CultureInfo.InvariantCulture, "Failed to set user agent to '{0}'", userAgent);
            }
        }

        #endregion
    }
}
