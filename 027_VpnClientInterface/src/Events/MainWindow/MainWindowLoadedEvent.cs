/*
 * Declares MainWindowShownEvent as a CachedEvent, so publishes made before any subscriber are
 * replayed.
 */
using Vpn.Client.Interface.Events;

namespace Velbelor.Windows.Interface.Events
{
    internal sealed class MainWindowShownEvent : CachedEvent { }
}
