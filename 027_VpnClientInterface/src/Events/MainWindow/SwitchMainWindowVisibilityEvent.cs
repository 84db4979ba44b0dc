using Prism.Events;

namespace Vpn.Client.Interface.Events.MainWindow
{
    /// <summary>
    /// Asks for the main window to toggle between shown and hidden.
    /// </summary>
    internal sealed class SwitchMainWindowVisibilityEvent : PubSubEvent { }
}
