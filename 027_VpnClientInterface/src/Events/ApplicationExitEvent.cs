using Prism.Events;

namespace Vpn.Client.Interface.Events
{
    /// <summary>
    /// Published to signal that the application is exiting.
    /// </summary>
    public sealed class ApplicationExitEvent : PubSubEvent { }
}
