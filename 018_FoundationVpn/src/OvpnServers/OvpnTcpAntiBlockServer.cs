/*
 * Describes an OpenVPN-over-TCP server that has no stored address and instead picks one at connect
 * time from a list of DNS addresses. FromJObject fills the shared fields through
 * OvpnServer.Initialize and then reads that list. Connect resolves the list into Address and then
 * hands off to the TCP base.
 */
using System.Runtime.CompilerServices;
using Velbelor.Windows.Logic.VPN;
using Velbelor.Windows.Logic.VPN.Server;
using Newtonsoft.Json.Linq;

namespace OvpnServers
{
  internal class OvpnTcpAntiBlockServer : OvpnTcpServer, IAntiBlockServer
  {
    private string[] dnsAddresses;

    public string[] DnsAddresses
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.dnsAddresses;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.dnsAddresses = value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public OvpnTcpAntiBlockServer()
    {
      RuntimeGuard.Instance.Check();
      // This runs after the OvpnTcpServer constructor, so it replaces the OpenVpnTcp tag set
      // there; UseUdp stays false.
      this.SetConstAttributes(false, VpnLib.OpenVpnTcpAntiBlock);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void Connect(VpnService vpnService)
    {
      // Address is overwritten on every connect and must be set before base.Connect passes this
      // object to StartOvpn.
      this.Address = DnsAddressResolver.Instance.Resolve(this.DnsAddresses);
      base.Connect(vpnService);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static OvpnTcpAntiBlockServer FromJObject(
      Newtonsoft.Json.Linq.JObject ovpnJObject)
    {
      OvpnTcpAntiBlockServer k = new OvpnTcpAntiBlockServer();
      OvpnServer.Initialize(k, ovpnJObject);
      k.DnsAddresses = ovpnJObject.GetValue(StringTable.Instance.Get(0)).ToObject<string[]>();
      return k;
    }
  }
}
