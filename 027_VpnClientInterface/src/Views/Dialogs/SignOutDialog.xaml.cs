/*
 * Code-behind for the sign-out dialog, which holds its injected view model in DataContext for the
 * markup's bindings.
 */
using System.Windows.Controls;
using Vpn.Client.Interface.ViewModels.Dialogs;

namespace Vpn.Client.Interface.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SignOutDialog.xaml
    /// </summary>
    public sealed partial class SignOutDialog : UserControl {
        public SignOutDialog()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal SignOutDialogViewModel ViewModel
        {
            // A direct cast of DataContext, which throws if an object of another type was
            // assigned.
            get { return (SignOutDialogViewModel) DataContext; }
            set { DataContext = value; }
        }
    }
}
