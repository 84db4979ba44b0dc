/*
 * OpenVPN server over UDP. Both constructors tag it with the UDP library name and a true flag, and
 * Connect hands the server to the VPN service. Initialize builds a server from a JSON object whose
 * host key supplies the address.
 */
using Velbelor.Windows.Logic.VPN;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
    internal class OvpnUdpServer : OvpnServer
    {
        public OvpnUdpServer()
        {
            SetConstAttributes(true, VpnLib.OpenVpnUdp);
        }

        public OvpnUdpServer(string id, bool isPremium, int port, string address, string userName, string password,
            EncryptionAlgorithm encryptionAlgorithm)
            : base(
                id, isPremium, port, address,
                userName, password, encryptionAlgorithm
            )
        {
            SetConstAttributes(true, VpnLib.OpenVpnUdp);
        }
      
        public override void Connect(VpnService vpnService)
        {
            vpnService.StartOvpn(this);
        }

        /// <summary>
        /// Hides the base Initialize with new: shared fields are filled by the base version first,
        /// then host is read, and an absent host key makes the call throw.
        /// </summary>
        public new static OvpnUdpServer Initialize(JObject ovpnJObject)
        {
            var server = new OvpnUdpServer();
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
