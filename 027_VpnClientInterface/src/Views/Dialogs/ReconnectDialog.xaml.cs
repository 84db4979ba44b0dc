/*
 * Code-behind for the reconnect dialog, which exposes its injected view model as the DataContext
 * so the markup binds to it.
 */
using System.Windows.Controls;
using Vpn.Client.Interface.ViewModels.Dialogs;

namespace Vpn.Client.Interface.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ReconnectDialog.xaml
    /// </summary>
    public sealed partial class ReconnectDialog : UserControl
    {
        public ReconnectDialog()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal ReconnectDialogViewModel ViewModel
        {
            // The getter is a direct cast of DataContext and throws if another object was
            // assigned.
            get { return (ReconnectDialogViewModel) DataContext; }
            set { DataContext = value; }
        }
    }
}
