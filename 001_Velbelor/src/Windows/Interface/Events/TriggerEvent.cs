using Prism.Events;

// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.Events
{
    internal sealed class TriggerEvent : PubSubEvent {}
}
