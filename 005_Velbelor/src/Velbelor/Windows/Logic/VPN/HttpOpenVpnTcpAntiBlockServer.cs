/*
 * An OpenVPN TCP server whose address is not read from the JSON but chosen from a list of
 * candidates at connect time. FromJObject stores that list, and Connect asks AntiBlockResolver for
 * one address, writes it into Address and then runs the TCP Connect inherited from
 * HttpOpenVpnTcpServer.
 */
using Velbelor.Windows.Logic.VPN.AntiBlock;
using Velbelor.Windows.Logic.VPN.Server;
using Newtonsoft.Json.Linq;
using Protection;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN
{
    internal class HttpOpenVpnTcpAntiBlockServer : HttpOpenVpnTcpServer, IAntiBlockServer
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
        public HttpOpenVpnTcpAntiBlockServer()
        {
            // The base constructor has already run and set the TCP attributes; this call replaces
            // them, leaving VpnLib as OpenVpnTcpAntiBlock.
            this.SetConstAttributes(false, VpnLib.OpenVpnTcpAntiBlock);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Connect(VpnService vpnService)
        {
            // The address is resolved again on every call, and this must come before base.Connect
            // so the server passed to StartOvpn carries it.
            base.Address = AntiBlockResolver.ResolveAddress(this.AntiBlockAddresses);
            base.Connect(vpnService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpOpenVpnTcpAntiBlockServer FromJObject(JObject serverJObject)
        {
            HttpOpenVpnTcpAntiBlockServer server = new HttpOpenVpnTcpAntiBlockServer();
            OvpnServer.Initialize(server, serverJObject);
            server.AntiBlockAddresses = serverJObject.GetValue(StringDecoder.Decode(26228)).ToObject<string[]>();
            return server;
        }
    }
}
