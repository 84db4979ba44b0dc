/*
 * Enumerates connect purposes; it has one member, None, with value zero.
 */
namespace Velbelor.Windows.Plugins.Infrastructure
{
    internal enum ConnectPurpose
    {
        None
    }
}
