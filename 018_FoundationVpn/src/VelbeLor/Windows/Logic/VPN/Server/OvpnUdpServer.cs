/*
 * Plain OpenVPN-over-UDP server with a fixed host address from JSON. Connecting passes the server
 * to the VPN service's OpenVPN start.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
    class OvpnUdpServer : OvpnServer
    {
        public const string JsonKeyAddress = "host";

        #region Constructors

        public OvpnUdpServer()
        {
            // Matches the TCP server except that the first SetConstAttributes argument is true.
            SetConstAttributes(true, VpnLib.OpenVpnUdp);
        }

        public OvpnUdpServer(string id,
            bool isPremium,
            int port,
            string address,
            string userName,
            string password,
            EncryptionAlgorithm encryptionAlgorithm)
            : base(id, isPremium, port, address, userName, password, encryptionAlgorithm)
        {
            SetConstAttributes(true, VpnLib.OpenVpnUdp);
        }

        #endregion

        #region Override Methods
        public override void Connect(VpnService vpnService)
        {
            vpnService.StartOvpn(this);
        }
        #endregion

        #region Public Static Methods
        public static OvpnUdpServer Initialize(JObject ovpnJObject)
        {
            var server = new OvpnUdpServer();
            Initialize(server, ovpnJObject);
            // The host key is required; if it is absent, ToObject is called on null and throws,
            // failing the enclosing Parse.
            server.Address = ovpnJObject.GetValue(JsonKeyAddress).ToObject<string>();
            return server;
        }
        #endregion
    }
}
