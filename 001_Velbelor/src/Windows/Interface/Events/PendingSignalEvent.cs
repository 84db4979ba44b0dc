// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.Events
{
    /// <summary>
    /// Signal that is kept until a subscriber exists, so an early publication is not lost.
    /// </summary>
    internal sealed class PendingSignalEvent : Velbelor.Windows.Interface.EventBase.StickyEvent {}
}
