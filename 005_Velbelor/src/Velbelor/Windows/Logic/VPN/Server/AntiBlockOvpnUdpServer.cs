/*
 * OpenVPN-over-UDP anti-block variant that holds a list of candidate IPs and chooses its address
 * only at connect time.
 */
using Velbelor.Windows.Logic.VPN;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
  internal class AntiBlockOvpnUdpServer : OvpnUdpServer, IAntiBlockServer
  {

    public string[] Ips { get; set; }

    public AntiBlockOvpnUdpServer()
    {
      SetConstAttributes(false, VpnLib.OpenVpnUdpAntiBlock);
    }

    public override void Connect(VpnService vpnService)
    {
      // Blocks on the parallel probe; when no candidate answers, an empty Address is passed on to
      // the base connect.
      Address = AntiBlockHelper.FindAccessibleServerSync(Ips);
      base.Connect(vpnService);
    }

    public new static AntiBlockOvpnUdpServer Initialize(JObject ovpnJObject)
    {
      var server = new AntiBlockOvpnUdpServer();
      OvpnServer.Initialize(server, ovpnJObject);
      // Reads the ips list that ServerManager has already filtered.
      server.Ips = ovpnJObject.GetValue("ips").ToObject<string[]>();
      return server;
    }
  }
}
