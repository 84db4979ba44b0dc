using Prism.Events;

namespace Vpn.Client.Interface.Events.MainWindow
{
    /// <summary>
    /// Raised when the main window is activated.
    /// </summary>
    internal sealed class MainWindowActivatedEvent : PubSubEvent { }
}
