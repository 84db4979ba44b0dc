/*
 * Holds two byte counters, sent and received, as plain auto-properties. Decimal allows totals
 * beyond the range of long without overflow.
 */
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.VPN
{
    public sealed class VpnStat
    {
        public decimal ByteSent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        public decimal ByteReceived
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; 

            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
    }
}
