/*
 * Lists four connection states; their declaration order gives the values zero to three.
 */
namespace Velbelor.Windows.Interface.Common
{
    public enum CharacterType
    {
        Connected,
        Connecting,
        Disconnected,
        Error
    }
}
