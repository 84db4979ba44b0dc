/*
 * OpenVPN-over-TCP server whose address is chosen at connect time from candidate IPs rather than
 * fixed from a host key.
 */
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
    class AntiBlockOvpnTcpServer : OvpnTcpServer, IAntiBlockServer
    {
        #region Properties

        /// <summary>
        /// Create/Set stealth servers ip list
        /// </summary>
        public string[] Ips { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The base constructor runs first and sets the plain TCP library; this call replaces it
        /// with the anti-block one.
        /// </summary>
        public AntiBlockOvpnTcpServer()
        {
            SetConstAttributes(false, VpnLib.OpenVpnTcpAntiBlock);
        }

        #endregion

        #region Override Methods
        /// <summary>
        /// Blocks until probing ends. With no reachable IP, Address becomes an empty string and is
        /// still passed on.
        /// </summary>
        public override void Connect(VpnService vpnService)
        {
            Address = AntiBlockHelper.FindAccessibleServerSync(Ips);
            base.Connect(vpnService);
        }
        #endregion

        #region Public Static Methods
        public static AntiBlockOvpnTcpServer Initialize(JObject ovpnbJObject)
        {
            var server = new AntiBlockOvpnTcpServer();
            Initialize(server, ovpnbJObject);
            // Host is never read here. Ips is the single group already narrowed by ServerManager.
            server.Ips = ovpnbJObject.GetValue(AntiBlockHelper.JsonKeyIps).ToObject<string[]>();
            return server;

        }
        #endregion
    }
}
