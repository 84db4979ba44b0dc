using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Velbelor.Windows.Dialogs.Views;

public sealed class ErrorAlert : UserControl, IComponentConnector
{
    private bool contentLoaded;

    [Unity.DependencyAttribute]
    internal Velbelor.Windows.Dialogs.ViewModels.AlertViewModel? ViewModel
    {
        get
        {
            return (Velbelor.Windows.Dialogs.ViewModels.AlertViewModel?)this.DataContext;
        }
        set
        {
            this.DataContext = value;
        }
    }

    public ErrorAlert()
    {
        InitializeComponent();
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.8.1.0")]
    public void InitializeComponent()
    {
        if (!contentLoaded)
        {
            contentLoaded = true;
            Application.LoadComponent(this, new Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(494), UriKind.Relative));
        }
    }

    [DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.8.1.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        if (!contentLoaded)
        {
            contentLoaded = true;
        }
    }
}
