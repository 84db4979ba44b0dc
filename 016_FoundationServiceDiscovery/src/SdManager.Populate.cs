using System.Linq;
using Newtonsoft.Json.Linq;

namespace Foundation.ServiceDiscovery
{
    public partial class SdManager
    {
        /// <summary>
        /// Reads a discovery answer (a JSON object; its "servers" entries name their country) into a
        /// new profile: the answer is kept as the requested country's SD, the countries it names
        /// become the profile's countries. The profile becomes current and SdChanged is raised.
        /// Malformed content throws, which Update logs.
        /// </summary>
        private DiscoveryProfile PopulateSd(string country, string content)
        {
            var json = JObject.Parse(content);
            var sd = new DiscoveryProfile();
            var code = country ?? string.Empty;
            sd.HydraSDByCountry[code] = json;

            var named = (json["servers"] as JArray)?.OfType<JObject>().Select(x => (string)x["country"]) ?? Enumerable.Empty<string>();
            foreach (var c in named.Concat(new[] { code }).Where(x => !string.IsNullOrEmpty(x)).Distinct())
            {
                sd.Countries.Add(c);
            }

            SdContentHash = HashContent(content);
            currentSd = sd;
            OnSdChanged(sd);
            return sd;
        }
    }
}
