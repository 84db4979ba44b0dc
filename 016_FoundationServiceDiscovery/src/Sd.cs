/*
 * Loads a country's service-discovery JSON, first through the unified API client and then, if that
 * yields nothing, by plain HTTP GETs against a primary URI followed by the backup URIs in random
 * order. The fetched text goes to PopulateSd, which builds the resulting DiscoveryProfile.
 * SdManager keeps the current profile and can raise SdChanged with a new one. Update logs and
 * swallows every exception, so callers see null rather than an error. All instances share one
 * static HttpClient, created on first download.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NLog;
using Foundation.Common;
using Foundation.Common.Web;
using Foundation.UnifiedApi;

namespace Foundation.ServiceDiscovery
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sd")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Sd")]
    public sealed class DiscoveryProfile
    {
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ICollection<string> Countries { get; set; }

        /// <summary>
        /// Created as a ConcurrentDictionary. HydraSDByCountry returns this same instance, so
        /// callers read and write the live map rather than a copy.
        /// </summary>
        readonly IDictionary<string, JObject> sdByCountry;

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IDictionary<string, JObject> HydraSDByCountry => sdByCountry;

        public DiscoveryProfile()
        {
            Countries = new Collection<string>();
            sdByCountry = new ConcurrentDictionary<string, JObject>();
            // Countries holds one element, the empty string, before any caller adds to it.
            Countries.Add(string.Empty);
        }
    }

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sd")]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Sd")]
    public partial class SdManager
    {
        private static readonly ILogger logger = LogManager.GetCurrentClassLogger();

        private static HttpClient httpClient;

        private readonly ICollection<Uri> backupUris;
        
        private readonly Uri primaryUri;

        private DiscoveryProfile currentSd;

        private readonly UnifiedApiClient unifiedApiClient;

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Sd")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sd")]
        public DiscoveryProfile CurrentSd => currentSd;

        private string sdContentHash;
        public string SdContentHash
        {
            get { return sdContentHash; }
            private set { sdContentHash = value; }
        }
        
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Sd")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sd")]
        public event ValueEventHandler<DiscoveryProfile> SdChanged;

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Sd")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sd")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "sd")]
        protected void OnSdChanged(DiscoveryProfile sd)
        {
            // Copying the delegate to a local means a subscriber that unsubscribes after this line
            // cannot turn the invoked value into null.
            var handler = SdChanged;
            handler?.Invoke(this, new ValueEventArgs<DiscoveryProfile>(sd));
        }

        public SdManager(UnifiedApiClient apiClient, Uri primaryUri, ICollection<Uri> backupUris)
        {
            unifiedApiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
            this.primaryUri = Guard.VerifyArgumentNotNull(primaryUri, nameof(primaryUri));
            this.backupUris = Guard.VerifyArgumentNotNull(backupUris, nameof(backupUris));
            currentSd = new DiscoveryProfile();
        }

        /// <summary>
        /// Returns null whenever either the API call and fallback or PopulateSd throws. It does not
        /// assign currentSd or raise SdChanged itself.
        /// </summary>
        public async Task<DiscoveryProfile> Update(string country)
        {
            logger.Trace("Updating Hydra's SD...");
            DiscoveryProfile sd = null;
            string content = null;
            try
            {
                content = await unifiedApiClient.QueryServiceDiscovery(country).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to get hydra SD from API.");
            }

            try
            {
                // Content is null only when the API call threw or returned null. An empty string
                // from the API skips the HTTP fallback and goes straight to PopulateSd.
                if (content == null)
                {
                    var uris = CraftUris();
                    // If every URI fails, TryDownload returns string.Empty rather than null, so
                    // PopulateSd still receives a non-null string.
                    content = await TryDownload(country, uris).ConfigureAwait(false);
                }
                sd = PopulateSd(country, content);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to update hydra SD.");
            }
            return sd;
        }

        /// <summary>
        /// Produces the MD5 digest as 32 lowercase hex characters. BitConverter gives pairs such as
        /// "AB-CD-…", and removing the dashes and lowercasing turns that into "abcd…".
        /// </summary>
        private static String HashContent(string content)
        {
            using (var md5 = MD5.Create())
            {
                var bytes   = Encoding.UTF8.GetBytes(content);
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        /// <summary>
        /// The primary URI is always tried first. With backups [B1, B2], ShuffleInPlace may reorder
        /// them to [B2, B1], giving [P, B2, B1].
        /// </summary>
        private ICollection<Uri> CraftUris()
        {
            var result = new List<Uri>(backupUris);
            result.ShuffleInPlace();
            result.Insert(0, primaryUri);
            return result;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private async Task<string> TryDownload(string country, ICollection<Uri> uris)
        {
            logger.Trace("Trying to download SD from various providers...");
            // Returns the first non-blank body. A blank body or a caught HTTP failure moves on to
            // the next URI. Any other exception type escapes to Update's catch.
            foreach (var originalUri in uris)
            {
                // Each request carries the country as a "country" query argument on a copy of the
                // configured URI.
                var uri = new UriBuilder(originalUri).AddQueryArgument("country", country).Uri;
                try
                {
                    var content = await TryDownload(uri).ConfigureAwait(false);
                    if (string.IsNullOrWhiteSpace(content))
                    {
                        continue;
                    }
                    return content;
                }
                catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
                {
                    logger.Trace(ex, CultureInfo.InvariantCulture, "Failed to download SD from uri '{0}'.", originalUri);
                }
            }
            logger.Error("Failed to download SD from all uris.");
            return string.Empty;
        }

        /// <summary>
        /// The first call creates the client and stores it in the static field. Later calls from
        /// any SdManager reuse it.
        /// </summary>
        private static HttpClient GetHttpClient()
        {
            return
                httpClient ??
                (httpClient = CreateHttpClient());
        }

        private static HttpClient CreateHttpClient()
        {
            var result = new HttpClient();
            {
                result.DefaultRequestHeaders.Clear();
                // Disabling Expect: 100-continue stops the client from waiting for an interim
                // response before it sends a request.
                result.DefaultRequestHeaders.ExpectContinue = false;
                result.DefaultRequestHeaders.Add(HttpHeaderNames.UserAgent, HttpHeaderUtility.SystemUserAgent);
                // When a request runs past 20 seconds, the client raises TaskCanceledException,
                // which the caller catches so it can try the next URI.
                result.Timeout = TimeSpan.FromSeconds(20);
            }
            return result;
        }

        private static async Task<string> TryDownload(Uri uri)
        {
            Guard.ThrowIfNullArgument(uri, nameof(uri));
            logger.Trace(CultureInfo.InvariantCulture, "Trying to download SD from uri '{0}'...", uri.AbsoluteUri);
            var response = await GetHttpClient().GetAsync(uri).ConfigureAwait(false);
            // Any status other than 200, including other 2xx codes, yields an empty string, which
            // the caller treats like a failed URI.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return result;
            }
            return string.Empty;
        }
    }
}
