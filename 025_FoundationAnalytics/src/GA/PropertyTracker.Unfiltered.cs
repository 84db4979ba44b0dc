/*
 * Posts analytics hits to the Google Analytics collect endpoint for a single tracking ID. Track
 * lets the identification object fill its fields into the builder, adds the tracking ID, builds
 * the payload text and posts it as UTF-8 bytes through the HttpChannel that the instance owns.
 * Channel failures are retried by a static policy shared by every instance, then logged and
 * swallowed. Apart from a null builder, only InvalidOperationException reaches the caller.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.Identification;
using Foundation.Common.Web;
using JetBrains.Annotations;
using NLog;
using Polly;

namespace Foundation.Analytics.GA
{
    internal sealed class PropertyTracker : IPropertyTracker, IDisposable
    {
        private static readonly ILogger Log = LogManager.GetCurrentClassLogger();

        private static readonly Uri BaseUri = new Uri(
            "http://www.google-analytics.com",
            UriKind.Absolute);

        private static readonly Uri CollectUri = new Uri("/collect", UriKind.Relative);

        /// <summary>
        /// RetryAsync(3) allows up to four attempts in total, the first plus three retries, and
        /// only for HttpChannelException; any other exception passes straight through the policy.
        /// </summary>
        private static readonly IAsyncPolicy Policy = CreateRetry();

        private readonly string trackingId;
        private readonly IAnalyticsIdentification identification;
        private readonly HttpChannel channel;

        internal PropertyTracker(
            [NotNull] string id,
            [NotNull] IAnalyticsIdentification i)
        {
            trackingId = Check.NotNull(id, nameof(id));
            identification = Check.NotNull(i, nameof(i));
            channel = CreateChannel();
        }

        private static HttpChannel CreateChannel()
        {
            // Each request may take up to one minute, and the channel is given a payload size
            // limit of 16384.
            var p = new ChannelParameters { Timeout = TimeSpan.FromMinutes(1), MaxPayloadSize = 16384 };
            return new HttpChannel(BaseUri, p);
        }

        private static IAsyncPolicy CreateRetry()
        {
            return Polly.Policy
                .Handle<HttpChannelException>()
                .RetryAsync(3, OnRetry);
        }

        /// <summary>
        /// The policy calls this before each retry with the failure and the retry number, 1 to 3;
        /// it only logs at trace level.
        /// </summary>
        [UsedImplicitly]
        internal static void OnRetry(Exception e, int r)
        {
            Log.Trace(e, "Retrying to send the statistics, retry count: {r}", r);
        }

        [NotNull]
        public async Task Track([NotNull] HitBuilder builder)
        {
            Check.NotNull(builder, nameof(builder));

            try
            {
                var content = identification
                    .Apply(builder)
                    .TrackingID(trackingId)
                    .Build();

                Log.Trace(CultureInfo.InvariantCulture, "Sending: {c}", content);

                // The bytes are encoded once, outside the retried delegate, so every attempt sends
                // the same payload.
                var data = Encoding.UTF8.GetBytes(content);

                async Task ExecuteAsync()
                {
                    // Each attempt creates and disposes its own content, request and response. A
                    // non-success status makes EnsureSuccessStatusCode throw HttpRequestException,
                    // which the policy does not handle, so that case is not retried and ends in
                    // the general catch.
                    using (var c = new ByteArrayContent(data))
                    using (var rq = channel.CreateRequest(HttpMethod.Post, CollectUri, c))
                    using (var rp = await rq.Invoke())
                        rp.EnsureSuccessStatusCode();
                }

                await Policy.ExecuteAsync(ExecuteAsync);
            }
            catch (InvalidOperationException e)
            {
                Log.Error(e, "HttpClient has thrown, which means CreateRequest -> Dispose logic has an error. " +
                    "Policy retry won't work. No sense to flood logs, rethrowing is the solution here...");

                throw;
            }
            catch (HttpChannelException e)
            {
                // No internet or GA server unreachable or something like that.
                // There is no point to cause global service error because of that: just log and go on...
                Log.Error(e, "Sending error (HttpChannelException)");
            }
            catch (Exception e)
            {
                // Any other failure, such as an error from Apply or Build or a non-success HTTP
                // status, is logged and swallowed.
                Log.Error(e, "Sending error (normal Exception)");
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Only the channel is released here; the static policy and URIs remain in use by other
        /// instances.
        /// </summary>
        public void Dispose() => channel.Dispose();

        #endregion
    }
}
