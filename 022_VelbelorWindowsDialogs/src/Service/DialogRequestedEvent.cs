/*
 * Prism event that carries DialogRequest payloads from DialogService.Show to its UI-thread
 * handler.
 */
namespace Velbelor.Windows.Dialogs.Service
{
  using System.Runtime.CompilerServices;
  using Prism.Events;

  internal sealed class DialogRequestedEvent : PubSubEvent<DialogRequest>
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DialogRequestedEvent()
    {
    }
  }
}
