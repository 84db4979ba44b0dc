using Prism.Events;

namespace Vpn.Client.Interface.Events.MainWindow
{
    /// <summary>
    /// Raised after the main window has closed.
    /// </summary>
    internal sealed class MainWindowClosedEvent : PubSubEvent { }
}
