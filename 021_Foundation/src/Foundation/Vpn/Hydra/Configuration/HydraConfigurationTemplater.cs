/*
 * Builds a client configuration string by parsing an embedded JSON template and filling its first
 * "outbounds" entry with the server address and any non-blank public key, short id and server
 * name. It then attaches the additional settings at the root, serializes the result and passes it
 * with the format argument to the patcher. The static constructor loads the template text once,
 * from a resource named after this class's namespace.
 */
using System.Globalization;
using Foundation.Vpn.Hydra.Configuration;
using Foundation.Vpn.Hydra.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Foundation.Vpn.Hydra.Configuration {
    static partial class HydraConfigurationTemplater {
        static readonly string ConfigurationTemplate;

        public static string BuildConfiguration(Model.HydraConfiguration configuration) {
            var root = JObject.Parse(ConfigurationTemplate);
            var clientObject = root.SelectToken("outbounds[0]");

            clientObject[nameof(configuration.GetServerAddress)] = configuration.GetServerAddress();
            // Blank or whitespace values skip the assignment, so whatever the template holds for
            // these keys stays in place.
            if (!string.IsNullOrWhiteSpace(configuration.GetPublicKey())) clientObject["publicKey"] = configuration.GetPublicKey();
            if (!string.IsNullOrWhiteSpace(configuration.GetShortId())) clientObject["shortId"] = configuration.GetShortId();
            if (!string.IsNullOrWhiteSpace(configuration.GetServerName())) clientObject["serverName"] = configuration.GetServerName();
            root[nameof(configuration.GetAdditionalSettings)] = configuration.GetAdditionalSettings();

            return Patch.HydraConfigurationPatcher.PatchConfig(root.ToString(Formatting.None), configuration.FormatArgument);
        }

        static HydraConfigurationTemplater() {
            var ns = typeof(HydraConfigurationTemplater).Namespace;
            ConfigurationTemplate = ExtractEmbeddedResourceAsString(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", ns, "configuration-template.json"));
        }
    }
}
