/*
 * Declares an empty internal DeviceStatus class with no members or behavior.
 */
namespace Velbelor.Windows.Logic.User
{
    internal class DeviceStatus
    {
    }
}
