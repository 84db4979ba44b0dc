// ReSharper disable once CheckNamespace
namespace Velbelor.Windows.Interface.EventBase
{
    /// <summary>
    /// String flavour of the holding event; a string published before any subscriber is kept for
    /// the first one.
    /// </summary>
    internal sealed class StickyStringEvent : StickyPayloadEvent<string> {}
}
