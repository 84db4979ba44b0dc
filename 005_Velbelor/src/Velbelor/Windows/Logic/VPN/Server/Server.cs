/*
 * Holds the fields every VPN server shares and the abstract Connect that each transport
 * implements. Initialize fills Id, Port, Flag and Title from a parsed JSON object. IsPremium,
 * Address and VpnLib are set elsewhere: by the full constructor, by a subclass's FromJObject or
 * Connect, or by SetConstAttributes. GetVpnLibName turns the stored VpnLib into a string through
 * the static switch.
 */
using Velbelor.Windows.Logic.VPN;
using Newtonsoft.Json.Linq;
using Protection;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN.Server
{
    public abstract class Server
    {
        public const string JsonKeyId = "id";
        public const string JsonKeyPort = "port";

        public string Id;

        public int Port;

        public string Flag;
        public string Title;
        public bool IsPremium;
        public string Address;
        public VpnLib VpnLib;

        public abstract void Connect(VpnService vpnService);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Server()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Server(string id, bool isPremium, int port, string address)
        {
            Id = id;
            IsPremium = isPremium;
            Port = port;
            Address = address;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void Initialize(Server server, JObject serverJObject)
        {
            server.Id = serverJObject.GetValue(StringDecoder.Decode(924)).ToObject<string>();
            server.Port = serverJObject.GetValue(StringDecoder.Decode(27790)).ToObject<int>();
            server.Flag = serverJObject.GetValue(StringDecoder.Decode(26338)).ToObject<string>();
            server.Title = serverJObject.GetValue(StringDecoder.Decode(17762)).ToObject<string>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetVpnLibName()
        {
            return GetVpnLibNameStatic(VpnLib);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetVpnLibNameStatic(VpnLib lib)
        {
            switch (lib)
            {
                case VpnLib.OpenVpnTcp:
                    return StringDecoder.Decode(26434);
                case VpnLib.OpenVpnTcpAntiBlock:
                    return StringDecoder.Decode(26504);
                case VpnLib.OpenVpnUdp:
                    return StringDecoder.Decode(26452);
                case VpnLib.OpenVpnUdpAntiBlock:
                    return StringDecoder.Decode(26470);

                default:
                    // Any VpnLib value other than the four OpenVPN variants lands here.
                    return StringDecoder.Decode(27802);
            }
        }
    }
}
