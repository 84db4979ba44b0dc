/*
 * Fetches a JSON update description over HTTP and exposes its latest version code, installer URL
 * and MD5 checksum. DownloadAndParseLatestConfig must succeed before the properties are read;
 * until then they hold their defaults. Every failure path, from transport errors to malformed
 * values, ends in a false result rather than an exception.
 */
using System;
using System.Configuration;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Updater
{
    internal sealed class UpdateConfiguration
    {
        private const string DefaultAccept = "application/json";
        private const string LatestAppVersionKey = "latest_version";
        private const string UpdateUrlKey = "update_url";
        private const string ChecksumKey = "checksum";

        /// <summary>
        /// The app setting overrides the built-in address when it is present.
        /// </summary>
        private static readonly string UpdateConfigUrl = ConfigurationManager.AppSettings["UpdateConfigUrl"] ?? "https://config.example/updates/windows_update_v1";

        public int LatestVersion
        {
            get;
            private set;
        }

        public string UpdateUrl
        {
            get;
            private set;
        }

        public string Md5Checksum
        {
            get;
            private set;
        }

        public bool DownloadAndParseLatestConfig()
        {
            try
            {
                var json = DownloadConfigFile(new Uri(UpdateConfigUrl));
                if (json == null || json.Count < 1)
                {
                    return false;
                }

                // Keys are matched case-insensitively; a value that can't convert to the requested
                // type throws and ends in false below.
                LatestVersion = json.GetValue(LatestAppVersionKey, StringComparison.OrdinalIgnoreCase).Value<int>();
                UpdateUrl = json.GetValue(UpdateUrlKey, StringComparison.OrdinalIgnoreCase).Value<string>();
                Md5Checksum = json.GetValue(ChecksumKey, StringComparison.OrdinalIgnoreCase).Value<string>();
                return true;
            }
            catch
            {
            }

            return false;
        }

        private static JObject DownloadConfigFile(Uri uri)
        {
            // Blocks on the asynchronous request; any exception it raises surfaces here and is
            // caught by the caller's catch-all.
            var response = PerformGetRequest(uri).Result;

            var rawBytes = Encoding.UTF8.GetBytes(response);
            var result = Encoding.UTF8.GetString(rawBytes);
            // An empty body, which PerformGetRequest returns for every failure it handles, becomes
            // null.
            if (string.IsNullOrWhiteSpace(result))
            {
                return null;
            }

            try
            {
                // Text that isn't a JSON object, or an empty object, also yields null.
                var parsed = JObject.Parse(result);
                if (parsed.Count > 0)
                {
                    return parsed;
                }
            }
            catch
            {
            }

            return null;
        }

        private static async Task<string> PerformGetRequest(Uri uri)
        {
            using (var client = new HttpClient())
            {
                var success = client.DefaultRequestHeaders.Accept.TryParseAdd(DefaultAccept);
                if (!success)
                {
                    return string.Empty;
                }

                try
                {
                    using (var response = await client.GetAsync(uri))
                    {
                        // A non-success status gives an empty string rather than an exception.
                        return !response.IsSuccessStatusCode ? string.Empty : await response.Content.ReadAsStringAsync();
                    }
                }
                catch (HttpRequestException)
                {
                    return string.Empty;
                }
            }
        }
    }
}
