/*
 * Byte-backed linking states starting at 1; zero matches no member.
 */
namespace Velbelor.Windows.Logic.User
{
    public enum DeviceLinkingStatus : byte
    {
        NotLinked = 1,
        WaitingConfirmation = 2,
        Confirmed = 3
    }
}
