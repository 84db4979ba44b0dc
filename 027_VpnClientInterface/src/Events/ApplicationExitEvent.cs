/*
 * Declares ShuttingDownEvent, a Prism pub/sub event that carries no payload.
 */
using Prism.Events;

namespace Velbelor.Windows.Infrastructure.Events
{
    public sealed class ShuttingDownEvent : PubSubEvent { }
}
