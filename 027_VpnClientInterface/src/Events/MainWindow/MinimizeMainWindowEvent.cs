/*
 * Declares MainWindowMinimizeEvent, a Prism pub/sub event that carries no payload.
 */
using Prism.Events;

namespace Velbelor.Windows.Interface.Events
{
    internal sealed class MainWindowMinimizeEvent : PubSubEvent { }
}
