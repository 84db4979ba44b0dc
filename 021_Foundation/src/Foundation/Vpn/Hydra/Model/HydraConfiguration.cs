/*
 * Holds the values the templater writes into its JSON template. These are the server address; an
 * optional public key, short id and server name; a JSON object of additional settings; and a
 * format argument passed to the patcher. Each value is a plain field behind a getter and setter
 * with no checks, so nulls pass through unchanged.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Foundation.Vpn.Hydra.Model {
    internal class HydraConfiguration {
        string publicKey;
        string shortId;
        string serverAddress;
        string serverName;
        string formatArgument;
        JObject additionalSettings;
        public string GetPublicKey() => publicKey;
        public void SetPublicKey(string value) => publicKey = value;
        public string GetShortId() => shortId;
        public void SetShortId(string value) => shortId = value;
        public string GetServerAddress() => serverAddress;
        public void SetServerAddress(string value) => serverAddress = value;
        public string GetServerName() => serverName;
        public void SetServerName(string value) => serverName = value;

     [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    public string FormatArgument { get => formatArgument; set => formatArgument = value; }

        public JObject GetAdditionalSettings() => additionalSettings;
        public void SetAdditionalSettings(JObject value) => additionalSettings = value;
        public HydraConfiguration() { }
    }

    }
