/*
 * Code-behind for the second opt-in dialog: Unity sets ViewModel after construction, making that
 * view model the DataContext.
 */
using System.Windows.Controls;
using Vpn.Client.Interface.ViewModels.Dialogs;

namespace Vpn.Client.Interface.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SecondOptinDialog.xaml
    /// </summary>
    public sealed partial class SecondOptinDialog : UserControl {
        public SecondOptinDialog()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal SecondOptinDialogViewModel ViewModel
        {
            // Reads back the injected view model by casting DataContext; a different type there
            // makes the cast throw.
            get { return (SecondOptinDialogViewModel) DataContext; }
            set { DataContext = value; }
        }
    }
}
