/*
 * Holds DoPing's summary: average round trip in milliseconds and percentage lost.
 */
namespace Velbelor.Windows.Logic.Network
{
    public sealed class PingResult
    {
        public int PingTime { get; set; }

        public int PacketLoss { get; set; }
    }
}
