using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Windows.Input;
using Velbelor.Windows.Sdk.VpnConfiguration;
using static DebugUtility.Guard;

namespace Velbelor.Windows.Interface.ViewModels
{
  /// <summary>
  /// Represents a domain that the user may have excluded from the VPN tunnel.
  /// </summary>
  public class ExcludeDomainItem : BindableBase
  {
    readonly Action<ExcludeDomainItem> actionOnChange;
    readonly Action<ExcludeDomainItem> actionOnDelete;
    bool isEnabled;
    string domain;

    public ExcludeDomainItem(ExcludedDomain domain, Action<ExcludeDomainItem> onChanged, Action<ExcludeDomainItem> onDelete)
    {
      ThrowIfNull(domain, "domain");
      this.domain = domain.Domain;
      isEnabled = domain.Excluded;
      actionOnChange = onChanged;
      actionOnDelete = onDelete;
    }

    /// <summary>
    /// Each read of these properties builds a new DelegateCommand rather than caching one.
    /// </summary>
    public ICommand DeleteCommand => new DelegateCommand(Delete);
    public ICommand EnableCommand => new DelegateCommand(Enable);
    public ICommand DisableCommand => new DelegateCommand(Disable);

    public string Domain { get { return domain; } set { SetProperty(ref domain, value); } }
    /// <summary>
    /// The change callback runs on every set, even when SetProperty finds the value unchanged, so
    /// Enable on an already enabled row still notifies the owner.
    /// </summary>
    public bool IsEnabled { get { return isEnabled; } set { SetProperty(ref isEnabled, value); actionOnChange?.Invoke(this); } }

    public ExcludedDomain ToDomain()
    {
      return new ExcludedDomain {
        Domain = this.domain,
        Excluded = this.isEnabled,
      };
    }

    void Delete()
    {
      actionOnDelete?.Invoke(this);
    }

    void Enable()
    {
      IsEnabled = true;
    }

    void Disable()
    {
      IsEnabled = false;
    }
  }
}
