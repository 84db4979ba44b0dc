/*
 * Fetches the caller's public IP details from a JSON lookup service and keeps the latest result in
 * a property that raises a change event. Construction stores the default value and starts one
 * fetch at once, and Update can be called again later to refresh. Each fetch moves onto the thread
 * pool, sends a GET through the lazily built shared HttpClient, deserializes the body and assigns
 * it through the property setter. The setter raises no event when the new value equals the stored
 * one. Every failure path logs a message and leaves the stored value unchanged.
 */
#region

using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;

using Foundation.Common;
using Foundation.Common.Serialization;
using Foundation.Common.Threading;
using Foundation.Common.Web;

using NLog;

#endregion

namespace Velbelor.Windows.Services.UserIP
{
    internal sealed class UserIPInformationService : IUserIPInformationService
    {
        /// <summary>
        /// Assigned once in the static constructor and also used by the static
        /// ConfigureRequestHeaders.
        /// </summary>
        private static readonly ILogger Logger;

        /// <summary>
        /// Created on the first access to Client and reused by every later Update.
        /// </summary>
        private HttpClient? _client;

        private UserIPInformation _userIPInformation;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserIPInformationService()
        {
            _userIPInformation = UserIPInformation.Default;
            // The fetch runs asynchronously, so the constructor returns while the default value is
            // still stored. Any change event is raised later on a thread-pool thread.
            Update();
        }

        public event ValueEventHandler<UserIPInformation>? UserIPInformationChanged;

        private HttpClient Client
        {
            // The address comes from the UserIPLookupUrl app setting, with a built-in fallback. It
            // is read only once, because the client is cached after that.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _client ??= CreateClient(new Uri(System.Configuration.ConfigurationManager.AppSettings["UserIPLookupUrl"] ?? "http://ip-api.com/json"));
        }

        public UserIPInformation UserIPInformation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _userIPInformation;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                // Equality is judged by the type's own Equals, so fetching identical data again
                // raises no event.
                if (Equals(_userIPInformation, value))
                    return;
                _userIPInformation = value;
                OnUserIPInformationChanged(value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void Update()
        {
            // Resumes on the thread pool so that the network call and deserialization never block
            // the caller's thread.
            await new SwitchToThreadPool();
            using HttpRequestMessage request = new()
            {
                Method = HttpMethod.Get
            };

            // The request sets no URI of its own, so it is sent to the client's BaseAddress. Any
            // exception, including the one thrown after the 20 second timeout, is logged here
            // rather than rethrown, because an async void method has no caller to catch it.
            try
            {
                using HttpResponseMessage response = await Client.SendAsync(request);

                if (!response.IsSuccessStatusCode)
                {
                    Logger.Warn(CultureInfo.InvariantCulture, "Unable to find user IP. Response status code: {statusCode}", response.StatusCode);
                    return;
                }

                string content = await response.Content.ReadAsStringAsync();

                if (string.IsNullOrEmpty(content))
                {
                    Logger.Warn(CultureInfo.InvariantCulture, "Received empty IP information response.", new object[0]);
                    return;
                }

                // A body holding JSON null deserializes to null and takes the warning branch
                // below.
                UserIPInformation? information = ObjectFormatter.FromJson<UserIPInformation?>(content);

                if (information == null)
                {
                    Logger.Warn(CultureInfo.InvariantCulture, "Unable to deserialize UserIP information. {ipInformation}.", content);
                    return;
                }

                // Assigning through the setter applies the equality check and raises
                // UserIPInformationChanged.
                this.UserIPInformation = information;
            }
            catch (Exception exception)
            {
                Logger.Error(exception, "Unable to obtain user IP information.");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static HttpClient CreateClient(Uri baseUri)
        {
            PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(baseUri, nameof(baseUri));
            // Tunes the process-wide ServicePoint for this host before the client is built.
            ConfigureServicePoint(baseUri);
            HttpClient client = new()
            {
                BaseAddress = baseUri,
                Timeout = TimeSpan.FromSeconds(20)
            };
            ConfigureRequestHeaders(client.DefaultRequestHeaders);
            return client;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUserIPInformationChanged(UserIPInformation userIPInformation)
        {
            PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF.JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.LHPGIMFIOKCHCNMICGNGMBJGLFNAGINEJFIG(userIPInformation, nameof(userIPInformation));
            // Handlers run on whichever thread ran the setter, which after Update is a thread-pool
            // thread.
            UserIPInformationChanged?.Invoke(this, new ValueEventArgs<UserIPInformation>(userIPInformation));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static UserIPInformationService()
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConfigureServicePoint(Uri uri)
        {
            ServicePoint servicePoint = ServicePointManager.FindServicePoint(uri);
            // Allows at most four concurrent connections to the host. Keep-alive probes start
            // after 5 seconds idle and repeat every second, and connections are recycled after 60
            // seconds.
            servicePoint.ConnectionLimit = 4;
            servicePoint.Expect100Continue = false;
            servicePoint.UseNagleAlgorithm = false;
            servicePoint.SetTcpKeepAlive(true, 5000, 1000);
            servicePoint.ConnectionLeaseTimeout = 60000;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConfigureRequestHeaders(HttpRequestHeaders headers)
        {
            headers.ExpectContinue = false;
            // no-cache and no-store ask every cache along the way not to serve or keep the
            // response, so each lookup reflects the current address.
            headers.CacheControl = new CacheControlHeaderValue
            {
                NoCache = true,
                NoStore = true,
                NoTransform = true
            };

            string userAgent = HttpHeaderUtility.SystemUserAgent;

            if (!headers.Accept.TryParseAdd("application/json"))
            {
                Logger.Warn(CultureInfo.InvariantCulture, $"Unable to add {{value}} request header. Value: {{headerValue}}", "application/json");
            }

            // Added without validation so that the system user agent string is still sent even if
            // it would fail strict header parsing.
            if (!headers.TryAddWithoutValidation("User-Agent", userAgent))
            {
                Logger.Warn(CultureInfo.InvariantCulture, $"Unable to add {{name}} request header. Value: {{value}}", userAgent);
            }
        }
    }
}
