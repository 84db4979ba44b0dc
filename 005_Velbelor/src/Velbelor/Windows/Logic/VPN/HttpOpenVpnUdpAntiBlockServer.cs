/*
 * An OpenVPN UDP server variant that stores a list of candidate addresses from the JSON and picks
 * one only when connecting. Connect asks AntiBlockResolver for an address, writes it into Address,
 * then runs HttpOpenVpnServer's Connect, which passes the server to VpnService.StartOvpn.
 */
using Velbelor.Windows.Logic.VPN.AntiBlock;
using Velbelor.Windows.Logic.VPN.Server;
using Newtonsoft.Json.Linq;
using Protection;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN
{
    internal class HttpOpenVpnUdpAntiBlockServer : HttpOpenVpnServer, IAntiBlockServer
    {
        private string[] antiBlockAddresses;

        public string[] AntiBlockAddresses
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.antiBlockAddresses;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.antiBlockAddresses = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpOpenVpnUdpAntiBlockServer()
        {
            // This runs after the HttpOpenVpnServer constructor and overwrites both attributes it
            // set, so VpnLib ends as OpenVpnUdpAntiBlock.
            this.SetConstAttributes(false, VpnLib.OpenVpnUdpAntiBlock);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Connect(VpnService vpnService)
        {
            // The address is set before base.Connect so the server handed to StartOvpn carries the
            // freshly resolved address.
            base.Address = AntiBlockResolver.ResolveAddress(this.AntiBlockAddresses);
            base.Connect(vpnService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpOpenVpnUdpAntiBlockServer FromJObject(JObject serverJObject)
        {
            HttpOpenVpnUdpAntiBlockServer server = new HttpOpenVpnUdpAntiBlockServer();
            OvpnServer.Initialize(server, serverJObject);
            server.AntiBlockAddresses = serverJObject.GetValue(StringDecoder.Decode(26228)).ToObject<string[]>();
            return server;
        }
    }
}
