using Prism.Events;

namespace Vpn.Client.Interface.Events.MainWindow
{
    /// <summary>
    /// Asks for the main window to be hidden.
    /// </summary>
    internal sealed class HideMainWindowEvent : PubSubEvent { }
}
