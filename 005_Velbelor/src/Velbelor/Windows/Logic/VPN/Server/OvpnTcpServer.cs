/*
 * OpenVPN server over TCP. Both constructors tag it with the TCP library name and a false flag,
 * and Connect hands the server to the VPN service. Initialize builds a server from a JSON object
 * whose host key supplies the address.
 */
using Velbelor.Windows.Logic.VPN;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
    internal class OvpnTcpServer : OvpnServer
    {
        public OvpnTcpServer()
        {
            SetConstAttributes(false, VpnLib.OpenVpnTcp);
        }

        public OvpnTcpServer(string id, bool isPremium, int port, string address, string userName, string password,
            EncryptionAlgorithm encryptionAlgorithm)
            : base(
                id, isPremium, port, address, userName, password, encryptionAlgorithm
            )
        {
            SetConstAttributes(false, VpnLib.OpenVpnTcp);
        }
     
        public override void Connect(VpnService vpnService)
        {
            vpnService.StartOvpn(this);
        }

        /// <summary>
        /// Hides the base Initialize with new: the base version fills the shared fields first, then
        /// host is read, and an absent host key makes the call throw.
        /// </summary>
        public new static OvpnTcpServer Initialize(JObject ovpnJObject)
        {
            var server = new OvpnTcpServer();
            OvpnServer.Initialize(server, ovpnJObject);
            server.Address = ovpnJObject.GetValue(JsonKeyAddress).ToObject<string>();
            return server;
        }

        #region JSON Keys

        /// <summary>
        /// Key of the server's address in the merged JSON object.
        /// </summary>
        public const string JsonKeyAddress = "host";

        #endregion
    }
}
