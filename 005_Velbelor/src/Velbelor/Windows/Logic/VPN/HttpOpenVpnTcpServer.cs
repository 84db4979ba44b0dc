/*
 * Describes an OpenVPN server reached over TCP, mirroring the UDP variant. The constructors set
 * UseUdp to false and VpnLib to OpenVpnTcp, FromJObject reads the shared fields and the address
 * from JSON, and Connect passes the server to VpnService.StartOvpn. HttpOpenVpnTcpAntiBlockServer
 * reuses this Connect after swapping in a resolved address.
 */
using Velbelor.Windows.Logic.VPN.Server;
using Newtonsoft.Json.Linq;
using Protection;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN
{
    internal class HttpOpenVpnTcpServer : OvpnServer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpOpenVpnTcpServer()
        {
            this.SetConstAttributes(false, VpnLib.OpenVpnTcp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpOpenVpnTcpServer(string id, bool isPremium, int port, string address, string userName, string password, EncryptionAlgorithm encryptionAlgorithm) : base(id, isPremium, port, address, userName, password, encryptionAlgorithm)
        {
            this.SetConstAttributes(false, VpnLib.OpenVpnTcp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Connect(VpnService vpnService)
        {
            vpnService.StartOvpn(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpOpenVpnTcpServer FromJObject(JObject serverJObject)
        {
            // The parameterless constructor sets the TCP attributes first. OvpnServer.Initialize
            // then fills the remaining fields from the object and throws if any expected key is
            // absent.
            HttpOpenVpnTcpServer server = new HttpOpenVpnTcpServer();
            OvpnServer.Initialize(server, serverJObject);
            server.Address = serverJObject.GetValue(StringDecoder.Decode(27778)).ToObject<string>();
            return server;
        }
    }
}
