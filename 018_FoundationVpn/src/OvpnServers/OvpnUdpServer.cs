/*
 * Describes a plain OpenVPN server reached over UDP at a fixed address, built from explicit values
 * or from a JSON object. FromJObject lets OvpnServer.Initialize fill the id, port, flag, title,
 * credentials and cipher, then reads the address itself. Connect hands the whole object to
 * VpnService.StartOvpn.
 */
using System.Runtime.CompilerServices;
using Velbelor.Windows.Logic.VPN;
using Velbelor.Windows.Logic.VPN.Server;
using Newtonsoft.Json.Linq;

namespace OvpnServers
{
  internal class OvpnUdpServer : Velbelor.Windows.Logic.VPN.Server.OvpnServer
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public OvpnUdpServer()
    {
      RuntimeGuard.Instance.Check();
      // Fixes UseUdp to true and the library tag to OpenVpnUdp; a subclass constructor runs
      // afterwards and may replace the tag.
      this.SetConstAttributes(true, VpnLib.OpenVpnUdp);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public OvpnUdpServer(
      string id,
      bool isPremium,
      int port,
      string address,
      string userName,
      string password,
      EncryptionAlgorithm encryptionAlgorithm)
      : base(id, isPremium, port, address, userName, password, encryptionAlgorithm)
    {
      RuntimeGuard.Instance.Check();
      this.SetConstAttributes(true, VpnLib.OpenVpnUdp);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Connect(VpnService vpnService)
    {
      vpnService.StartOvpn(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static OvpnUdpServer FromJObject(
      Newtonsoft.Json.Linq.JObject ovpnJObject)
    {
      OvpnUdpServer k = new OvpnUdpServer();
      OvpnServer.Initialize(k, ovpnJObject);
      // A missing key makes JObject.GetValue return null, so ToObject throws here instead of
      // leaving Address unset.
      k.Address = ovpnJObject.GetValue(StringTable.Instance.Get(1618)).ToObject<string>();
      return k;
    }
  }
}
