/*
 * Lists connection states, and keeps disconnected-before-any-connection apart from later
 * disconnection.
 */
namespace Velbelor.Windows.Interface.Common.Enums
{
    public enum CharacterType
    {
        FirstTimeDisconnected = 0,

        Connected = 1,

        Connecting = 2,

        Disconnected = 3,

        Error = 4
    }
}
