using Newtonsoft.Json.Linq;

namespace Foundation.Vpn.Hydra.Configuration {
    /// <summary>
    /// Collects what the templater writes into the engine configuration: the server of the chosen
    /// country from its service-discovery entry (keys serverAddress, publicKey, shortId, serverName)
    /// and the client's own settings, which go into the additional settings.
    /// </summary>
    internal sealed class HydraConfigurationParameters : Model.HydraConfiguration {
        public HydraConfigurationParameters() {
            SetAdditionalSettings(new JObject());
        }

        public void AddCountrySd(JObject countrySd) {
            SetServerAddress((string)countrySd["serverAddress"]);
            SetPublicKey((string)countrySd["publicKey"]);
            SetShortId((string)countrySd["shortId"]);
            SetServerName((string)countrySd["serverName"]);
        }

        public void AddAuth(string value) => GetAdditionalSettings()["auth"] = value;

        public void AddNetName(string value) => GetAdditionalSettings()["netName"] = value;

        public void AddIpv4Addr(string value) => GetAdditionalSettings()["ipv4Addr"] = value;

        public void AddDns(string value) => GetAdditionalSettings()["dns"] = value;
    }
}
