namespace Velbelor.Windows.Dialogs.Properties
{
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Globalization;
  using System.Resources;
  using System.Runtime.CompilerServices;
  using OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP;

  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
  [DebuggerNonUserCode]
  public class Resources
  {
    private static ResourceManager resourceManager;

    private static CultureInfo resourceCulture;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Resources()
    {
    }

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (resourceManager == null)
        {
          resourceManager = new ResourceManager("Velbelor.Windows.Dialogs.Properties.Resources", typeof(Resources).Assembly);
        }

        return resourceManager;
      }
    }

    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all resource lookups using
    ///   this strongly typed resource class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return resourceCulture;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        resourceCulture = value;
      }
    }

    public static string Button_OK
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return ResourceManager.GetString(AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(978), resourceCulture);
      }
    }

    public static string DialogService_RegionIsNotRegistered
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return ResourceManager.GetString(AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(1000), resourceCulture);
      }
    }
  }
}
