using Prism.Events;

namespace Vpn.Client.Interface.Events.MainWindow
{
    /// <summary>
    /// Asks for the main window to be minimized.
    /// </summary>
    internal sealed class MinimizeMainWindowEvent : PubSubEvent { }
}
