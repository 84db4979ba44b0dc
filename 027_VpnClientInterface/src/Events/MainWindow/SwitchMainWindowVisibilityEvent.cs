/*
 * Declares CloseMenuEvent, a Prism pub/sub event that carries no payload.
 */
using Prism.Events;

namespace Velbelor.Windows.Infrastructure.Events
{
    internal sealed class CloseMenuEvent : PubSubEvent { }
}
