using Prism.Events;

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.Events
{
    /// <summary>
    /// Plain Prism event with no payload and no holding.
    /// </summary>
    internal sealed class SignalEvent : PubSubEvent {}
}
