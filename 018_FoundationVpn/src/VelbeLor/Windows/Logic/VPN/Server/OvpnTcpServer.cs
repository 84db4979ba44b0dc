/*
 * Plain OpenVPN-over-TCP server built from a merged JSON entry, with a fixed address taken from
 * its host key. Connecting hands the server to the VPN service.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
    class OvpnTcpServer : OvpnServer
    {
        #region Public Constants
        public const string JsonKeyAddress = "host";
        #endregion

        #region Constructors

        /// <summary>
        /// Both constructors apply the same constant attributes, so the library name is TCP however
        /// the object is created.
        /// </summary>
        public OvpnTcpServer()
        {
            SetConstAttributes(false, VpnLib.OpenVpnTcp);
        }

        public OvpnTcpServer(string id,
            bool isPremium,
            int port,
            string address,
            string userName,
            string password,
            EncryptionAlgorithm encryptionAlgorithm)
            : base(id, isPremium, port, address, userName, password, encryptionAlgorithm)
        {
            SetConstAttributes(false, VpnLib.OpenVpnTcp);
        }

        #endregion

        #region Override Methods
        public override void Connect(VpnService vpnService)
        {
            vpnService.StartOvpn(this);
        }
        #endregion

        #region Public Static Methods
        public static OvpnTcpServer Initialize(JObject ovpnJObject)
        {
            var server = new OvpnTcpServer();
            Initialize(server, ovpnJObject);
            // Runs after the shared Initialize. A missing host key makes GetValue return null and
            // ToObject throw, which aborts the whole ServerManager.Parse.
            server.Address = ovpnJObject.GetValue(JsonKeyAddress).ToObject<string>();
            return server;

        }
        #endregion
    }
}
