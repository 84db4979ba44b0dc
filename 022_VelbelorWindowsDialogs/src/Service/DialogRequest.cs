/*
 * Carries one dialog request from the publisher to the dialog event's subscriber: the view name to
 * navigate to, the optional navigation parameters passed along with it, and whether the dialog
 * should be hidden automatically after a delay.
 */
namespace Velbelor.Windows.Dialogs.Service
{
  using System.Runtime.CompilerServices;
  using Prism.Regions;
  using PNGGACGHMLCJJDCEILGAOMAIKCLOLCBLHDFF;
  using OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP;

  internal sealed class DialogRequest
  {
    private NavigationParameters parameters;

    private string name;

    /// <summary>
    /// When this is true, the dialog service schedules a timed dismissal for this request.
    /// </summary>
    private bool autohide;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DialogRequest(string name, NavigationParameters parameters = null, bool autohide = false)
    {
      // The stored name is the value returned by a helper call on the given name, not the argument
      // itself.
      Name = JAHMFCBCGAMDLCNANBNMKCPFBGBNFHNKEJLI.NHBKGFHPJNKHJIJAKLKIGCMJNHLFBJCOAKIH(name, AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(966));
      Parameters = parameters;
      Autohide = autohide;
    }

    public NavigationParameters Parameters
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return parameters;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        parameters = value;
      }
    }

    public string Name
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return name;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        name = value;
      }
    }

    public bool Autohide
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return autohide;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        autohide = value;
      }
    }
  }
}
