/*
 * Declares an internal class with no members, fields or methods.
 */
namespace Velbelor.Windows.Logic.Internal
{
    internal class EmptyMarker
    {
    }
}
