/*
 * OpenVPN-over-UDP server that probes its candidate IPs when connecting and uses a reachable one
 * as its address.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
    class AntiBlockOvpnUdpServer : OvpnUdpServer, IAntiBlockServer
    {
        #region Properties

        /// <summary>
        /// Create/Set stealth servers ip list
        /// </summary>
        public string[] Ips { get; set; }
        #endregion

        #region Constructors

        public AntiBlockOvpnUdpServer()
        {
            // This overwrites the plain UDP settings that the base parameterless constructor
            // applied just before.
            SetConstAttributes(false, VpnLib.OpenVpnUdpAntiBlock);
        }

        #endregion

        #region Override Methods
        public override void Connect(VpnService vpnService)
        {
            // Ips must be set beforehand. The call waits for the probes, and an empty string is
            // used when none answers.
            Address = AntiBlockHelper.FindAccessibleServerSync(Ips);
            base.Connect(vpnService);
        }
        #endregion

        #region Public Static Methods
        public static AntiBlockOvpnUdpServer Initialize(JObject ovpnJObject)
        {
            var server = new AntiBlockOvpnUdpServer();
            Initialize(server, ovpnJObject);
            // Reads the ips list left by PrepareJTokenForAntiBlock. The address stays unset until
            // Connect.
            server.Ips = ovpnJObject.GetValue(AntiBlockHelper.JsonKeyIps).ToObject<string[]>();
            return server;
        }
        #endregion
    }
}
