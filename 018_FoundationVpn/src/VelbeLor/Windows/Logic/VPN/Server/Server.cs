/*
 * Base model for a VPN server entry: identity, display fields, premium flag, port, address and the
 * VpnLib tag that names the connection kind. Subclasses supply Connect and call the protected
 * Initialize from their JSON factories. Initialize sets Id, Port, Flag and Title but leaves
 * Address and VpnLib to the subclass. GetVpnLibName maps the tag to a display string.
 */
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN.Server
{
  public abstract class Server
  {
    public const string JsonKeyId = "id";
    public const string JsonKeyPort = "port";
    public string Id;
    public string Flag;
    public string Title;
    public bool IsPremium;
    public int Port;
    public string Address;
    public VpnLib VpnLib;

    public abstract void Connect(VpnService vpnService);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Server()
    {
      RuntimeGuard.Instance.Check();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Server(string id, bool isPremium, int port, string address)
    {
      RuntimeGuard.Instance.Check();
      this.Id = id;
      this.IsPremium = isPremium;
      this.Port = port;
      this.Address = address;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected static void Initialize(Velbelor.Windows.Logic.VPN.Server.Server server, Newtonsoft.Json.Linq.JObject serverJObject)
    {
      server.Id = serverJObject.GetValue(StringTable.Instance.Get(1630)).ToObject<string>();
      // ToObject converts to int, so a value that cannot be read as a number throws here instead
      // of giving zero.
      server.Port = serverJObject.GetValue(StringTable.Instance.Get(1638)).ToObject<int>();
      server.Flag = serverJObject.GetValue(StringTable.Instance.Get(124)).ToObject<string>();
      server.Title = serverJObject.GetValue(StringTable.Instance.Get(110)).ToObject<string>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetVpnLibName()
    {
      return Velbelor.Windows.Logic.VPN.Server.Server.GetVpnLibNameStatic(this.VpnLib);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetVpnLibNameStatic(VpnLib lib)
    {
      // An enum value outside the four OpenVPN kinds returns the default entry instead of
      // throwing.
      switch (lib)
      {
        case VpnLib.OpenVpnTcp:
          return StringTable.Instance.Get(220);
        case VpnLib.OpenVpnTcpAntiBlock:
          return StringTable.Instance.Get(290);
        case VpnLib.OpenVpnUdp:
          return StringTable.Instance.Get(238);
        case VpnLib.OpenVpnUdpAntiBlock:
          return StringTable.Instance.Get(256);
        default:
          return StringTable.Instance.Get(1650);
      }
    }
  }
}
