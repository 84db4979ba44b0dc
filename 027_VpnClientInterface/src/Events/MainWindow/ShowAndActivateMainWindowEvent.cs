using Prism.Events;

namespace Velbelor.Windows.Infrastructure.Events
{
    /// <summary>
    ///   <para>Event that should always activate and restore the main window, even if it already in the foreground.</para>
    ///   <para>Useful for setting focus on the element after the window was activated.</para>
    /// </summary>
    public sealed class OpenMainWindowEvent : PubSubEvent { }
}
