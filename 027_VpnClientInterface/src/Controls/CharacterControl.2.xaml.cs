/*
 * Lists a character control's animation phases; None is zero, so it is the default value.
 */
using System.Windows;
using System.Windows.Controls;
using Velbelor.Windows.Interface.Common;

namespace Velbelor.Windows.Interface.Controls
{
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
