using Vpn.Client.Interface.Events;

namespace Velbelor.Windows.Infrastructure.Events
{
    /// <summary>
    /// Adds an internal connection log.
    /// Event argument: message to log.
    /// </summary>
    internal sealed class TrayBalloonEvent : CachedEvent<string> { }
}
