using System.IO;

namespace Foundation.Vpn.Hydra.Configuration {
    static partial class HydraConfigurationTemplater {
        /// <summary>
        /// Reads a text resource embedded in this assembly (the template is configuration-template.json
        /// next to this file).
        /// </summary>
        static string ExtractEmbeddedResourceAsString(string name) {
            using (var stream = typeof(HydraConfigurationTemplater).Assembly.GetManifestResourceStream(name))
            using (var reader = new StreamReader(stream ?? throw new FileNotFoundException("Missing embedded resource", name))) {
                return reader.ReadToEnd();
            }
        }
    }
}
