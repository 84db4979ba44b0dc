/*
 * Builds an open-URL action from a JSON object by reading its url member as text and turning it
 * into a System.Uri.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.CRF.Actions
{
    public sealed class CrfActionOpenUrl : ICrfAction
    {
        public string Name { get { return "openurl"; } }

        public System.Uri Url { get; set; }

        private CrfActionOpenUrl(System.Uri url)
        {
            Url = url;
        }

        public static CrfActionOpenUrl Parse(string json)
        {
            dynamic o = JObject.Parse(json);

            // A relative or malformed url makes the Uri constructor throw, as does invalid JSON in
            // JObject.Parse.
            return new CrfActionOpenUrl(new System.Uri(o.url.ToString()));
        }
    }
}
