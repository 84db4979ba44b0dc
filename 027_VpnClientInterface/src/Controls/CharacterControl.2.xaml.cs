using System.Windows;
using System.Windows.Controls;
using Vpn.Client.Interface.Characters;
using Vpn.Client.Interface.Common;

namespace Vpn.Client.Interface.Controls
{
    /// <summary>
    /// The animation running on the character at the moment; None means idle.
    /// </summary>
    internal enum CharacterAnimationState
    {
        None,
        AnimatingConnection,
        AnimatingToConnect,
        AnimatingToDisconnect,
        AnimatingToError,
        DismissingError
    }
}
