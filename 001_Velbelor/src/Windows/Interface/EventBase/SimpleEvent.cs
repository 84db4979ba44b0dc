using Prism.Events;

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.EventBase
{
    /// <summary>
    /// Plain Prism event with no payload; publications reach only the subscribers present at the
    /// time.
    /// </summary>
    internal sealed class SimpleEvent : PubSubEvent {}
}
