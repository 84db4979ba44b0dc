/*
 * OpenVPN-over-TCP anti-block variant that holds a list of candidate IPs and chooses its address
 * only at connect time.
 */
using Velbelor.Windows.Logic.VPN;
using Newtonsoft.Json.Linq;

namespace Velbelor.Windows.Logic.VPN.Server
{
  internal class AntiBlockOvpnTcpServer : OvpnTcpServer, IAntiBlockServer
  {

    public string[] Ips { get; set; }

    public AntiBlockOvpnTcpServer()
    {
      SetConstAttributes(false, VpnLib.OpenVpnTcpAntiBlock);
    }

    public override void Connect(VpnService vpnService)
    {
      // Blocks until a probe succeeds or every checked candidate fails; if none answers, Address
      // becomes an empty string and the base connect still runs.
      Address = AntiBlockHelper.FindAccessibleServerSync(Ips);
      base.Connect(vpnService);
    }

    public new static AntiBlockOvpnTcpServer Initialize(JObject ovpnbJObject)
    {
      var server = new AntiBlockOvpnTcpServer();
      OvpnServer.Initialize(server, ovpnbJObject);
      // Reads the ips list that ServerManager has already filtered.
      server.Ips = ovpnbJObject.GetValue("ips").ToObject<string[]>();
      return server;
    }
  }
}
