namespace Vpn.Client.Interface.Events
{
    /// <summary>
    /// Adds an internal connection log.
    /// Event argument: message to log.
    /// </summary>
    internal sealed class CharacterSayEvent : CachedEvent<string> { }
}
