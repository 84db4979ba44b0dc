/*
 * Code-behind for the sign-in dialog: the markup is loaded in the constructor and the injected
 * view model is stored as DataContext for binding.
 */
using System.Windows;
using System.Windows.Controls;
using Vpn.Client.Interface.ViewModels.Dialogs;

namespace Vpn.Client.Interface.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SignInDialog.xaml
    /// </summary>
    public sealed partial class SignInDialog : UserControl {
        public SignInDialog()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        internal SignInDialogViewModel ViewModel
        {
            // There is no separate field, so the view model lives only in DataContext, and
            // replacing DataContext replaces it.
            get { return (SignInDialogViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
