/*
 * Holds two byte counters, sent and received, as decimal values that start at zero. The class
 * stores only what callers assign and does no counting of its own.
 */
using System.Runtime.CompilerServices;

namespace Foundation.Vpn.VPN
{
  public sealed class VpnStat
  {
    private decimal byteSent;
    private decimal byteReceived;

    public decimal ByteSent
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.byteSent;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.byteSent = value;
      }
    }

    public decimal ByteReceived
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.byteReceived;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.byteReceived = value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public VpnStat()
    {
      RuntimeGuard.Instance.Check();
    }
  }
}
