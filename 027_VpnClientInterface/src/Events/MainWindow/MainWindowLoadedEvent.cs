namespace Vpn.Client.Interface.Events.MainWindow
{
    /// <summary>
    /// Cached, so subscribers added after the window loaded still receive it.
    /// </summary>
    internal sealed class MainWindowLoadedEvent : CachedEvent { }
}
