/*
 * Describes an OpenVPN server reached over UDP. Both constructors set UseUdp to true and VpnLib to
 * OpenVpnUdp, FromJObject fills the server from parsed JSON, and Connect hands it to
 * VpnService.StartOvpn. The UDP anti-block subclass derives from it and reuses its Connect.
 */
using Velbelor.Windows.Logic.VPN.Server;
using Newtonsoft.Json.Linq;
using Protection;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN
{
    internal class HttpOpenVpnServer : OvpnServer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpOpenVpnServer()
        {
            this.SetConstAttributes(true, VpnLib.OpenVpnUdp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HttpOpenVpnServer(string id, bool isPremium, int port, string address, string userName, string password, EncryptionAlgorithm encryptionAlgorithm) : base(id, isPremium, port, address, userName, password, encryptionAlgorithm)
        {
            this.SetConstAttributes(true, VpnLib.OpenVpnUdp);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Connect(VpnService vpnService)
        {
            vpnService.StartOvpn(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static HttpOpenVpnServer FromJObject(JObject serverJObject)
        {
            HttpOpenVpnServer server = new HttpOpenVpnServer();
            OvpnServer.Initialize(server, serverJObject);
            // Unlike the anti-block variants, this type takes its address straight from the JSON.
            // If the key is missing, GetValue returns null and the ToObject call throws.
            server.Address = serverJObject.GetValue(StringDecoder.Decode(27778)).ToObject<string>();
            return server;
        }
    }
}
